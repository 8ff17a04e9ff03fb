using System;
using UnityEngine;

// one step of a mission; what each type does is in GameControl.FixedUpdate and ObjInit
[Serializable]
public class Objective
{
	public int type;
	public Transform initTrans;
	public Vector3 initVel;
	public Transform waypoint;
	public Transform[] enemy;
	public Transform[] friendly;
	public Transform[] targets; // shown on HUD and radar
	public float radius;
	public int gearState;
	public float timeLimit; // -1 keeps the one before
	public int countdown; // fixed steps
	public string texts;
	public string[] msgs;
	public float throttle;
}
