using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps this device's scores and talks to the highscore server: scores, game starts and clicks are sent,
/// today's and all-time lists are fetched.
/// </summary>
public class DataManager : MonoBehaviour
{
	public string serverUrl = "http://127.0.0.1:8080/"; // the highscore server
	
	static DataManager instance;
	string prefsKey = "player_name";
	string defaultName = "Pipe Rider";
	
	public static DataManager Instance
	{
		get
		{
			// Made on first use and kept across scene loads, so the server address set before the
			// menu loads still holds in every level.
			if (instance == null)
			{
				GameObject go = new GameObject("DataManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DataManager>();
			}
			return instance;
		}
	}
	
	public bool InternetReachable
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
	
	public void StartGame(int level)
	{
		WWWForm form = new WWWForm();
		form.AddField("level", level);
		// The request runs on its own; a failure is only logged as a warning.
		StartCoroutine(Send("start", form));
	}
	
	public void RegisterClick(string buttonName)
	{
		WWWForm form = new WWWForm();
		form.AddField("button", buttonName);
		StartCoroutine(Send("click", form));
	}
	
	// time in hundredths of a second
	public void SaveScore(uint time, int level)
	{
		// Without a stored name, scores go out as "Pipe Rider".
		string name = PlayerPrefs.GetString(prefsKey, defaultName);
		List<string> scores = new List<string>(LocalScores(level));
		// One entry is "time<tab>name"; entries are joined by newlines when stored.
		scores.Add(time + "\t" + name);
		// The sort is on the parsed time, so "830" comes before "1200" as a number would; sorted
		// as text it would not. Lowest times come first.
		scores.Sort((a, b) => ScoreTime(a).CompareTo(ScoreTime(b)));
		PlayerPrefs.SetString("Level" + level + "Scores", string.Join("\n", scores.ToArray()));
		
		WWWForm form = new WWWForm();
		form.AddField("name", name);
		form.AddField("level", level);
		form.AddField("time", time.ToString());
		StartCoroutine(Send("score", form));
	}
	
	// This device's scores in the form of the server's lists: a NULL object before any, else one entry a level.
	public JSONObject GetLocalData()
	{
		List<string> levels = new List<string>();
		bool anyScores = false;
		for (int level = 1; level <= 5; level++)
		{
			string[] scores = LocalScores(level);
			List<string> items = new List<string>();
			for (int i = 0; i < scores.Length; i++)
			{
				string[] score = scores[i].Split('\t');
				// Ranks follow the stored order, so the fastest time is rank 1; verdi is the time
				// in hundredths.
				items.Add("{\"plassering\":" + (i + 1) + ",\"nick\":\"" + score[1] + "\",\"verdi\":" + score[0] + "}");
			}
			anyScores |= scores.Length > 0;
			levels.Add("{\"modus\":" + level + ",\"list\":[" + string.Join(",", items.ToArray()) + "]}");
		}
		// "null" only when no level has a score; otherwise all five levels appear, even those with
		// empty lists.
		return new JSONObject(anyScores ? "[" + string.Join(",", levels.ToArray()) + "]" : "null");
	}
	
	// Calls back with the server's lists, or with null when they can't be had.
	public void GetHighscoreList(Action<JSONObject> callback)
	{
		StartCoroutine(FetchHighscoreList(callback));
	}
	
	IEnumerator FetchHighscoreList(Action<JSONObject> callback)
	{
		WWW www = new WWW(serverUrl + "list");
		yield return www;
		if (www.error != null)
		{
			Debug.LogWarning("DataManager: no highscore list: " + www.error);
		}
		// The callback always runs once, with null after an error.
		callback(www.error == null ? new JSONObject(www.text) : null);
	}
	
	IEnumerator Send(string path, WWWForm form)
	{
		WWW www = new WWW(serverUrl + path, form);
		yield return www;
		if (www.error != null)
		{
			Debug.LogWarning("DataManager: " + path + " not sent: " + www.error);
		}
	}
	
	string[] LocalScores(int level)
	{
		// With nothing stored there are no scores; empty entries are dropped.
		return PlayerPrefs.GetString("Level" + level + "Scores").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}
	
	static uint ScoreTime(string score)
	{
		// Throws on an entry whose first field is not a uint.
		return uint.Parse(score.Split('\t')[0]);
	}
}
