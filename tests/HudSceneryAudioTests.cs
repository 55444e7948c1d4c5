/*
 * Checks the in-level HUD, the scrolling ground and the music and sound effects of levels, all
 * through Play. HUD bars are found by texture name with Play.Texture and measured by the width of
 * their drawn rectangles. Sounds are checked through the objects listing and AudioSource.History.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudSceneryAudioTests
{
	[Fact]
	public void TheHudShowsMoneyShieldAndChargeAndIsLaidOutAgainForANewResolution()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"p_m\":250,\"u_cs\":1,\"u_sh\":0"));
		play.StartLevel("Beach 1");
		play.Quiet();
		Assert.Contains("250$", play.Labels);
		Assert.Contains("shield", play.Labels);
		Assert.Contains("charge", play.Labels);
		Assert.Equal(288, Play.Texture("healthBar").rect.width);

		Play.Ship.health = 50;
		play.Do("wait 0.04");
		// Health 50 halves the 288-wide bar to 144; at a 360-wide screen, the top bar spans all
		// 360 and the half-health bar is 72.
		Assert.Equal(144, Play.Texture("healthBar").rect.width);
		Assert.Equal(144, Play.Texture("healthBarBg").rect.width);

		Screen.SetResolution(360, 640, true);
		play.Do("wait 0.04");
		Assert.Equal(360, Play.Texture("topBar").rect.width);
		Assert.Equal(72, Play.Texture("healthBar").rect.width);
	}

	[Fact]
	public void TheSurvivalHudShowsTheClock()
	{
		Play play = new Play(Play.Save("\"p_ul\":14"));
		play.Do("click Play", "click Infinite Mode", "click City", "wait 4.5");
		play.Quiet();
		play.Do("wait 5");
		// After 5 s of play, the clock reads 6 or 7 seconds, and no money label is drawn.
		Assert.Contains(play.Labels, l => l == "00:06" || l == "00:07");
		Assert.DoesNotContain(play.Labels, l => l.EndsWith("$"));
	}

	[Fact]
	public void GroundTilesScrollAndMoveAheadAndWaterKeepsItsPhase()
	{
		Play play = new Play(Play.Save("\"p_ul\":1"));
		play.StartLevel("Beach 1");
		play.Quiet();
		TerrainController ground = Engine.FindAll<TerrainController>().Single();
		Transform tile = ground.transform.GetChild(0);
		WaterAnimator water = ground.transform.GetChild(3).GetComponent<WaterAnimator>();
		WaterAnimator behind = ground.transform.GetChild(7).GetComponent<WaterAnimator>();
		float z = tile.position.z, waterZ = water.transform.position.z;
		play.Do("wait 1");
		// A ground tile moves 4 units back in one second.
		Assert.Equal(z - 4, tile.position.z, 1);
		Assert.Contains(water.GetComponent<MeshFilter>().mesh.vertices, v => v.y != 0);

		FieldInfo pos = typeof(WaterAnimator).GetField("pos", BindingFlags.NonPublic | BindingFlags.Instance);
		// Steps until the water tile is moved ahead of its start; on that step its private pos
		// must equal the getPos of the tile held as behind, to four places, so the waves keep
		// their phase.
		for (int i = 0; i < 2000 && water.transform.position.z < waterZ; i++)
		{
			Engine.Step(Engine.FixedStep);
			if (water.transform.position.z > waterZ) Assert.Equal(behind.getPos(), (float)pos.GetValue(water), 4);
		}
		Assert.True(water.transform.position.z > waterZ);
		for (int i = 0; i < 2000 && tile.position.z < z; i++) Engine.Step(Engine.FixedStep);
		Assert.True(tile.position.z > z);
	}

	[Fact]
	public void EachAreaPlaysItsMusicAndEventsPlayTheirSounds()
	{
		Play play = new Play(Play.Save("\"p_ul\":12"));
		// Each area's level plays its own music; exit to hangar from the pause menu returns to the
		// hangar before the next level starts.
		foreach (var (level, music) in new[] { ("Beach 2", "music_roundone"), ("Desert 3", "music_coldheat"), ("Jungle 1", "music_boilingpoint"), ("City 2", "music_holydeep") })
		{
			play.StartLevel(level);
			Assert.Contains("sound " + music, play.Do("objects"));
			play.Fly();
			play.Do("release", "wait 0.5", "click exit to hangar", "wait 0.1");
		}

		play.StartLevel("Beach 1");
		play.Quiet();
		AudioSource.History.Clear();
		CommonBehavior green = Play.Spawn(SpawnController.sc.enemyGreen, 0, 10).GetComponent<CommonBehavior>();
		play.Do("wait 1");
		// After a second of shooting, the green enemy is set to 1 health so the next hit kills it,
		// and the shoot, hit and explosion sounds must all appear.
		green.health = 1;
		play.Do("wait 0.5");
		Assert.Contains("enemy_shoot", AudioSource.History);
		Assert.Contains(AudioSource.History, c => c == "enemy_hit0" || c == "enemy_hit1");
		Assert.Contains("enemy_explosion0", AudioSource.History);
	}
}
