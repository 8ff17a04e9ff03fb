using System;
using UnityEngine;

// the look of a sky: fog, light and reflections, taken by GameControl at start
[Serializable]
public class Sky : MonoBehaviour
{
	public FogMode fogMode = FogMode.Exponential;
	public Color fogColor = new Color(0.7f, 0.8f, 0.9f, 1);
	public float fogDensity = 0.0002f;
	public Color ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
	public Color globalColor = new Color(1, 1, 1, 1);
	public Cubemap cubeMap;
	public Texture fogMap;
}
