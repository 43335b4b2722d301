using System.Collections.Generic;
using UnityEngine.Advertisements;
using Xunit;

[Collection("Game")]
public class AdsTests {
	/// <summary> What OnAdEnded reports and what the networks log while the game shows an ad. </summary>
	static string Show(List<bool> ended) {
		AdsManager ads = InstancesManager.AdsManager;
		System.Action<bool> record = result => ended.Add(result);
		ads.OnAdEnded += record;
		string log = GameFixture.Log(ads.ShowAvailableAd);
		ads.OnAdEnded -= record;
		return log;
	}

	[Fact]
	public void VungleShowsFirstWhileItHasAnAd() {
		List<bool> ended = new List<bool>();
		Assert.True(InstancesManager.AdsManager.IsAdsAvailable);
		Assert.Contains("Vungle", Show(ended));
		Assert.Contains("Vungle", Show(ended));
		Assert.Equal(new[] { true, true }, ended);
	}

	[Fact]
	public void UnityAdsStandInForAnEmptyVungleAndASkipReportsFalse() {
		List<bool> ended = new List<bool>();
		Vungle.adReady = false;
		Assert.True(InstancesManager.AdsManager.IsAdsAvailable);
		Assert.Contains("Unity Ads", Show(ended));
		Advertisement.result = ShowResult.Skipped;
		Show(ended);
		Advertisement.result = ShowResult.Finished;
		Vungle.adReady = true;
		Assert.Equal(new[] { true, false }, ended);
	}

	[Fact]
	public void NothingIsShownWithNeitherNetworkReady() {
		List<bool> ended = new List<bool>();
		Vungle.adReady = false;
		Advertisement.adReady = false;
		Assert.False(InstancesManager.AdsManager.IsAdsAvailable);
		Assert.Equal(string.Empty, Show(ended));
		Vungle.adReady = true;
		Advertisement.adReady = true;
		Assert.Empty(ended);
	}
}
