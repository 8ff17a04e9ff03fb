/*
 * Positions the game camera once per frame, after movement, from the target transform. A fixed
 * priority picks the view: a tracked bomb in follow mode first, then cockpit, chase and fly-by,
 * then the behind view (also used by cinematic follow), and otherwise a cinematic shot. Clearing
 * CamSet restarts the current view: the frame counter resets and the fly-by and cinematic shots
 * place the camera anew. CamSet is set to true at the end of every frame that has a target.
 */
using System;
using UnityEngine;

// the game camera: follows the target by the view the player picks, or films a cinematic
[Serializable]
public class CameraControl : MonoBehaviour
{
	public Transform target;
	public Vector3 ThirdCam = new Vector3(0, 6, -24);
	public Vector3 FPCam = new Vector3(0, 1, 2);
	public Transform homeCam;
	public Vector3 compCamDir = new Vector3(30, 10, 60);
	public int CameraMode; // 0 follow, 1 cinematic
	public int UICamMode; // 0 behind, 1 cockpit, and in a replay 2 chase, 3 fly-by
	public int CineCamMode; // 0 fly-by, 1 mission complete, 2 mission failed, 3 follow
	public bool CamSet; // false starts a view afresh
	public int TargetCamCount; // frames of the view
	public Transform bomb;
	public Vector3 newTargetPosition;
	public Vector3 FlyVel;
	
	public virtual void LateUpdate ()
	{
		if (target == null)
			return;
		if (!CamSet)
			TargetCamCount = 0;
		// Counts frames since CamSet was last cleared, so the first frame of a view reads 1.
		TargetCamCount++;
		
		if (CameraMode == 0 && bomb != null)
		{
			transform.position = bomb.position + new Vector3(0, 30, 0) - 40 * target.forward;
			transform.LookAt(bomb);
		}
		else if (CameraMode == 0 && UICamMode == 1)
		{
			transform.position = target.TransformPoint(FPCam);
			transform.rotation = target.rotation;
		}
		else if (CameraMode == 0 && UICamMode == 2)
		{
			transform.position = target.position - 40 * target.forward + 12 * Vector3.up;
			transform.LookAt(target);
		}
		else if (CameraMode == 0 && UICamMode == 3)
		{
			// The fly-by holds still while the plane passes. It jumps 400 ahead, 30 right and 10
			// up only on a restart, or once the target is more than 1500 units away.
			if (!CamSet || (transform.position - target.position).magnitude > 1500)
				transform.position = target.position + 400 * target.forward + 30 * target.right + 10 * Vector3.up;
			transform.LookAt(target);
		}
		else if (CameraMode == 0 || CineCamMode == 3)
		{
			transform.position = target.TransformPoint(ThirdCam);
			transform.LookAt(target.position + 200 * target.forward, target.up);
		}
		else
		{
			// Fly-by drifts by FlyVel each frame. Modes 1 and 2 are placed once on the first
			// frame, and after that the camera only turns to follow.
			if (!CamSet && CineCamMode == 0)
				transform.position = newTargetPosition;
			else if (CineCamMode == 0)
				transform.position += Time.deltaTime * FlyVel;
			else if (!CamSet && CineCamMode == 1)
				transform.position = target.position + target.rotation * compCamDir;
			else if (!CamSet && CineCamMode == 2)
				transform.position = homeCam != null ? homeCam.position : target.TransformPoint(ThirdCam) + 20 * Vector3.up;
			transform.LookAt(target);
		}
		CamSet = true;
	}
}
