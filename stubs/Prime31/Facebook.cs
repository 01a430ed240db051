// Plain stand-in for the Prime31 Facebook plug-in and the sign-in and posting service behind it.
// Logging in opens a session; a post made with a session is kept for the host to read and answered with
// no error; without a session the answer is an error.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookManager
{
	public static event Action loginSucceededEvent;

	internal static void LoginSucceeded()
	{
		if (loginSucceededEvent != null) loginSucceededEvent();
	}
}

public static class FacebookAndroid
{
	internal static bool session;

	public static void init(string appId) { }

	public static bool isSessionValid() { return session; }

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		session = true;
		FacebookManager.LoginSucceeded();
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();
	public readonly List<string> posts = new List<string>();

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		Post(message, completionHandler);
	}

	public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
	{
		Post(message + " " + link + " (" + linkName + ")", completionHandler);
	}

	void Post(string post, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.session) {
			completionHandler("no open session", null);
			return;
		}
		posts.Add(post);
		completionHandler(null, post);
	}
}

public static class ResultLogger
{
	public static void logObject(object result) { Debug.Log("Facebook: " + result); }
}
