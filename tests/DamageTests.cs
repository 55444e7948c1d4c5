/*
 * Checks how the player's ship loses and regains shield health in Beach 1. Level builds a Play
 * from a save string, starts the level and waits half a second, and then each test drops enemy
 * shots or enemies on the ship with At and advances time. Health is read after each short wait, so
 * every expected value is the running total of the hits before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests
{
	static GameObject EnemyBolt { get { return SpawnController.sc.enemyTriangle.GetComponent<EnemyTriangleBehavior>().shotBolt; } }

	static Play Level(string save)
	{
		Play play = new Play(Play.Save(save));
		play.StartLevel("Beach 1");
		play.Quiet();
		play.Do("wait 0.5");
		return play;
	}

	/// <summary>
	/// The copy is placed on the ship's own position, so the two overlap on the next physics step.
	/// </summary>
	static void At(GameObject prefab) { Object.Instantiate(prefab, Play.Player.transform.position, Quaternion.identity); }

	[Fact]
	public void EnemyShotsAndCrashesCostShieldThatRechargesAfterThreeSeconds()
	{
		Play play = Level("\"p_ul\":1,\"u_sh\":0");
		PlayerController ship = Play.Ship;
		At(EnemyBolt);
		play.Do("wait 0.04");
		// The bolt costs 5; below, the rocket costs 15 (95 to 80) and the crash costs 20 (80 to
		// 60).
		Assert.Equal(95, ship.health);
		Assert.Contains("player_hit0", AudioSource.History);
		At(SpawnController.sc.enemyRocketdrone.GetComponent<EnemyRocketDroneBehavior>().shotRocket);
		play.Do("wait 0.04");
		Assert.Equal(80, ship.health);
		At(SpawnController.sc.enemySuicideBot);
		play.Do("wait 0.04");
		Assert.Equal(60, ship.health);
		Assert.Equal(0, Play.Count("SuicideBot"));
		Assert.Contains("enemy_explosion0", AudioSource.History);

		// About 2.84 s after the last hit, health is still 60; 0.5 s later, past three seconds, it
		// has gained 1 to 5, and ten more seconds fill it to 100.
		play.Do("wait 2.8");
		Assert.Equal(60, ship.health);
		play.Do("wait 0.5");
		Assert.InRange(ship.health, 61, 65);
		play.Do("wait 10");
		Assert.Equal(100, ship.health);
	}

	[Fact]
	public void BossesHurtOnContactAndWhileTouching()
	{
		Play play = Level("\"p_ul\":1,\"u_sh\":6");
		At(SpawnController.sc.bossGunship);
		Engine.Step(Engine.FixedStep);
		Assert.Equal(305 - 10, Play.Ship.health);
		for (int i = 0; i < 5; i++) Engine.Step(Engine.FixedStep);
		Assert.True(Play.Ship.health <= 305 - 10 - 15);
		Assert.Equal(1, Play.Count("BossGunship"));

		// At levelStage -2, contact costs nothing; back at 1, contact kills a ship at 3 health and
		// sets levelStage to -1.
		GameValues.gv.levelStage = -2;
		int health = Play.Ship.health;
		Engine.Step(Engine.FixedStep);
		Assert.Equal(health, Play.Ship.health);
		GameValues.gv.levelStage = 1;
		Play.Ship.health = 3;
		Engine.Step(Engine.FixedStep);
		Assert.Null(Play.Player);
		Assert.Equal(-1, GameValues.gv.levelStage);
	}

	[Fact]
	public void DamageTorchesShowAndTheShipExplodesAtZero()
	{
		Play play = Level("\"p_ul\":1,\"u_sh\":0");
		Play.Ship.health = 59;
		play.Do("wait 0.04");
		Assert.Equal(new[] { true, true, false, false },
			new[] { "TorchCenter", "TorchRightFlap", "TorchLeftWing", "TorchRightWing" }.Select(t => Play.Player.transform.FindChild(t).gameObject.activeSelf));

		Play.Ship.health = 3;
		At(EnemyBolt);
		play.Do("wait 0.1");
		Assert.Null(Play.Player);
		Assert.Equal(-1, GameValues.gv.levelStage);
		Assert.Contains("you died", play.Labels);
		play.Do("click return to hangar", "wait 0.1");
		Assert.Equal(0, Engine.LoadedLevel);
	}
}
