using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class AchievementsTests {
	class StoredProgress : AchievementsManager {
		public override Dictionary<string, float> GetAchievements() {
			return new Dictionary<string, float> { { "stored", 100f } };
		}
	}

	/// <summary> The game's manager, joined by FullInit, on a platform that nobody has signed in to yet. </summary>
	static AchievementsManager SignedOut() {
		GameObject.Find("InstancesManager").GetComponent<InstancesManager>().FullInit();
		InstancesManager.AchievementsManager.Init();
		return InstancesManager.AchievementsManager;
	}

	static List<long> Score(AchievementsManager achievements, string id) {
		List<long> result = null;
		achievements.GetScore(id, scores => result = scores);
		return result;
	}

	[Fact]
	public void ReportsAreDroppedBeforeSignInAndRecordedAfterIt() {
		AchievementsManager achievements = SignedOut();
		achievements.ReportAchievement("first_win", 100f);
		achievements.ReportScore("distance", 50);
		Assert.Empty(PlayGamesPlatform.Instance.achievements);
		Assert.Empty(Score(achievements, "distance"));

		int connected = 0;
		bool? reported = null;
		AchievementsManager.OnConnected = success => reported = success;
		achievements.Connect(() => connected++);
		achievements.Connect(() => connected++);
		AchievementsManager.OnConnected = null;
		Assert.Equal(1, connected);
		Assert.True(reported);

		achievements.ReportAchievement("first_win", 100f);
		achievements.ReportAchievement("ten_rockets", 50f);
		achievements.ReportScore("distance", 120);
		achievements.ReportScore("distance", 80);
		achievements.ReportScore("kills", 7);
		Assert.Equal(50.0, PlayGamesPlatform.Instance.achievements["ten_rockets"]);
		Assert.Equal(new long[] { 120 }, Score(achievements, "distance"));
		Assert.Empty(Score(achievements, "none"));
	}

	[Fact]
	public void ConnectingReplaysTheStoredAchievements() {
		StoredProgress achievements = new StoredProgress();
		achievements.Init();
		achievements.Connect();
		Assert.Equal(100.0, PlayGamesPlatform.Instance.achievements["stored"]);
	}

	[Fact]
	public void ScreensSignInFirstThenShow() {
		AchievementsManager achievements = SignedOut();
		string log = GameFixture.Log(() => {
			achievements.ShowAchievementsUI();
			achievements.ShowLeaderboardUI();
		});
		Assert.Contains("Authenticated", log);
		Assert.Contains("Achievements screen", log);
		Assert.Contains("Leaderboards screen", log);
	}

	[Fact]
	public void FailedSignInReportsFalseAndShowsNothing() {
		AchievementsManager achievements = SignedOut();
		PlayGamesPlatform.signInFails = true;
		bool? reported = null;
		AchievementsManager.OnConnected = success => reported = success;
		string log = GameFixture.Log(() => achievements.ShowAchievementsUI());
		AchievementsManager.OnConnected = null;
		PlayGamesPlatform.signInFails = false;
		Assert.False(reported);
		Assert.Contains("Failed to authenticate", log);
		Assert.DoesNotContain("screen", log);
		Assert.False(Social.Active.localUser.authenticated);
	}
}
