using System;

// the mission prefab names of one game mode (see GameControl.mapStrings)
[Serializable]
public class MAPSTRINGS
{
	/// <summary>
	/// wrapped in a class, since Unity serializes no array of arrays
	/// </summary>
	public string[] names;
}
