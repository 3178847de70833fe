/*
 * Holds one selectable item's id, name, rank, price and description, set once in a constructor and
 * exposed only through read-only properties.
 */
using UnityEngine;

public class SelectionItem {
	private string name;
	private string imgUrl;
	private string description;
	private int rank;
	private int price;
	private int id;
	private int expoints;
	
	/// <summary>
	/// The short form leaves expoints at 0 and imgUrl null, so callers reading those values get
	/// defaults.
	/// </summary>
	public SelectionItem(int id, string name, int rank, int price, string description) {
		this.id = id;
		this.name = name;
		this.price = price;
		this.rank = rank;
		this.description = description;
	}
	
	public SelectionItem(int id, string name, int rank, int price, string description, int expoints, string imgUrl) {
		this.id = id;
		this.name = name;
		this.price = price;
		this.rank = rank;
		this.description = description;
		this.expoints = expoints;
		this.imgUrl = imgUrl;
	}
		
	public int idVal {
		get {return id;}
	}
	
	public string nameVal {
		get {return name;}
	}
	
	public int priceVal {
		get {return price;}
	}
	
	public int rankVal {
		get {return rank;}
	}
	
	public int expointsVal {
		get {return expoints;}
	}
	
	public string imgUrlVal {
		get {return imgUrl;}
	}
	
	public string descriptionVal {
		get {return description;}
	}
}
