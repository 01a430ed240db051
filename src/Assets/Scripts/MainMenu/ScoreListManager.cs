/*
 * Shows a scrollable highscore list for three tiers (local, today, all time) across five levels.
 * When enabled, it resets to local scores for level 1, registers for menu events and hides
 * everything until a transition-done or refresh event asks DataManager for the server list.
 * ParseServerData fills a fresh 3×5 grid of row lists from local data plus any server reply, then
 * DisplayList builds rows for the tier and level currently selected. Level and type buttons only
 * store the choice while loading or before data arrives; the next DisplayList call applies it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreListManager : MonoBehaviour
{
	public GameObject listItemPrefab;
	public Transform listItemParent;
	public UIGrid listGrid;
	public UIDraggablePanel draggablePanel;

	public Transform topBarSprite;
	public Transform bottomBarSprite;
	
	public Transform loadingSprite;
	public Transform errorSprite;
	public Transform emptySprite;
	
	public UILabel listTitle;
	
	private HighscoreListType highscoreType;
	private HighscoreListState listState;
	
	private string[] levelTextString = {"LEVEL 1 - ORMEN LANGE","LEVEL 2 - STOREGGA","LEVEL 3 - NYHAMNA","LEVEL 4 - LANGELED","LEVEL 5 - EASINGTON"};
			
	/// <summary>
	/// One-based level number; DisplayList subtracts one to index both itemLists and
	/// levelTextString, so it must stay in 1..5.
	/// </summary>
	private int highscoreLevel = 1;
	/// <summary>
	/// Row objects instantiated by DisplayList; they are destroyed before each rebuild and on
	/// disable.
	/// </summary>
	private List<GameObject> scoreItemList = new List<GameObject>();
		
	/// <summary>
	/// Indexed as [(int)HighscoreListType][level - 1], giving three tiers of five levels; stays
	/// null until the first ParseServerData call and is cleared again on disable.
	/// </summary>
	private List<ListItem> [][] itemLists; 
	
	/// <summary>
	/// Sampled once per enable, so a change in connectivity is only seen the next time the
	/// component is enabled.
	/// </summary>
	private bool networkReachable;

	private void OnEnable ()
	{
		highscoreType = HighscoreListType.Local;
		highscoreLevel = 1;
		
		SetState(HighscoreListState.Disabled);
		
		EventDispatcher.AddHandler("TRANSITION_DONE", HandleEvent);
		EventDispatcher.AddHandler("HIGHSCORE_LEVEL_BUTTON_PRESSED", HandleEvent);
		EventDispatcher.AddHandler("HIGHSCORE_TYPE_BUTTON_PRESSED", HandleEvent);
		EventDispatcher.AddHandler("HIGHSCORE_REFRESH_BUTTON_PRESSED", HandleEvent);
		
		networkReachable = DataManager.Instance.InternetReachable;
	}

	private void OnDisable ()
	{
		foreach(GameObject item in scoreItemList)
		{
			Destroy(item);
		}
		scoreItemList.Clear();
		
		SetState(HighscoreListState.Disabled);
		
		EventDispatcher.RemoveHandler("TRANSITION_DONE", HandleEvent);
		EventDispatcher.RemoveHandler("HIGHSCORE_LEVEL_BUTTON_PRESSED", HandleEvent);
		EventDispatcher.RemoveHandler("HIGHSCORE_TYPE_BUTTON_PRESSED", HandleEvent);
		EventDispatcher.RemoveHandler("HIGHSCORE_REFRESH_BUTTON_PRESSED", HandleEvent);
		
		itemLists = null;
	}

	private void HandleEvent (string eventName, object param)
	{
		if(eventName == "TRANSITION_DONE")
		{
			SetState(HighscoreListState.Loading);
			
			DataManager.Instance.GetHighscoreList(ParseServerData);
		}
		else if(eventName == "HIGHSCORE_LEVEL_BUTTON_PRESSED")
		{
			// Only redisplays once data exists and no load is pending; otherwise the stored level
			// is picked up by the DisplayList call at the end of ParseServerData.
			highscoreLevel = (int)param;
			
			if(listState != HighscoreListState.Loading && itemLists != null)
			{
				DisplayList();
			}
		}
		else if(eventName == "HIGHSCORE_TYPE_BUTTON_PRESSED")
		{
			// The button's int parameter is cast straight to the enum, so 0, 1 and 2 map to Local,
			// Today and AllTime.
			highscoreType = (HighscoreListType)((int)param);
			
			if(listState != HighscoreListState.Loading && itemLists != null)
			{
				DisplayList();
			}
		}
		else if(eventName == "HIGHSCORE_REFRESH_BUTTON_PRESSED")
		{
			SetState(HighscoreListState.Loading);
			
			DataManager.Instance.GetHighscoreList(ParseServerData);
		}
	}

	/// <summary>
	/// Each state sets all six indicator objects explicitly, so nothing from the previous state
	/// stays visible; only Enabled shows the bars, and EmptyList keeps the title visible next to
	/// the empty sprite.
	/// </summary>
	private void SetState (HighscoreListState state)
	{
		listState = state;
		
		switch(listState)
		{
			case HighscoreListState.Disabled:
				loadingSprite.gameObject.SetActiveRecursively(false);
				errorSprite.gameObject.SetActiveRecursively(false);
				emptySprite.gameObject.SetActiveRecursively(false);
				topBarSprite.gameObject.SetActiveRecursively(false);
				bottomBarSprite.gameObject.SetActiveRecursively(false);
				listTitle.gameObject.SetActiveRecursively(false);
				break;
			case HighscoreListState.Enabled:
				loadingSprite.gameObject.SetActiveRecursively(false);
				errorSprite.gameObject.SetActiveRecursively(false);
				emptySprite.gameObject.SetActiveRecursively(false);
				topBarSprite.gameObject.SetActiveRecursively(true);
				bottomBarSprite.gameObject.SetActiveRecursively(true);
				listTitle.gameObject.SetActiveRecursively(true);
				break;
			
			case HighscoreListState.Loading:
				loadingSprite.gameObject.SetActiveRecursively(true);
				errorSprite.gameObject.SetActiveRecursively(false);
				emptySprite.gameObject.SetActiveRecursively(false);
				topBarSprite.gameObject.SetActiveRecursively(false);
				bottomBarSprite.gameObject.SetActiveRecursively(false);
				listTitle.gameObject.SetActiveRecursively(false);
				break;
				
			 case HighscoreListState.NoNetwork:
				loadingSprite.gameObject.SetActiveRecursively(false);
				errorSprite.gameObject.SetActiveRecursively(true);
				emptySprite.gameObject.SetActiveRecursively(false);
				topBarSprite.gameObject.SetActiveRecursively(false);
				bottomBarSprite.gameObject.SetActiveRecursively(false);
				listTitle.gameObject.SetActiveRecursively(false);
				break;
				
			 case HighscoreListState.EmptyList:
				loadingSprite.gameObject.SetActiveRecursively(false);
				errorSprite.gameObject.SetActiveRecursively(false);
				emptySprite.gameObject.SetActiveRecursively(true);
				topBarSprite.gameObject.SetActiveRecursively(false);
				bottomBarSprite.gameObject.SetActiveRecursively(false);
				listTitle.gameObject.SetActiveRecursively(true);
				break;
		}
	}

	private void ParseServerData (JSONObject jsonObject)
	{
		
		// Rebuilt from scratch on every load, so a refresh never appends to older rows; row 0
		// holds local scores, row 1 today's and row 2 all-time.
		itemLists = new List<ListItem>[][] {
			new List<ListItem>[] { 
				new List<ListItem>(), new List<ListItem>(), new List<ListItem>(), new List<ListItem>(), new List<ListItem>()
			},
			new List<ListItem>[] { 
				new List<ListItem>(), new List<ListItem>(), new List<ListItem>(), new List<ListItem>(), new List<ListItem>()
			},
			new List<ListItem>[] { 
				new List<ListItem>(), new List<ListItem>(), new List<ListItem>(), new List<ListItem>(), new List<ListItem>()
			}
		};
		
		JSONObject localScores = DataManager.Instance.GetLocalData();
		
		//Make sure we actually found something
		if(localScores.type != JSONObject.Type.NULL && localScores.list[0].type != JSONObject.Type.NULL)
		{			
			foreach(JSONObject local in localScores.list)
			{
				foreach(JSONObject listObject in local.GetField("list").list)
				{
					int rank = (int)listObject.GetField("plassering").n;
					string name = listObject.GetField("nick").str;
					uint time = (uint)listObject.GetField("verdi").n;
					int level = (int)local.GetField("modus").n;
					
					itemLists[0][level-1].Add(new ListItem(rank, name, time));
				}
			}
		}
		
		// With no server reply, only the local tier gets rows and both online tiers stay empty.
		if(jsonObject != null)
		{
			JSONObject daysScores = jsonObject.GetField("highscore").GetField("score_dagens");
			
			//Likewise
			if(daysScores.list[0].type != JSONObject.Type.NULL)
			{			
				foreach(JSONObject daily in daysScores.list)
				{
					foreach(JSONObject listObject in daily.GetField("list").list)
					{
						int rank = (int)listObject.GetField("plassering").n;
						string name = listObject.GetField("nick").str;
						uint time = (uint)listObject.GetField("verdi").n;
						int level = (int)daily.GetField("modus").n;
						
						itemLists[1][level-1].Add(new ListItem(rank, name, time));
					}
				}
			}
			
			JSONObject allTimeScores = jsonObject.GetField("highscore").GetField("score_tidenes");
			
			//Same goes here
			if(allTimeScores.list[0].type != JSONObject.Type.NULL)
			{
				foreach(JSONObject allTime in allTimeScores.list)
				{
					foreach(JSONObject listObject in allTime.GetField("list").list)
					{
						int rank = (int)listObject.GetField("plassering").n;
						string name = listObject.GetField("nick").str;
						uint time = (uint)listObject.GetField("verdi").n;
						int level = (int)allTime.GetField("modus").n;
						
						itemLists[2][level-1].Add(new ListItem(rank, name, time));
					}
				}
			}
		}
		
		DisplayList();
	}
	
	public void DisplayList ()
	{
		// Throws if called before ParseServerData has built itemLists, which is why the button
		// handlers check for null first.
		List<ListItem> items = itemLists[(int)highscoreType][highscoreLevel - 1];
		
		// Old rows are cleared before the network check, so the no-network state never leaves
		// stale rows behind.
		foreach(GameObject item in scoreItemList)
		{
			Destroy(item);
		}
		scoreItemList.Clear();
		
		// Online tiers show the error state whenever the network was unreachable at enable time,
		// even if rows were loaded for them.
		if(highscoreType != HighscoreListType.Local)
		{
			if(!networkReachable)
			{
				SetState(HighscoreListState.NoNetwork);
				return;
			}
		}
		
		// State is set before rows are built; an empty list skips the loop and only the title is
		// updated.
		if(items.Count == 0)
		{
			SetState(HighscoreListState.EmptyList);
		}
		else
		{
			SetState(HighscoreListState.Enabled);
		}
		
		foreach(ListItem item in items)
		{
			int rank = item.rank;
			string name = item.name;
			uint time = item.time;
			
			GameObject score = Instantiate(listItemPrefab) as GameObject;
			
			score.transform.parent = listItemParent;
			score.transform.localPosition = new Vector3(0, 0, -10);
			score.transform.localScale = Vector3.one;
			
			// Zero-padded so that, as strings, names order the same as ranks up to 999: rank 7
			// becomes "007", which sorts before "012".
			score.name = rank.ToString("D3");
			
			// Time is in hundredths of a second; for 12345, min = 12345 / 6000 = 2, sec = 345 /
			// 100 = 3 and centsec = 45, giving "2:03.45".
			uint min = time / 6000;
			uint sec = time % 6000 / 100;
			uint centsec = time % 6000 % 100;
			string timeString = min.ToString() + ':' + sec.ToString("D2") + '.' + centsec.ToString("D2");
						
			score.GetComponent<ListItemController>().SetUp(rank.ToString(), name, timeString);
			
			scoreItemList.Add(score);
		}
		
		listTitle.text = levelTextString[highscoreLevel - 1];
		
		// Asks the grid to lay out the new children and scrolls the panel back to its start after
		// the rebuild.
		listGrid.repositionNow = true;
		draggablePanel.ResetPosition();
	}
	
	public enum HighscoreListType
	{
		Local = 0,
		Today = 1,
		AllTime = 2
	}
	
	private enum HighscoreListState
	{
		Enabled,
		Disabled,
		Loading,
		NoNetwork,
		EmptyList
	}
	
	/// <summary>
	/// A single parsed row; time is in hundredths of a second, as the formatting in DisplayList
	/// expects.
	/// </summary>
	private struct ListItem
	{
		public int rank;
		public string name;
		public uint time;
		
		public ListItem(int rank, string name, uint time)
		{
			this.rank = rank;
			this.name = name;
			this.time = time;
		}
		
		public override string ToString ()
		{
			return rank.ToString() + " - " + name + " - " + time.ToString();
		}
	}
}
