/*
 * Posts a level's finishing time to Facebook when a "FACEBOOK_SHARESCORE" event arrives, and
 * reports the outcome as a success or failure event. OnEnable registers the event handler and the
 * login callback, and OnDisable removes them. HandleEvent builds the message and posts it at once
 * if the session is valid; otherwise it starts a login, and loginSucceed posts the stored message.
 * didWePost and messageToShare carry state from the event to that callback.
 */
using UnityEngine;

public class PostToFacebook : MonoBehaviour
{
	private bool didWePost;
	private string messageToShare = string.Empty;

	public PostToFacebook() {}

	/// <summary>
	/// A non-null error marks a failed post. Listeners learn the result only through the dispatched
	/// event.
	/// </summary>
	private void completionHandler(string error, object result)
	{
		if (error != null) {
			Debug.LogError(error);
			EventDispatcher.SendEvent( "FACEBOOK_SHAREFAILED" );
		}
		else {
			ResultLogger.logObject(result);
			EventDispatcher.SendEvent( "FACEBOOK_SHARESUCCESSFUL" );
		}
	}

	private void Start()
	{
	}

	private string buildMessageToShare(uint time, int level)
	{
		string message = Localization.instance.Get("sharePostText");

		string levelName = string.Empty;
		// Maps the loaded scene's name to a display title. Any other scene gets a generic label.
		switch(Application.loadedLevelName) {
		case "Level1":
			levelName = "LEVEL 1 - ORMEN LANGE";
			break;
		case "Level2":
			levelName = "LEVEL 2 - STOREGGA";
			break;
		case "Level3":
			levelName = "LEVEL 3 - NYHAMNA";
			break;
		case "Level4":
			levelName = "LEVEL 4 - LANGELED";
			break;
		case "Level5":
			levelName = "LEVEL 5 - EASINGTON";
			break;
		default:
			levelName = "LEVEL NAME";
			break;
		}

		// time counts hundredths of a second. For example, 12345 gives 2 minutes, 3 seconds and 45
		// hundredths, shown as "2:03.45".
		uint minutes = time / 6000;
		uint seconds = (time % 6000) / 100;
		uint hseconds = (time % 6000) % 100;
		string timeString = minutes.ToString() + ':' + seconds.ToString("D2") + '.' + hseconds.ToString("D2");

		message = message.Replace("$levelname", levelName);
		message = message.Replace("$leveltime", timeString);

		return message;
	}

	private void HandleEvent (string eventName, object param)
	{
		if (eventName == "FACEBOOK_SHARESCORE") {
			didWePost = false;

			// param must be an object[] holding a boxed uint and then a boxed int, or the casts
			// throw.
			object[] paramArray = (object[])param;
			uint time = (uint)paramArray[0];
			int level = (int)paramArray[1];
			messageToShare = buildMessageToShare(time, level);

			if (isLoggedIn() && !didWePost) {
				Facebook.instance.postMessageWithLink(messageToShare, Localization.instance.Get("sharePostUrl"),
				                                      "Pipe Rider", completionHandler);
				didWePost = true;
			}
			else {
				FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
				logIn();
			}
		}
	}

	void loginSucceed()
	{
		// Stops a second login callback from posting the same message again.
		if (!didWePost) {
			didWePost = true;
			Facebook.instance.postMessageWithLink(messageToShare, Localization.instance.Get("sharePostUrl"),
			                                      "Pipe Rider", completionHandler);
		}
	}

	void OnEnable()
	{
		FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");

		EventDispatcher.AddHandler( "FACEBOOK_SHARESCORE", HandleEvent );
		FacebookManager.loginSucceededEvent += loginSucceed;
	}

	void OnDisable()
	{
		// Unsubscribing keeps a disabled object from receiving callbacks.
		FacebookManager.loginSucceededEvent -= loginSucceed;
		
		EventDispatcher.RemoveHandler( "FACEBOOK_SHARESCORE", HandleEvent );
	}

	public bool isLoggedIn()
	{
		return FacebookAndroid.isSessionValid();
	}

	public void logIn()
	{
		string[] rights = { "publish_actions", "user_games_activity" };
		FacebookAndroid.loginWithRequestedPermissions( rights );
	}

	public void post(string message)
	{
		Facebook.instance.postMessage(message, completionHandler);
	}

	private void OnGUI()
	{
	}

	private void Update()
	{
	}
}
