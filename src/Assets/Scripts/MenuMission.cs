/*
 * Rebuilds the mission cards on each InitMission call: it destroys the old cards, then clones
 * cardPrefab under this object once for each mission of the campaign at menuControl.gameMode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// the mission cards of the chosen campaign, each with its number and state
[Serializable]
public class MenuMission : MonoBehaviour
{
	public MenuControl menuControl;
	public Text cardPrefab;
	public Text[] cards;
	public string[] stateNames = {"locked", "open", "done"}; // missionState -1, 0, 1
	
	public virtual void InitMission ()
	{
		int i;
		int mode = menuControl.gameMode;
		
		for (i=0; i<cards.Length; i++)
			if (cards[i] != null)
				Destroy(cards[i].gameObject);
		cards = new Text[GameData.campaignData[mode].missionData.Length];
		for (i=0; i<cards.Length; i++)
		{
			cards[i] = Instantiate(cardPrefab);
			cards[i].transform.SetParent(transform, false);
			cards[i].name = "mission" + (i + 1);
			// The state plus one indexes stateNames, so missionState needs an entry for every
			// mission.
			cards[i].text = stateNames[GameData.gameSave.campaignSave[mode].missionState[i] + 1];
		}
	}
}
