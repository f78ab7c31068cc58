/*
 * Drives Race0 with typed commands and reads car 0 and GameController to check the pedals and
 * camera, the distance and levels, gift boxes, the finish and death boards, pause, leaving,
 * sharing and a saved car and stage. Each test relaunches, so nothing carries over between tests,
 * and StartRace waits ten frames after the play click before sending input.
 */
using UnityEngine;
using Xunit;
using static Player;

public class RaceTests
{
	private static void StartRace(params (string key, int value)[] saved)
	{
		Launch(saved);
		Type("click DoPlay", "frames 10");
	}

	/// <summary>
	/// Car 0 starts near x = -500, so Body + 500 is the distance in metres that the texts count.
	/// </summary>
	private static float Body => At("body0").position.x;

	[Fact]
	public void PedalsAndArrowsDriveTheCarWithTheCameraFollowing()
	{
		StartRace();
		Type("press Gas", "frames 50");
		Assert.True(Shown("gas1"));
		Assert.False(Shown("gas"));
		// After 50 frames of gas, car 0 reaches 67.5 and the needle turns the other way: -67.5
		// reads as 360 - 67.5 = 292.5.
		Assert.Equal(67.5f, GameController.rotation, 0);
		Assert.Equal(360f - 67.5f, At("indicator").eulerAngles.z, 0);
		Assert.True(Body > -499f);
		// The camera leads the body by 0.6 of its half-width, which is 5 * 1280 / 720: 0.6 * 5 *
		// 16 / 9 is about 5.33 units.
		Assert.Equal(Body + 0.6f * 5f * 16 / 9, At("Main Camera").position.x, 2);
		Assert.Equal(At("rearWheel").position.x, At("fakeWheel").position.x, 3);
		Assert.NotEqual(0f, At("fakeWheel").eulerAngles.z);
		Assert.True(Find("soil").GetComponent<ParticleSystem>().isPlaying);

		Type("lift", "frames 25");
		Assert.True(Shown("gas"));
		Assert.InRange(GameController.rotation, 1f, 67f);

		Type("frames 100", "press Brake", "frames 10");
		Assert.True(GameController.rotation < 0f);
		// Holding RightArrow turns the rotation positive again, as the gas pedal does.
		Type("lift", "hold RightArrow", "frames 30");
		Assert.True(GameController.rotation > 0f);
	}

	[Fact]
	public void DistanceCountsDownAndEachLevelAddsFive()
	{
		StartRace();
		Type("press Gas", "frames 10");
		// Example: a body at -480.3 gives (int)19.7 = 19, so the text reads "181m to Level 2".
		Assert.Equal(200 - (int)(Body + 500) + "m to Level 2", Text("nextLevelText"));

		// Level 2 comes at 200 m (x = -300), and the 40 frames let the level text and the
		// five-point bonus appear.
		FramesUntil(() => Body > -300f);
		int score = GameController.score;
		Type("frames 40");
		Assert.Equal("LEVEL 2", Text("levelText"));
		Assert.Equal(score + 5, GameController.score);
		Assert.EndsWith("m to Level 3", Text("nextLevelText"));

		// Past x = 300, which is 800 m in, the text names the finish instead of a next level.
		FramesUntil(() => Body > 300f);
		Type("frames 40");
		Assert.Equal("LEVEL 5", Text("levelText"));
		Assert.EndsWith("m to finish!", Text("nextLevelText"));
	}

	[Fact]
	public void GiftBoxesScoreTheRowMovesAheadAndClumpsGo()
	{
		StartRace();
		Type("press Gas");
		// By 28 m the first row of boxes has been collected for 5 points, and SCORE is saved
		// straight away.
		FramesUntil(() => Body > -472f);
		Assert.Equal(5, GameController.score);
		Assert.Equal(5, Pref("SCORE"));
		Assert.False(Shown("box0") || Shown("box4"));
		Assert.Null(Find("clump"));

		// Once the body passes -459.9, the row moves ahead to x = -380 with every box shown again.
		FramesUntil(() => Body > -459.9f);
		Type("frames 1");
		Assert.Equal(-380f, At("gifts").position.x, 3);
		Assert.InRange(At("gifts").position.y, 10.5f, 11.5f);
		Assert.True(Shown("box0") && Shown("box4"));
	}

