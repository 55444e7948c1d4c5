/*
 * Drives the hangar menu through Play. It checks that each screen moves the camera to its
 * viewpoint, and it covers starting a level, buying upgrades, options, credits, the end of the
 * campaign and infinite mode. Banner reads the first label drawn, which is the screen's title, and
 * most checks look at the labels and buttons drawn or at values read back with Saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HangarTests
{
	static string Banner() { return GUI.Drawn.First(d => d.kind == "label").text; }

	[Fact]
	public void MainMenuOpensEachScreenAtItsViewpointAndBackReturns()
	{
		Play play = new Play();
		string banner = Banner();
		// The objects listing shows the hangar music playing at volume 0.90.
		Assert.Contains("sound music_hangar volume 0.90", play.Do("objects"));
		var screens = new (string button, string title, Func<Transform> view)[] {
			("Play", "Select Level", () => CamMover.cm.cp_level), ("Upgrades", "Upgrades", () => CamMover.cm.cp_upgrades),
			("Options", "Options", () => CamMover.cm.cp_options), ("Credits", "Credits", () => CamMover.cm.cp_credits) };
		foreach (var s in screens)
		{
			// Three seconds are allowed for the camera to come within 0.1 of each screen's
			// viewpoint, and again of cp_main after Back.
			play.Do("click " + s.button, "wait 3");
			Assert.Equal(s.title, Banner());
			Assert.True(Vector3.Distance(Camera.main.transform.position, s.view().position) < 0.1f);
			play.Do("click Back", "wait 3");
			Assert.Equal(banner, Banner());
			Assert.True(Vector3.Distance(Camera.main.transform.position, CamMover.cm.cp_main.position) < 0.1f);
		}
	}

	[Fact]
	public void ALevelButtonTakesOffIntoThatLevel()
	{
		Play play = new Play(Play.Save("\"p_ul\":2"));
		play.Do("click Play");
		Assert.True(play.Button("Beach 2").enabled);
		Assert.False(play.Button("Beach 3").enabled);
		Assert.False(play.Button("Infinite Mode").enabled);

		play.Do("click Beach 2");
		Assert.Equal(2, ScenePersistence.sp.selectedLevel);
		GameObject ship = GameMenu.gm.o_ship;
		// The ship's animation has not started one second after the click but runs by 1.3 s; by
		// 2.7 s the torches are lit and the robot arm has turned.
		play.Do("wait 1");
		Assert.False(ship.animation.isPlaying);
		play.Do("wait 0.3");
		Assert.True(ship.animation.isPlaying);
		TorchActivator torches = ship.GetComponent<TorchActivator>();
		Quaternion arm = torches.robotArm.transform.rotation;
		play.Do("wait 1.4");
		Assert.True(torches.torch_center.activeSelf && torches.torch_left.activeSelf && torches.flame_right.activeSelf && torches.light_left.activeSelf);
		Assert.NotEqual(arm, torches.robotArm.transform.rotation);

		bool loading = false;
		// Steps until another level is loaded, noting whether a Loading label was drawn on any
		// step along the way.
		while (Engine.LoadedLevel == 0)
		{
			Engine.Step(Engine.FixedStep);
			loading |= GUI.Drawn.Any(d => d.text == "Loading");
		}
		Assert.True(loading);
		Assert.Equal(2, ScenePersistence.sp.selectedLevel);
		Assert.NotNull(GameValues.gv);
	}

	[Fact]
	public void AnUpgradeCostsItsPriceAndIsSaved()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"p_m\":900,\"u_fs\":0,\"u_ss\":6,\"u_mi\":0,\"u_cs\":0,\"u_sh\":0"));
		play.Do("click Upgrades");
		Assert.Contains("money: 900$", play.Labels);
		// Four upgrades are at level 0/6; the one saved at 6 shows a disabled max level button,
		// 500$ is affordable with 900 and 1000$ is not.
		Assert.Equal(4, play.Labels.Count(l => l == "level 0/6"));
		Assert.True(play.Button("500$").enabled);
		Assert.False(play.Button("max level").enabled);
		Assert.False(play.Button("1000$").enabled);

		play.Do("click 500$");
		Assert.Contains("Upgrade Front Shot to Level 1?\n(25% more damage per second)", play.Labels);
		// Cancel leaves money and level unchanged; OK below takes 500, leaving 400, and writes
		// both the money and the level to the save.
		play.Do("click Cancel");
		Assert.Equal(900, SavedValues.sv.money);
		Assert.Equal(0, SavedValues.sv.upgrade_frontShot);

		play.Do("click 500$", "click OK");
		Assert.Contains("money: 400$", play.Labels);
		Assert.Contains("level 1/6", play.Labels);
		Assert.Equal(400, play.Saved("p_m").GetInt32());
		Assert.Equal(1, play.Saved("u_fs").GetInt32());
	}

	[Fact]
	public void OptionsChangeResolutionFingerDistanceAndFpsAndSaveThem()
	{
		Play play = new Play();
		play.Do("click Options");
		Assert.Contains("resolution: 100% (720 x 1280)", play.Labels);

		// A finger held off the sliders, at their height counted from the bottom, saves nothing.
		System.IO.File.Delete(play.SaveFile);
		play.Do("touch 360 387", "wait 0.04", "release", "wait 0.04", "touch 360 710", "wait 0.04", "release", "wait 0.04");
		Assert.False(System.IO.File.Exists(play.SaveFile));

		// Sliding to 0.5 halves the 720 x 1280 screen to 360 x 640 and saves 0.5.
		play.Do("slide 1 0.5");
		Assert.Contains("resolution: 50% (360 x 640)", play.Labels);
		Assert.Equal(360, Screen.width);
		Assert.Equal(0.5, play.Saved("o_rf").GetDouble());

		play.Do("slide 2 7.4");
		// The label shows 7, while the save keeps 7.4.
		Assert.Contains("ship finger distance: 7", play.Labels);
		Assert.Equal(7.4, play.Saved("o_up").GetDouble(), 3);

		Assert.False(play.Button("off").enabled);
		// Of the pair, the current setting's button is disabled, so clicking on disables on and
		// enables off.
		play.Do("click on");
		Assert.True(play.Button("off").enabled);
		Assert.False(play.Button("on").enabled);
		Assert.True(play.Saved("o_sf").GetBoolean());
		Assert.Contains(play.Labels, l => l.EndsWith(" fps"));
	}

	[Fact]
	public void CreditsScreenAndBack()
	{
		Play play = new Play();
		string banner = Banner();
		play.Do("click Credits");
		Assert.Equal("Credits", Banner());
		Assert.Contains(play.Labels, l => l.StartsWith("Programming:"));
		play.Do("click Back");
		Assert.Equal(banner, Banner());
	}

	[Fact]
	public void BeatingTheCampaignMaxesTheUpgradesAndLaterStartsClearTheMoney()
	{
		Play play = new Play(Play.Save("\"p_ul\":13,\"p_m\":5000,\"u_fs\":2"));
		// With p_ul 13, the campaign-end message shows at start; OK sets p_ul to 14, money to 0
		// and every upgrade to 6.
		Assert.Contains(play.Labels, l => l.StartsWith("you beat the campaingn!"));
		play.Do("click OK");
		Assert.Equal(14, play.Saved("p_ul").GetInt32());
		Assert.Equal(0, play.Saved("p_m").GetInt32());
		foreach (string u in new[] { "u_fs", "u_ss", "u_cs", "u_mi", "u_sh" })
			Assert.Equal(6, play.Saved(u).GetInt32());

		// A save written with p_ul 14 and 700 money comes back with money 0 after Restart.
		System.IO.File.WriteAllText(play.SaveFile, Play.Save("\"p_ul\":14,\"p_m\":700"));
		play = play.Restart();
		Assert.Equal(0, play.Saved("p_m").GetInt32());
	}

	[Fact]
	public void InfiniteModeShowsTheBestTimeAndStartsASurvivalLevel()
	{
		Play play = new Play(Play.Save("\"p_ul\":14,\"p_mst\":125"));
		play.Do("click Play", "click Infinite Mode");
		// A best time of 125 seconds is shown as 02:05.
		Assert.Contains("Best Time: 02:05", play.Labels);
		Assert.Equal(new[] { "Beach", "Desert", "Jungle", "City", "Back" }, GUI.Drawn.Where(d => d.kind == "button").Select(d => d.text));

		play.Do("click Desert", "wait 4.5");
		// 4.5 s after Desert is chosen, level 1 is loaded with selectedLevel 101, a single desert
		// ground and a clock at 00:00.
		Assert.Equal(1, Engine.LoadedLevel);
		Assert.Equal(101, ScenePersistence.sp.selectedLevel);
		Assert.Equal("GroundDesert(Clone)", Engine.FindAll<TerrainController>().Single().name);
		Assert.Contains("00:00", play.Labels);
	}
}
