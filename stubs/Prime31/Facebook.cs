// Plain stand-in for the Prime31 Facebook plug-in and the sign-in and posting service behind it.
// As the plug-in, it answers on a later frame through its manager object. Logging in opens a session;
// a post made with a session is kept for the host to read and answered with no error; without one the
// answer is an error.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
	public static event Action loginSucceededEvent;

	static FacebookManager instance;
	static readonly List<Action> answers = new List<Action>();

	// The service's answer, delivered on the next frame.
	internal static void Answer(Action answer)
	{
		if (instance == null) {
			GameObject go = new GameObject("FacebookManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<FacebookManager>();
		}
		answers.Add(answer);
	}

	internal static void LoginSucceeded()
	{
		if (loginSucceededEvent != null) loginSucceededEvent();
	}

	void Update()
	{
		Action[] due = answers.ToArray();
		answers.Clear();
		foreach (Action answer in due) answer();
	}
}

public static class FacebookAndroid
{
	internal static bool session;

	public static void init(string appId) { }

	public static bool isSessionValid() { return session; }

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		FacebookManager.Answer(() => {
			session = true;
			FacebookManager.LoginSucceeded();
		});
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
		bool withSession = FacebookAndroid.session;
		FacebookManager.Answer(() => {
			if (!withSession) {
				completionHandler("no open session", null);
				return;
			}
			posts.Add(post);
			completionHandler(null, post);
		});
	}
}

public static class ResultLogger
{
	public static void logObject(object result) { Debug.Log("Facebook: " + result); }
}
