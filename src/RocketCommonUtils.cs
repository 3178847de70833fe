/*
 * Two helpers that read XML text, one by plain string splitting and one by building an
 * XmlDocument.
 */
using System;
using System.Xml;

internal class RocketCommonUtils
{
	
	// parses xml and returns content of tag tagName
	public static string getContentOfTag (string xmlString, string tagName)
	{	
		string tagBegin = "<" + tagName + ">";
		if (!xmlString.Contains (tagBegin)) {
			return null;
		}
		// Takes the text between the first opening tag and the next closing tag, so "<id>7</id>"
		// gives "7"; without a closing tag, the rest of the string is returned.
		string afterTagBegin = xmlString.Split (new string[]{tagBegin}, StringSplitOptions.None) [1];
		string tagEnd = "</" + tagName + ">";
		string content = afterTagBegin.Split (new string[]{tagEnd}, StringSplitOptions.None) [0];
		return content;
	}
	
	public static int countOfChildNodes (string xmlString, string rootNodeName)
	{
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (xmlString);
		XmlNode rootNode = xmlDoc.SelectSingleNode ("descendant::" + rootNodeName);
		return rootNode.ChildNodes.Count;
	}

}
