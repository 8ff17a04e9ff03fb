using System;
using UnityEngine;

// the root of a mission prefab
[Serializable]
public class Mission : MonoBehaviour
{
	public string texts; // one line an objective: its message, then its msgs, split by |
	public Objective[] objectives;
	public SurvivalWave[] survivalWaves;
	public int waveRepeat = 1; // the last waves that repeat
	public Transform[] enemyTrans;
	public int skyID;
	public int sec_weapon;
	public Transform homeCam;
	public Vector3 compCamDir = new Vector3(30, 10, 60);
	public float timeLimit;
	public Target[] criticals;
	public string failText;

	public virtual void Init()
	{
		int i;
		string[] lines = texts.Split('\n');
		
		for (i=0; i<objectives.Length && i<lines.Length; i++)
		{
			if (lines[i] == string.Empty)
				continue;
			string[] parts = lines[i].Split('|');
			objectives[i].texts = parts[0];
			if (parts.Length > 1)
			{
				objectives[i].msgs = new string[parts.Length - 1];
				Array.Copy(parts, 1, objectives[i].msgs, 0, parts.Length - 1);
			}
		}
		// the weapon of the mission that the menu started
		if (PlayerPrefs.HasKey("SecWeapon"))
			sec_weapon = PlayerPrefs.GetInt("SecWeapon");
	}
}
