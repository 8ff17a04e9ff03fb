/*
 * Holds the menu's display strings in three public arrays whose initializers are only defaults,
 * since Unity replaces them with any values saved for this component in the scene.
 */
using System;
using UnityEngine;

// the menu's strings; each index of tarrDynamic means what its use in MenuControl says
[Serializable]
public class MenuText : MonoBehaviour
{
	/// <summary>
	/// The 51 entries, indexes 0 to 50, are found by position, so inserting or removing one shifts
	/// every later index; MyIAPManager.OnPurchaseFailed, for example, reads index 42, "Purchase
	/// declined".
	/// </summary>
	public string[] tarrDynamic = {
		"Campaigns", "Survival", "Free Flight", "Hangar", "Settings", "Stats", "Credits",
		"Training", "Operation", "Zero Risk", "Upgrade", "Store",
		"% completed", "", "Fuel cost: ", "Required PV: ", "Ready in ", "Upgrade ready to buy", "Upgrading: ",
		"Your tank is full.", "Thanks for watching! Your tank is full.", "Thanks for watching! +1 fuel.", "No ad available now, try again later.",
		"Campaign reward", "% of the campaign completed", "New scene unlocked",
		"Enjoying the game?", "Please rate it in the store.",
		"Not enough gold", "Get more gold in the store.",
		"Plane too weak", "Upgrade your plane or pick a stronger one for this mission.",
		"Fuel", "You need ", " fuel to fly this mission.",
		"Build this plane", "It will be ready when the build time is over.",
		"Not enough funds", "Get more funds in the store or fly missions.",
		"Store unavailable", "The store cannot be reached now.",
		"Purchase complete", "Purchase declined", "You got GG gold.", "You got $CC.", "You got GG gold and $CC.",
		"Done.", "It did not work, try again later.", "Quit", "Quit the game?", "Please wait..."
	};
	public string[] tarrModels = {
		"Trainer", "Hawk", "Falcon", "Kestrel", "Harrier", "Osprey", "Condor",
		"Raven", "Eagle", "Phantom", "Thunder", "Lightning", "Tempest", "Vulture"
	};
	public string[] tips = {
		"Tip: lower the gear before you land.",
		"Tip: the crosshair turns red when your guns lock on.",
		"Tip: upgrades raise your plane's PV.",
		"Tip: fuel refills over time."
	};
}
