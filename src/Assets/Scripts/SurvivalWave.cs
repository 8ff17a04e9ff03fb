using System;

// one wave of survival mode: which planes come, where from, and how strong
[Serializable]
public class SurvivalWave
{
	public int enemyCount;
	public int[] planeID; // index in GameControl.airplanes
	public int[] transID; // index in Mission.enemyTrans
	public float[] ai_strenth; // 0 flies its waypoint, -1 turret, else chases with this strength
	public float[] planeSpec;
}
