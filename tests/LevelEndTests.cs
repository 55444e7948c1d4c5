/*
 * Checks how levels end: the boss stage after the waves, the three-boss chain of City 3, a normal
 * win and a survival death. Tests shorten timers of SpawnController.sc and then read levelStage,
 * labels, saved values and the volume of each playing music.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
	static CommonBehavior Boss(string tag)
	{
		return Engine.FindAll<CommonBehavior>().FirstOrDefault(c => c.tag == tag);
	}

	static void Kill(Play play, CommonBehavior enemy)
	{
		enemy.health = 1;
		Object.Instantiate(Play.Ship.shotBolt, enemy.transform.position, Quaternion.identity);
		play.Do("wait 0.1");
	}

	static float Volume(string clip)
	{
		// Gives the loudest playing source of the clip, or -1 when none plays, so -1 shows that
		// the music has stopped.
		return Engine.FindAll<AudioSource>().Where(a => a.isPlaying && a.clip.name == clip).Select(a => a.volume).DefaultIfEmpty(-1).Max();
	}

	[Fact]
	public void AfterTheWavesTheBossFliesInWithItsMusicAndBarAndItsDeathWins()
	{
		Play play = new Play(Play.Save("\"p_ul\":3,\"u_sh\":6,\"u_fs\":6"));
		play.StartLevel("Beach 3");
		SpawnController.sc.levelTime = 1;
		play.Fly();
		play.Do("wait 1.5");
		// With levelTime at 1, stage 2 is reached within 1.5 s, and the boss and round music both
		// play at partial volume.
		Assert.Equal(2, GameValues.gv.levelStage);
		Assert.InRange(Volume("music_boss"), 0.05f, 0.9f);
		Assert.InRange(Volume("music_roundone"), 0.05f, 0.85f);

		play.Do("wait 3");
		Assert.Equal(3, GameValues.gv.levelStage);
		CommonBehavior boss = Boss("BossGunship");
		float z = boss.transform.position.z;
		play.Do("wait 1");
		Assert.True(boss.transform.position.z < z);
		Assert.Contains("boss", play.Labels);
		Assert.InRange(Play.Texture("bossBar").rect.width, 1, 287);
		Assert.Equal(-1, Volume("music_roundone"));

		Kill(play, boss);
		play.Do("wait 2");
		Assert.True(boss == null);
		Assert.Equal(-2, GameValues.gv.levelStage);
		Assert.DoesNotContain("boss", play.Labels);
	}

	[Fact]
	public void LevelTwelveChainsTheGunshipJetAndAk5()
	{
		Play play = new Play(Play.Save("\"p_ul\":12,\"u_sh\":6"));
		play.StartLevel("City 3");
		SpawnController.sc.levelTime = 0;
		SpawnController.sc.bossIntroTime = 0;
		play.Fly();
		play.Do("wait 0.1");
		foreach (string boss in new[] { "BossGunship", "BossJet", "BossAK5" })
		{
			Assert.Equal(3, GameValues.gv.levelStage);
			// Each boss is waited for over at most 300 steps, must fire bolts within 3 s, and is
			// killed before the next is expected; after the third, the level is won.
			for (int i = 0; i < 300 && Boss(boss) == null; i++) Engine.Step(Engine.FixedStep);
			play.Do("wait 3");
			Assert.True(Play.Count("EnemyShot_Bolt") > 0, boss);
			Kill(play, Boss(boss));
		}
		play.Do("wait 2");
		Assert.Equal(-2, GameValues.gv.levelStage);
	}

	[Fact]
	public void WinningCountsUpTheResultUnlocksTheNextLevelAndEndsTheEnemies()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"p_m\":100"));
		play.StartLevel("Beach 1");
		SpawnController.sc.levelTime = 30;
		play.Fly();
		GameObject triangle = Play.Spawn(SpawnController.sc.enemyTriangle, 4, 14);
		Kill(play, Play.Spawn(SpawnController.sc.enemyFrigate, -4, 14).GetComponent<CommonBehavior>());
		// Dropping levelTime to 0 after one kill ends the level: stage -2, the surviving triangle
		// dies and p_ul becomes 2.
		SpawnController.sc.levelTime = 0;
		play.Do("wait 0.1");

		Assert.Equal(-2, GameValues.gv.levelStage);
		Assert.Contains("level completed!", play.Labels);
		Assert.True(triangle.GetComponent<CommonBehavior>().dead);
		Assert.Equal(2, play.Saved("p_ul").GetInt32());
		play.Do("wait 1");
		Assert.True(Volume("music_win") > 0.5f);
		// The return button is not drawn yet; 3.5 s later, the labels show one kill and a level
		// money equal to the total minus the starting 100.
		Assert.Null(play.Button("return to hangar"));

		play.Do("wait 3.5");
		int total = SavedValues.sv.money;
		Assert.All(new[] { "killed enemies:", "1", "level money:", (total - 100) + "$", "total money:", total + "$" }, l => Assert.Contains(l, play.Labels));
		play.Do("click return to hangar", "click Play");
		Assert.True(play.Button("Beach 2").enabled);
	}

	[Theory]
	[InlineData(3, "new record!")]
	[InlineData(999, "you died")]
	public void SurvivalDeathShowsKillsAndTimesAndSavesARecord(int best, string title)
	{
		Play play = new Play(Play.Save("\"p_ul\":14,\"p_mst\":" + best));
		play.Do("click Play", "click Infinite Mode", "click Beach", "wait 4.5");
		play.Quiet();
		play.Do("wait 5");
		Play.Ship.health = 1;
		Object.Instantiate(SpawnController.sc.enemyTriangle.GetComponent<EnemyTriangleBehavior>().shotBolt, Play.Player.transform.position, Quaternion.identity);
		play.Do("wait 0.1");

		Assert.Contains(title, play.Labels);
		Assert.Contains("killed enemies:", play.Labels);
		Assert.Contains("your time:", play.Labels);
		Assert.Contains("best time:", play.Labels);
		// The run lasts about 6 to 8 seconds, so a best of 3 is replaced and titled new record,
		// while 999 is kept and the title is you died.
		Assert.InRange(play.Saved("p_mst").GetInt32(), System.Math.Max(best, 6), System.Math.Max(best, 8));
		Assert.True(play.Button("return to hangar").enabled);
	}
}
