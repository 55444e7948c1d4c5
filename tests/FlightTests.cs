/*
 * Flies the player's ship in Beach 1 with touch commands and checks steering, the camera, pausing,
 * and how the pause menu saves and locks weapon choices. Play.Do runs its touch, slide, release,
 * click and wait commands in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests
{
	[Fact]
	public void TheShipFliesInFollowsTheFingerAndPausesWhenItLifts()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"o_up\":2"));
		play.StartLevel("Beach 1");
		// The ship starts behind z -7.5 and has flown in to z -7 after 2.5 s.
		Assert.True(Play.Player.transform.position.z < -7.5f);
		play.Do("wait 2.5");
		Assert.Equal(-7f, Play.Player.transform.position.z, 2);

		play.Fly();
		play.Do("touch 560 300", "wait 0.1");
		Assert.NotEqual(0f, Play.Player.transform.eulerAngles.z);
		play.Do("wait 2");
		Vector3 ship = Play.Player.transform.position;
		// Together these give a ship x of about 5.16 and a camera x of about 1.55, since ship.x -
		// 0.3 ship.x = 3.61.
		Assert.Equal(Camera.main.transform.position.x + 3.61f, ship.x, 1);
		Assert.Equal(0.3f * ship.x, Camera.main.transform.position.x, 1);
		Assert.Equal(-6.13f + 2 * 0.7f, ship.z, 1);
		play.Do("touch 719 300", "wait 1");
		Assert.Equal(5f + 0.12f * (-4.73f + 9f), Play.Player.transform.position.x, 1);

		// After release, the game pauses and Time.time stays frozen for a second; a touch at y
		// 1200 keeps the pause, and one at y 300 resumes.
		play.Do("release", "wait 0.5");
		Assert.Equal(0f, Time.timeScale);
		float time = Time.time;
		play.Do("wait 1");
		Assert.Equal(time, Time.time);
		Drawn menu = GUI.Drawn.First(d => d.kind == "box");
		Assert.True(menu.rect.yMax < 665.5f);
		Assert.Contains("pause menu", play.Labels);

		play.Do("touch 360 1200", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		play.Do("touch 360 300", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("pause menu", play.Labels);
	}

	[Fact]
	public void ThePauseMenuSavesTheSideShotAngleAndWeaponChoices()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_mi\":1,\"u_cs\":1"));
		play.StartLevel("Beach 1");
		play.Fly();
		play.Do("release", "wait 0.5");
		// The disabled button in each group is the current choice: clicking toughest and tap to
		// fire later disables those and re-enables auto fire.
		Assert.False(play.Button("closest").enabled);
		Assert.False(play.Button("auto fire").enabled);

		play.Do("slide 1 30");
		Assert.Contains("30", play.Labels);
		play.Do("touch 360 300", "wait 0.1");
		Assert.Equal(30, play.Saved("cp_ssa").GetDouble());

		play.Do("release", "wait 0.5", "click toughest", "click tap to fire");
		Assert.Equal(1, play.Saved("cp_mt").GetInt32());
		Assert.True(play.Saved("cp_cst").GetBoolean());
		Assert.False(play.Button("toughest").enabled);
		Assert.True(play.Button("auto fire").enabled);

		play.Do("click exit to hangar", "wait 0.1");
		Assert.Equal(0, Engine.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
		play.Do("click Play");
		Assert.True(play.Button("Beach 1").enabled);
	}

	[Fact]
	public void MissileAndBeamChoicesAreLockedWithoutTheirUpgrades()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_mi\":0,\"u_cs\":0,\"cp_mt\":1"));
		play.StartLevel("Beach 1");
		play.Fly();
		play.Do("release", "wait 0.5");
		// Without their upgrades, every missile and beam choice stays disabled even with cp_mt
		// saved as 1, while exit to hangar still works.
		foreach (string b in new[] { "closest", "toughest", "weakest", "auto fire", "tap to fire" })
			Assert.False(play.Button(b).enabled);
		Assert.True(play.Button("exit to hangar").enabled);
	}
}
