/*
 * Keeps one object across scene loads as the game's bridge to the hosting page. Each js method
 * calls a page function through Application.ExternalCall, passing this object's name. The page's
 * answers are forwarded to the menu controller if one is set, otherwise to the game controller.
 * Cloud results re-enable both cloud buttons and show a status text.
 */
using System;
using System.IO;
using UnityEngine;

// the game's link to the page that hosts it (ads and cloud save); one is kept across scenes
[Serializable]
public class JSInterface : MonoBehaviour
{
	public int init;
	public MenuControl menuControl;
	public GameControl gameControl;
	
	public virtual void Awake ()
	{
		// The menu scene creates a new JSInterface each time it is built. A later copy finds the
		// kept one with init 1 and destroys its own object, along with every other component on
		// it.
		foreach (JSInterface js in FindObjectsOfType(typeof(JSInterface)) as JSInterface[])
		{
			if (js.init == 1 && js != this)
			{
				Destroy(gameObject);
				return;
			}
		}
		init = 1;
		DontDestroyOnLoad(gameObject);
	}
	
	// calls to the page
	public virtual void jsShowBanner () { Application.ExternalCall("ShowBanner", name); }
	public virtual void jsHideBanner () { Application.ExternalCall("HideBanner", name); }
	public virtual void jsShowInterstitial () { Application.ExternalCall("ShowInterstitial", name); }
	public virtual void jsShowReward () { Application.ExternalCall("ShowReward", name); }
	public virtual void jsCloudSaveUI () { Application.ExternalCall("CloudSaveUI", name); }
	public virtual void jsLoadGame () { Application.ExternalCall("LoadGame", name); }
	public virtual void jsSaveGame ()
	{
		GameData.SaveGame();
		Application.ExternalCall("SaveGame", name, File.ReadAllText(GameData.filePath));
	}
	
	// answers from the page, handed to the controller of the scene
	public virtual void HandleReward ()
	{
		if (menuControl)
			menuControl.HandleReward();
		else if (gameControl)
			gameControl.HandleReward();
	}
	
	public virtual void DialogFill ()
	{
		if (menuControl)
			menuControl.DialogFill();
		else if (gameControl)
			gameControl.DialogFill();
	}
	
	public virtual void DialogNoFill ()
	{
		if (menuControl)
			menuControl.DialogNoFill();
		else if (gameControl)
			gameControl.DialogNoFill();
	}
	
	public virtual void CloudSaved (string done)
	{
		CloudDone(done == "1");
	}
	
	public virtual void CloudLoaded (string save)
	{
		// An empty reply means no cloud save. Otherwise the reply overwrites the local file and is
		// reloaded into GameData.gameSave.
		if (save != string.Empty)
		{
			File.WriteAllText(GameData.filePath, save);
			GameData.LoadGame();
		}
		CloudDone(save != string.Empty);
	}
	
	public virtual void CloudDone (bool done)
	{
		if (!menuControl)
			return;
		menuControl.buttonCloud[0].interactable = true;
		menuControl.buttonCloud[1].interactable = true;
		menuControl.textCloud.text = menuControl.menuText.tarrDynamic[done ? 46 : 47];
	}
}
