/*
 * Checks menu buttons, the ad manager, sound switches and sound players on a fresh scene. It reads
 * back loaded level names, the PlayerPrefs keys "Level", "Scene" and "Sound", audio playback, and
 * the fake ads recorded in BannerView.made and InterstitialAd.made. Static ad counts carry across
 * calls within a test, so the order of calls matters.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Menus, ads and sound.</summary>
public class MenuTests : Scene {
	[Fact]
	public void HomeAndStartGameLoadTheirLevel() {
		ButtonController start = Make<ButtonController>("Start");
		start.curentState = ButtonController.State.StartGame;
		Engine.Frame();
		Engine.Tap(start.gameObject);
		Assert.Equal("ChoseLevel", Application.loadedLevelName);
		ButtonController home = Make<ButtonController>("Home");
		home.curentState = ButtonController.State.Home;
		Engine.Frame();
		Engine.Tap(home.gameObject);
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void NextRaisesLevelNeverLowersItAndSkipsLoadingAfterFourAds() {
		Make<MyAdsManager>("Ads");
		ButtonController next = Make<ButtonController>("Next");
		// With level 2, the tap is expected to store 3 under both "Level" and "Scene", one past
		// the button's level, and to go through "Loading".
		next.level = 2;
		next.source = Audio(next);
		Engine.Frame();
		Engine.Tap(next.gameObject);
		Assert.True(next.source.isPlaying);
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Assert.Equal(3, PlayerPrefs.GetInt("Scene"));
		Assert.Equal("Loading", Application.loadedLevelName);

		// Four interstitial requests bring the shown count to its cap of 4. After that, the button
		// is expected to load the level scene directly rather than "Loading".
		for (int i = 0; i < 4; i++)
			MyAdsManager.ShowInterStitial();
		ButtonController back = Make<ButtonController>("Next");
		back.level = 1;
		Engine.Frame();
		Engine.Tap(back.gameObject);
		// Level 1 would give 2, but "Level" stays 3 because the stored value is only raised. The
		// scene is still "Man2", one past this button's level.
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Assert.Equal("Man2", Application.loadedLevelName);
	}

	[Fact]
	public void MoreGameOpensTheStoreLink() {
		ButtonController more = Make<ButtonController>("MoreGame");
		more.curentState = ButtonController.State.MoreGame;
		Engine.Frame();
		Engine.Tap(more.gameObject);
		// The expected address is read from MyAdsManager.myURL, since Scene leaves string statics
		// out of its reset.
		Assert.Equal(MyAdsManager.myURL, Application.openedURL);
	}

	[Fact]
	public void AdsAreMadeOnceBannerHidesAndShowsAndInterstitialsAreCappedAtFour() {
		MyAdsManager ads = Make<MyAdsManager>("Ads");
		Make<MyAdsManager>("Ads again");
		Engine.Frame();
		Assert.Single(BannerView.made);
		Assert.Single(InterstitialAd.made);
		Assert.False(BannerView.made[0].showing);
		MyAdsManager.ShowBanner();
		Assert.True(BannerView.made[0].showing);
		MyAdsManager.HideBanner();
		Assert.False(BannerView.made[0].showing);

		// Six requests are made, but the count stops at 4. Each shown interstitial is replaced by
		// a new, loaded one, so 1 made at start + 4 replacements = 5 made.
		for (int i = 0; i < 6; i++)
			MyAdsManager.ShowInterStitial();
		Assert.Equal(4, MyAdsManager.GetNumAdsShow());
		Assert.Equal(5, InterstitialAd.made.Count);
		Assert.True(MyAdsManager.interstitial.IsLoaded());
		Send(ads, "NextScreen");
		Assert.Equal("Home", Application.loadedLevelName);
	}

	[Fact]
	public void SoundSwitchesToggleTheSettingTheSpriteAndTheVolume() {
		// Here Sound 1 acts as muted: after the first frame, both switches show "off" and the
		// volume is 0.
		PlayerPrefs.SetInt("Sound", 1);
		SoundController plain = Make<SoundController>("Sound");
		SoundController1 global = Make<SoundController1>("Sound1");
		plain.on = global.on = new Sprite("on");
		plain.off = global.off = new Sprite("off");
		Engine.Frame();
		Assert.Equal("off", SpriteOf(plain).name);
		Assert.Equal("off", SpriteOf(global).name);
		Assert.Equal(0, AudioListener.volume);

		Engine.Tap(global.gameObject);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("on", SpriteOf(global).name);
		Assert.Equal(1, AudioListener.volume);
		Engine.Tap(plain.gameObject);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("off", SpriteOf(plain).name);
		Engine.Tap(plain.gameObject);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("on", SpriteOf(plain).name);
	}

	[Fact]
	public void BackgroundMusicIsKeptAndFollowsTheSetting() {
		SoundBackground music = Make<SoundBackground>("Music");
		music.source = Audio(music);
		Engine.Frame();
		Assert.True(music.source.isPlaying);
		// The music object must survive a level load. Unity's overloaded == would report a
		// destroyed object as null.
		Application.LoadLevel("Man1");
		Assert.True(music != null);
		PlayerPrefs.SetInt("Sound", 1);
		Engine.Frame();
		Assert.False(music.source.isPlaying);
		PlayerPrefs.SetInt("Sound", 0);
		Engine.Frame();
		Assert.True(music.source.isPlaying);
	}

	[Fact]
	public void SoundPlayersPlayWhenTheyShould() {
		PlaySoundController repeat = Make<PlaySoundController>("repeat");
		repeat.playOnActive = true;
		repeat.source = Audio(repeat, 1);
		PlaySoundController later = Make<PlaySoundController>("later");
		later.isNowPlay = true;
		later.time = 0.5f;
		later.source = Audio(later);
		PlaySoundUI click = Make<PlaySoundUI>("click");
		click.source = Audio(click);
		SoundList list = Make<SoundList>("list");
		list.clips = new[] { new AudioClip(), new AudioClip() };
		AudioSource listSource = Audio(list);
		Engine.Frame();
		Assert.True(repeat.source.isPlaying);
		Assert.False(later.source.isPlaying);
		// After a manual stop, repeat plays again once its 1 s clip length has passed, not at 0.5
		// s when later starts.
		repeat.source.Stop();
		Engine.Run(0.5f);
		Assert.True(later.source.isPlaying);
		Assert.False(repeat.source.isPlaying);
		Engine.Run(0.5f);
		Assert.True(repeat.source.isPlaying);
		later.Stop();
		Assert.False(later.source.isPlaying);
		Engine.Tap(click.gameObject);
		Assert.True(click.source.isPlaying);

		// The accepted range of 60 to 140 plays out of 300 brackets 100, a third of the calls.
		// Every clip played must come from clips.
		int plays = 0;
		for (int i = 0; i < 300; i++) {
			listSource.Stop();
			list.PlayRandom();
			if (listSource.isPlaying) {
				plays++;
				Assert.Contains(listSource.clip, list.clips);
			}
		}
		Assert.InRange(plays, 60, 140);

		// With Sound set to 1, none of the players may start.
		PlayerPrefs.SetInt("Sound", 1);
		listSource.Stop();
		click.source.Stop();
		for (int i = 0; i < 30; i++)
			list.PlayRandom();
		later.Play();
		Engine.Tap(click.gameObject);
		Assert.False(listSource.isPlaying || later.source.isPlaying || click.source.isPlaying);
	}
}
