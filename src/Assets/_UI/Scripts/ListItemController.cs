/*
 * Fills one list row's rank, name and time labels with the given strings.
 */
using UnityEngine;

public class ListItemController : MonoBehaviour {

	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel timeLabel;

	public void SetUp (string rank, string name, string time) {
		rankLabel.text = rank;
		nameLabel.text = name;
		timeLabel.text = time;
	}
	
}