	[Fact]
	public void FinishFreezesTimeAndShowsTheWinBoardWithTheBonusSaved()
	{
		StartRace();
		Type("press Gas");
		FramesUntil(() => GameController.finish);
		int score = GameController.score;
		Type("frames 30");
		Assert.True(Playing("finishSound"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("winBoard"));
		Assert.False(Shown("overBoard"));
		Assert.Equal(-8f, At("moveButtons").localPosition.y, 3);
		// The time result must be two digits, 10 to 99 seconds.
		Assert.Matches("^[1-9][0-9]s$", Text("result3"));
		// Finishing adds a bonus of 100 to the saved score.
		Assert.Equal(score + 100, Pref("SCORE"));
		Assert.Equal(420f, At("gifts").position.x, 3);
	}

	[Fact]
	public void HeadOnTheGroundEndsTheRaceWithLevelAndDistance()
	{
		StartRace();
		Type("press Brake");
		FramesUntil(() => GameController.dead);
		Assert.True(Playing("deadSound"));
		Type("frames 30");
		Assert.True(Shown("overBoard"));
		Assert.False(Shown("winBoard"));
		Assert.Equal("1", Text("result1"));
		Assert.Equal((int)(Body + 500) + "m", Text("result2"));
	}

	[Fact]
	public void PauseFreezesTheCarAndRollsTheButtonsOutAndBack()
	{
		StartRace();
		Type("press Gas", "frames 20", "click DoPlayPause", "frames 5");
		float x = Body;
		// While paused, the home and replay buttons roll out 1.2 apart, and resuming stacks both
		// back at -7.5.
		Assert.Equal(-6.3f, At("homeBtn").position.x, 3);
		Assert.Equal(-5.1f, At("replayBtn").position.x, 3);
		Type("frames 20");
		// Exact equality is used because the body must not move at all while paused.
		Assert.Equal(x, Body);

		Type("click DoPlayPause", "frames 5");
		Assert.Equal(-7.5f, At("homeBtn").position.x, 3);
		Assert.Equal(-7.5f, At("replayBtn").position.x, 3);
		Assert.True(Body > x);
	}

	[Fact]
	public void HomeReplayShopAndEscapeAfterTheEndLeaveWithTimeRunning()
	{
		StartRace(("SCORE", 7));
		Type("click DoPlayPause", "click DoReplay", "frames 2");
		Assert.Equal("Race0", Host.SceneName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(7, GameController.score);

		Type("click DoPlayPause", "click DoShop", "frames 1");
		Assert.Equal("Shop", Host.SceneName);
		Assert.Equal(1f, Time.timeScale);

		Type("click DoHome", "frames 1", "click DoPlay", "frames 10", "click DoPlayPause", "click DoHome", "frames 1");
		Assert.Equal("Start", Host.SceneName);
		Assert.Equal(1f, Time.timeScale);

		Type("click DoPlay", "frames 10", "hold Escape", "frames 1");
		Assert.Equal("Race0", Host.SceneName);
		// Escape is released first because GetKeyDown is true only in the first frame the key is
		// held. Mid-race, Escape keeps the race, but once the car is down it goes to Start.
		Type("release Escape", "press Brake", "frames 60", "hold Escape", "frames 1");
		Assert.Equal("Start", Host.SceneName);
	}

	[Fact]
	public void ShareSendsTheStoreLinkAndAScreenPictureAfterTheFrameAndRateOpensIt()
	{
		StartRace();
		Type("click DoShare");
		// The share line is printed only after a frame has passed.
		Assert.DoesNotContain("Share ", Printed.ToString());
		Type("frames 1");
		Assert.Contains("Share https://play.google.com/store/apps/details?id=", Printed.ToString());
		Assert.Contains(" with a 1280x720 picture", Printed.ToString());
		Type("click DoRate");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Printed.ToString());
		Assert.Equal(1, Lines("Banner 1 hidden"));
	}

	[Fact]
	public void SavedProgressPicksAnotherCarAndStage()
	{
		Launch(("UNLOCK0", 1), ("CAR", 3), ("MAP0", 1), ("MAP2", 1));
		Type("key RightArrow", "frames 10", "key RightArrow", "frames 10", "click DoPlay", "frames 10", "press Gas", "frames 50");
		Assert.Equal("Race2", Host.SceneName);
		Assert.True(Shown("car3"));
		Assert.False(Shown("car0"));
		// Car 3 on Race2 reaches 135 in the same 50 frames, twice car 0's 67.5.
		Assert.Equal(135f, GameController.rotation, 0);

		FramesUntil(() => At("body3").position.x > -459.9f);
		Type("frames 1");
		// On Race2 the gift row sits near y = 50, where on Race0 it sits near 11.
		Assert.InRange(At("gifts").position.y, 49.5f, 50.5f);
	}
}
