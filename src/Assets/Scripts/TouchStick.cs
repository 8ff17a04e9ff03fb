using System;
using UnityEngine;

// the on-screen stick of touch mode: a touch on the left half of the screen holds it where it began
[Serializable]
public class TouchStick : MonoBehaviour
{
	public Vector2 value; // -1 to 1 each way, read by the player's plane
	public float radius = 100;
	public Vector2 start;
	public bool held;
	
	public virtual void Update ()
	{
		if (Input.GetMouseButton(0) && (held || Input.mousePosition.x < Screen.width / 2))
		{
			if (!held)
				start = Input.mousePosition;
			held = true;
			value = ((Vector2)Input.mousePosition - start) / radius;
			if (value.magnitude > 1)
				value = value.normalized;
		}
		else
		{
			held = false;
			value = Vector2.zero;
		}
	}
}
