// stand-in of the web page that hosts the game: its ad network and cloud save (outside programs, not rebuilt); it answers through SendMessage as a page does
using System;
using System.IO;

namespace UnityEngine
{
	public static class Page
	{
		public static bool bannerShown;
		public static int interstitials;
		// the setting AD_NOFILL=1 leaves every rewarded ad unfilled
		public static bool adFill = Environment.GetEnvironmentVariable("AD_NOFILL") != "1";

		static string CloudFile { get { return Path.Combine(Application.persistentDataPath, "cloud", "save.txt"); } }

		internal static void Call(string function, object[] args)
		{
			string caller = args.Length > 0 ? (string)args[0] : "";
			if (function == "ShowBanner")
				bannerShown = true;
			else if (function == "HideBanner")
				bannerShown = false;
			else if (function == "ShowInterstitial")
				interstitials++;
			else if (function == "ShowReward") {
				if (adFill) {
					Answer(caller, "DialogFill", null);
					Answer(caller, "HandleReward", null);
				} else {
					Answer(caller, "DialogNoFill", null);
				}
			} else if (function == "SaveGame") {
				Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
				File.WriteAllText(CloudFile, (string)args[1]);
				Answer(caller, "CloudSaved", "1");
			} else if (function == "LoadGame") {
				Answer(caller, "CloudLoaded", File.Exists(CloudFile) ? File.ReadAllText(CloudFile) : "");
			} else if (function == "CloudSaveUI") {
				Console.WriteLine(File.Exists(CloudFile) ? "== cloud: one save of " + File.GetLastWriteTimeUtc(CloudFile).ToString("u") : "== cloud: no save");
			}
		}

		static void Answer(string objectName, string method, string value)
		{
			GameObject go = GameObject.Find(objectName);
			if (go != null)
				go.SendMessage(method, value);
		}
	}
}
