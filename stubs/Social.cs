// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and for Google
// Play Games, a sign-in service that is not rebuilt: the platform keeps what is reported in memory
// and logs the screens it would show. Sign-in succeeds unless a test makes it fail.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore {
		long value { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; }
		/// <summary>
		/// Active stays null until PlayGamesPlatform.Activate sets it, so this throws before then;
		/// Unity's Social.Active falls back to a default platform.
		/// </summary>
		public static ILocalUser localUser { get { return Active.localUser; } }
	}
}

namespace GooglePlayGames.BasicApi {
	public enum LeaderboardStart { PlayerCentered }
	public enum LeaderboardCollection { Public }
	public enum LeaderboardTimeSpan { AllTime }

	public class PlayGamesClientConfiguration {
		public class Builder {
			public Builder EnableSavedGames() { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames {
	public class LeaderboardScoreData {
		public bool Valid { get; internal set; }
		public IScore PlayerScore { get; internal set; }
	}

	public class PlayGamesPlatform : ISocialPlatform {
		class Score : IScore {
			public long value { get; set; }
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) {
				// The callback runs before Authenticate returns, where the real sign-in answers
				// later.
				authenticated = !signInFails;
				callback(authenticated);
			}
		}

		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }
		/// <summary> Set by a test only: sign-in is refused. </summary>
		internal static bool signInFails;

		readonly LocalUser user = new LocalUser();
		internal readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public ILocalUser localUser { get { return user; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			// The configuration is ignored here.
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate() {
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (user.authenticated) achievements[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}

		/// <summary> A leaderboard keeps the player's best score. </summary>
		public void ReportScore(long score, string board, Action<bool> callback) {
			long best;
			if (user.authenticated && (!scores.TryGetValue(board, out best) || score > best)) scores[board] = score;
			if (callback != null) callback(user.authenticated);
		}

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) {
			long score = 0;
			bool found = user.authenticated && scores.TryGetValue(leaderboardId, out score);
			callback(new LeaderboardScoreData { Valid = found, PlayerScore = found ? new Score { value = score } : null });
		}

		public void ShowAchievementsUI() {
			Log("Achievements screen: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value)));
		}

		public void ShowLeaderboardUI() {
			Log("Leaderboards screen: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}

		static void Log(string message) {
			// The screens are only logged, and only while DebugLogEnabled is set; the real calls
			// open a UI.
			if (DebugLogEnabled) Debug.Log(message);
		}
	}
}
