/*
 * Launches on the Start menu and checks the first-run prefs, the stage carousel and unlocking,
 * scene loads from buttons, the settings roll, sound, quit, remove-ads, links and the single music
 * object. After each carousel turn the test waits ten frames before it reads positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Player;

public class StartMenuTests
{
	[Fact]
	public void FirstLaunchSeedsProgressAndShowsOneBanner()
	{
		Launch();
		// A first launch seeds every pref except SCORE, listed in key order by the sorted store.
		// Only stage 0 and car 0 start unlocked.
		Assert.Equal(
			new[] { "CAR 0", "MAP 0", "MAP0 1", "MAP1 0", "MAP2 0", "MAP3 0", "ONE 0", "REMOVEADS 0", "THREE 0", "TWO 0",
				"UNLOCK0 1", "UNLOCK1 0", "UNLOCK2 0", "UNLOCK3 0", "UNLOCK4 0" },
			PlayerPrefs.All.Select(p => p.Key + " " + p.Value));
		Assert.True(Playing("music"));

		// A pref set after launch survives a return to Start, so seeding does not overwrite it on
		// later menu loads.
		PlayerPrefs.SetInt("MAP1", 1);
		Type("click DoShop", "frames 8", "click DoHome", "frames 2");
		Assert.Equal("Start", Host.SceneName);
		Assert.Equal(1, Pref("MAP1"));
		// Across the launch, the shop and the return, banner 1 is printed as shown only once, and
		// no second banner appears.
		Assert.Equal(1, Lines("Banner 1 shown"));
		Assert.DoesNotContain("Banner 2", Printed.ToString());

		UM_GameServiceManager.instance.SignIn(new UM_Player("7", "Ann"));
		Type("key RightArrow", "frames 10");
		Assert.Equal(0f, At("map1").position.x, 3);
	}

	[Fact]
	public void CarouselTurnsByKeysAndWideSwipesAndStopsAtTheEnds()
	{
		Launch(("MAP0", 1), ("MAP1", 0), ("MAP2", 1), ("MAP3", 0));
		// LeftArrow at the first stage keeps map0 centred.
		Type("key LeftArrow", "frames 10");
		Assert.Equal(0f, At("map0").position.x, 3);

		Type("key RightArrow", "frames 10");
		Assert.Equal(0f, At("map1").position.x, 3);
		// The centred stage is full size and its neighbours 0.6. A locked stage shows mapLock and
		// leaves MAP unchanged.
		Assert.Equal(1f, At("map1").localScale.x, 3);
		Assert.Equal(0.6f, At("map0").localScale.x, 3);
		Assert.True(Shown("mapLock"));
		Assert.Equal(0, Pref("MAP"));

		// A 60-unit swipe is too short to turn the carousel. A -100 swipe moves one stage forward,
		// as RightArrow does.
		Type("swipe -60", "frames 10");
		Assert.Equal(0f, At("map1").position.x, 3);

		Type("swipe -100", "frames 10");
		Assert.Equal(0f, At("map2").position.x, 3);
		Assert.False(Shown("mapLock"));
		Assert.Equal(2, Pref("MAP"));

		// With four stages, two presses from map2 stop at map3, and a positive swipe steps back to
		// map2.
		Type("key RightArrow", "frames 10", "key RightArrow", "frames 10", "swipe 100", "frames 10");
		Assert.Equal(0f, At("map2").position.x, 3);
	}

	[Fact]
	public void LockedStageUnlocksWithEnoughGiftsOnly()
	{
		Launch(("SCORE", 650));
		// Stage 1 costs 600 gifts, so 650 leaves 50 after paying, which also selects the stage.
		Type("key RightArrow", "frames 10", "click DoPlay", "frames 6");
		Assert.True(Shown("dialogUnlock"));
		Assert.Equal("You have 650 gifts.\nUnlock this stage?", Text("dialogText"));

		Type("click DoPayForMap");
		Assert.Equal(50, Pref("SCORE"));
		Assert.Equal(1, Pref("MAP1"));
		Assert.Equal(1, Pref("MAP"));
		Assert.False(Shown("dialogUnlock") || Shown("mapLock") || Shown("priceInfo1"));
		Assert.True(Playing("sound"));

		Type("key RightArrow", "frames 10", "click DoShowDialogMap", "frames 6");
		Assert.True(Shown("dialogNotUnlock"));
		// While the dialog is open, LeftArrow does not turn the carousel. Hiding the dialog also
		// removes the black panel.
		Type("key LeftArrow", "frames 10");
		Assert.Equal(0f, At("map2").position.x, 3);
		Type("click DoHideDialogNotUnlock");
		Assert.False(Shown("dialogNotUnlock") || Shown("blackPanel"));
		Assert.Equal(50, Pref("SCORE"));
		Assert.Equal(0, Pref("MAP2"));
	}

	[Theory]
	[InlineData("click DoShop", "Shop")]
	[InlineData("click DoMore", "Gift")]
	public void ButtonsLoadTheirScreensAfterTheirAnimation(string click, string scene)
	{
		Launch();
		// After three frames the animation is still running; by eight frames the new scene has
		// loaded.
		Type(click, "frames 3");
		Assert.Equal("Start", Host.SceneName);
		Type("frames 5");
		Assert.Equal(scene, Host.SceneName);
	}

	[Fact]
	public void PlayLoadsTheRaceOfTheChosenStage()
	{
		Launch(("MAP0", 1), ("MAP1", 1), ("MAP2", 0), ("MAP3", 0));
		Type("key RightArrow", "frames 10", "click DoPlay", "frames 8");
		Assert.Equal("Race1", Host.SceneName);
	}

	[Fact]
	public void SettingsRollOutAndBackAndShowTheInstructionOnce()
	{
		Launch();
		Type("click DoRoll", "frames 5");
		// Rolled out, the buttons step 1.2 apart from -6.8, with both volume icons in one place,
		// and the settings icon turns 180 degrees. The instruction appears one frame later.
		Assert.Equal(new[] { -6.8f, -6.8f, -5.6f, -4.4f }, new[] { "volOn", "volOff", "removeAds", "quit" }.Select(b => (float)System.Math.Round(At(b).position.x, 3)));
		Assert.Equal(180f, At("settings").eulerAngles.z, 3);
		Type("frames 1");
		Assert.True(Shown("instruction"));

		Type("click CloseInstruction", "click DoRoll", "frames 5");
		Assert.False(Shown("instruction"));
		// Rolling back puts the buttons at -8, and the instruction does not show on a later roll.
		Assert.Equal(-8f, At("quit").position.x, 3);
		Assert.Equal(0f, At("settings").eulerAngles.z, 3);

		Type("click DoRoll", "frames 6");
		Assert.False(Shown("instruction"));
	}

	[Fact]
	public void SoundOffAndOnSwapTheIconsAndTheMenuRemembers()
	{
		Launch();
		Type("click DoSoundOff");
		Assert.True(AudioListener.pause);
		Type("click DoShop", "frames 8", "click DoHome", "frames 2");
		Assert.True(Shown("volOff"));
		Assert.False(Shown("volOn"));

		Type("click DoSoundOn");
		Assert.False(AudioListener.pause);
		Assert.True(Shown("volOn"));
		Assert.False(Shown("volOff"));
	}

	[Fact]
	public void QuitDialogCancelsAndQuitsAndTheBackKeyQuitsThroughStartApp()
	{
		Launch();
		// Holding Escape opens the quit dialog at full scale, and releasing the key is what quits.
		Type("hold Escape", "frames 6");
		Assert.True(Shown("dialogQuit"));
		Assert.Equal(1f, At("dialogQuit").localScale.x, 3);
		Assert.False(Host.HasQuit);
		Type("release Escape", "frames 1");
		Assert.True(Host.HasQuit);

		Launch();
		Type("click DoShowDialogQuit", "frames 5", "click DoCancelQuit");
		Assert.False(Shown("dialogQuit") || Shown("blackPanel"));
		Type("click DoShowDialogQuit", "frames 5", "click DoQuit");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void RemoveAdsIsUnpaidUntilTheStoreRecordsItBought()
	{
		Launch();
		Type("click DoShowRemoveAds", "frames 1");
		Assert.Equal(1, Lines("Store: removeads not paid"));
		Assert.Equal(0, Pref("REMOVEADS") + Pref("UNLOCK4"));
		Assert.Equal(0, Lines("Banner 1 hidden"));

		UM_InAppPurchaseManager.instance.RecordBought("removeads");
		// Only after the store has recorded the purchase does the button set REMOVEADS and UNLOCK4
		// and hide the banner.
		Type("click DoShowRemoveAds", "frames 1");
		Assert.Equal(1, Pref("REMOVEADS"));
		Assert.Equal(1, Pref("UNLOCK4"));
		Assert.Equal(1, Lines("Banner 1 hidden"));
	}

	[Fact]
	public void MoreGamesOpensTheDeveloperPage()
	{
		Launch();
		Type("click DoSylatroGames");
		Assert.Contains("OpenURL https://play.google.com/store/apps/dev?id=", Printed.ToString());
	}

	[Fact]
	public void MusicPlaysInMenusAndPausesInRacesWithOneCopy()
	{
		Launch();
		Type("click DoPlay", "frames 10");
		Assert.Equal("Race0", Host.SceneName);
		Assert.False(Playing("music"));

		Type("click DoHome", "frames 2");
		Assert.True(Playing("music"));
		// Returning home resumes the music without making a second music object.
		Assert.Single(Host.Objects, o => o.name == "music");
	}
}
