// Stand-in for Google Play Games and Unity's Social API: sign-in, score reports, the local
// user's rank on a leaderboard (worked out against a few fixed other players) and the
// leaderboard screen. Answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	//=================================================================================
	// Play Games platform
	//=================================================================================
	public class PlayGamesPlatform
	{
		/// <summary>
		/// Whether Play Games was made the Social platform.
		/// </summary>
		public static bool IsActive { get; private set; }

		public static void Activate()
		{
			if (IsActive) return;
			IsActive = true;
			ServiceLog.Print("[social] play games activated");
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		int rank { get; }
		long value { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		void LoadScores(Action<bool> callback);
		IScore localUserScore { get; }
	}
}

namespace UnityEngine
{
	//=================================================================================
	// Social
	//=================================================================================
	public static class Social
	{
		//=== Host control =========
		/// <summary>
		/// Whether the next sign-ins succeed.
		/// </summary>
		public static bool SignInSucceeds = true;

		/// <summary>
		/// Scores the local user reported while signed in, oldest first (every board together).
		/// </summary>
		public static readonly List<long> ReportedScores = new List<long>();

		/// <summary>
		/// The other players' scores on the leaderboard.
		/// </summary>
		public static readonly long[] OtherScores = { 40, 25, 12, 6, 3 };

		//=== Private State =========
		private static readonly LocalUser _LocalUser = new LocalUser();

		public static ILocalUser localUser
		{
			get { return _LocalUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ServiceLog.Print("[social] score " + score + " to " + board);
			bool success = _LocalUser.authenticated;
			if (success) ReportedScores.Add(score);
			Engine.Post(() => callback?.Invoke(success));
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return new Leaderboard();
		}

		public static void ShowLeaderboardUI()
		{
			ServiceLog.Print("[social] leaderboard shown");
		}

		//=== Local user =========
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				Engine.Post(() =>
				{
					if (SignInSucceeds) authenticated = true;
					bool success = authenticated;
					ServiceLog.Print(success ? "[social] signed in" : "[social] sign in failed");
					callback?.Invoke(success);
				});
			}
		}

		//=== Leaderboard =========
		private class Score : IScore
		{
			public int rank { get; set; }
			public long value { get; set; }
		}

		private class Leaderboard : ILeaderboard
		{
			private Score _LocalUserScore = new Score();

			public string id { get; set; }

			public IScore localUserScore
			{
				get { return _LocalUserScore; }
			}

			/// <summary>
			/// Rank is 1 + the other scores above the user's best; 0 with no score or signed out.
			/// </summary>
			public void LoadScores(Action<bool> callback)
			{
				Engine.Post(() =>
				{
					bool success = _LocalUser.authenticated;
					Score score = new Score();
					if (success && ReportedScores.Count > 0)
					{
						long best = long.MinValue;
						foreach (long s in ReportedScores) best = Math.Max(best, s);
						int above = 0;
						foreach (long s in OtherScores) if (s > best) ++above;
						score.value = best;
						score.rank = 1 + above;
					}
					_LocalUserScore = score;
					ServiceLog.Print("[social] rank " + score.rank + " on " + id);
					callback?.Invoke(success);
				});
			}
		}
	}
}
