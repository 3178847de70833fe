// Stand-in for the Facebook Unity SDK 6.x (FB, FBResult, the Facebook delegates): login answered from FB_USER_ID, requests and feed posts printed as event lines; answers come a frame later.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }

	internal FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	static bool initialized;
	static string userId = "";
	static int posts;

	public static bool IsLoggedIn { get { return userId != ""; } }
	public static string UserId { get { return userId; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		// onHideUnity and authResponse are ignored, so the game is never told it was hidden,
		// unlike the SDK, whose dialogs cover the game.
		Deferred.Run(0, () => {
			initialized = true;
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (!initialized) throw new InvalidOperationException("FB.Login() called before FB.Init() completed.");
		string id = Environment.GetEnvironmentVariable("FB_USER_ID");
		if (string.IsNullOrEmpty(id)) {
			Answer(callback, null, "Login cancelled by the user.");
			return;
		}
		userId = id;
		Answer(callback, Json(new Dictionary<string, object> {
			{ "is_logged_in", true }, { "user_id", id }, { "access_token", "stand-in-token-" + id }, { "granted_scopes", scope }
		}), null);
	}

	public static void Logout() { userId = ""; }

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		// No request dialog appears: the answer comes without any choice by the user and simply
		// echoes the given recipients.
		if (!Posting(callback)) return;
		Engine.Event("facebook request: " + title + " / " + message);
		Answer(callback, Json(new Dictionary<string, object> { { "request", (++posts).ToString() }, { "to", to ?? new string[0] } }), null);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		if (!Posting(callback)) return;
		Engine.Event("facebook feed: " + linkName + " / " + linkCaption + " / " + linkDescription + " / " + link);
		Answer(callback, Json(new Dictionary<string, object> { { "id", userId + "_" + (++posts) } }), null);
	}

	// the SDK stays initialized, as the game's own flag says it is
	internal static void ResetState() { userId = ""; }

	static bool Posting(FacebookDelegate callback)
	{
		if (IsLoggedIn) return true;
		Answer(callback, null, "The user is not logged in.");
		return false;
	}

	static void Answer(FacebookDelegate callback, string text, string error)
	{
		if (callback != null) Deferred.Run(0, () => callback(new FBResult(text, error)));
	}

	static string Json(Dictionary<string, object> value) { return JsonSerializer.Serialize(value); }
}
