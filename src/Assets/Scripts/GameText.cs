using System;
using UnityEngine;

// the game's strings: tarrDynamic (each index means what its use in GameControl says) and the missions' texts
[Serializable]
public class GameText : MonoBehaviour
{
	public string[] tarrDynamic;
	public string[] tarrMissions; // a mission's key, =, then its texts (see Mission.texts)
	
	public virtual void Init ()
	{
		tarrDynamic = new string[] {
			"Your plane was destroyed.", "Time is up.", "You flew above the altitude limit.", "A unit you had to keep was lost.",
			"Wave ", " is coming", " starts in 3", " starts in 2", " starts in 1", " Go!",
			"Fuel", "You need ", " fuel to fly again.", " Thanks for watching!", "Your tank is full.", "No ad available now, try again later.",
			"TIME", "WAVE", "KILLS", "TIME", "DISTANCE", "MAX ALT", "ENEMIES", "FRIENDLY",
			"Fly to the waypoint.", "Destroy all enemies.", "Protect the friendly units.", "Destroy the boss.", "",
			"Survive the waves.", "Fly freely.", "Land on the runway.", "Mission complete!",
			"Not enough gold", "Get more gold in the store.", "You left the mission area."
		};
		tarrMissions = new string[] {
			"Campaign=Take off from the runway.\n|Full throttle, then pull up.|Keep the wings level.\nHead for the waypoint.\nEnemy planes ahead!\nNow land on the runway: gear down, throttle off.",
			"Survival=Survive as many waves as you can.\nGet ready.",
			"Free=Fly where you like.",
			"Touch=\n|The left half of the screen is your stick.|Slide right to roll right, up to pull up.\nFly through the waypoint."
		};
	}
	
	// a key of tarrMissions gives its texts; anything else stands as it is
	public virtual string FindText (string texts)
	{
		foreach (string t in tarrMissions)
			if (t.StartsWith(texts + "="))
				return t.Substring(texts.Length + 1);
		return texts;
	}
}
