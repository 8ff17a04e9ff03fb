using System;
using UnityEngine;

// anything that can be shot: planes, ships, cars, buildings
[Serializable]
public class Target : MonoBehaviour
{
	public float blood = 100;
	public float fullblood = 100;
	public bool isDead;
	public bool isInvincible;
	public float deathCamZ = -40; // camera distance when the mission fails on it
	public int kind; // 0 plane, 1 ship, 2 car, 3 building
	
	public virtual void Hit (float damage, Airplane by)
	{
		if (isDead || isInvincible)
			return;
		blood -= damage;
		if (blood > 0)
			return;
		blood = 0;
		isDead = true;
		// a kill by the player
		if (by == null || by.isAI || by.GCtrl == null)
			return;
		if (kind == 0)
			by.GCtrl.planeKills++;
		if (by.GCtrl.isReplay != 0)
			return;
		if (kind == 0)
			GameData.gameSave.planeKills++;
		else if (kind == 1)
			GameData.gameSave.shipKills++;
		else if (kind == 2)
			GameData.gameSave.carKills++;
		else
			GameData.gameSave.buildingKills++;
	}
}
