// stand-in of Unity's Social API over Google Play Games (a sign-in service, not rebuilt): a local user, progress and scores kept
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	// the account on this machine
	public class Local : ILocalUser
	{
		public static bool signedIn;
		public static Dictionary<string, double> progress = new Dictionary<string, double>();
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		public bool authenticated { get { return signedIn; } }
		/// <summary>
		/// Always signs in and reports success with no platform call, whereas in Unity sign-in goes
		/// to the active social platform and can fail.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser = new Local();

		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			double old;
			if (!Local.progress.TryGetValue(id, out old) || old < progress)
				Local.progress[id] = progress;
			callback(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			if (!Local.scores.TryGetValue(board, out old) || old < score)
				Local.scores[board] = score;
			callback(true);
		}
		/// <summary>
		/// Prints to the console instead of opening Unity's native achievements screen.
		/// </summary>
		public static void ShowAchievementsUI()
		{
			Console.WriteLine("== achievements: " + Local.progress.Count);
			foreach (KeyValuePair<string, double> a in Local.progress)
				Console.WriteLine(a.Key + " " + a.Value + "%");
		}
		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("== leaderboards: " + Local.scores.Count);
			foreach (KeyValuePair<string, long> s in Local.scores)
				Console.WriteLine(s.Key + " " + s.Value);
		}
	}
}
