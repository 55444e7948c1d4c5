/*
 * Checks enemy flight, shooting, damage, death and clean-up in a Beach 1 level prepared by Calm.
 * Calm sets introTime to 1000 and waits a second, so only the enemies and shots that each test
 * places act. Tests spawn them with Play.Spawn or Object.Instantiate, step the engine once or
 * wait, and then read health, position, colour, money and counters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>A level whose intro never ends: the ship waits at z = -7 and does not fire.</summary>
	static Play Calm()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_sh\":6,\"p_m\":0"));
		play.StartLevel("Beach 1");
		SpawnController.sc.introTime = 1000;
		play.Do("wait 1");
		return play;
	}

	/// <summary>
	/// Both enemy shot kinds are counted, so a prefab passes with whichever kind it fires.
	/// </summary>
	static int Shots() { return Play.Count("EnemyShot_Bolt") + Play.Count("EnemyShot_Rocket"); }

	[Fact]
	public void EachTypeFliesItsPatternAndFiresItsShots()
	{
		Play play = Calm();
		SpawnController sc = SpawnController.sc;
		foreach (GameObject prefab in new[] { sc.enemyTriangle, sc.enemyFrigate, sc.enemyGreen, sc.enemyHelidrone, sc.enemyClamp, sc.enemyRocketdrone, sc.enemyGunship })
		{
			// Shots left by the previous prefab are destroyed and one step runs before the next
			// spawn, so Shots counts only what the new enemy fires.
			foreach (Mover_Bolt_Enemy shot in Engine.FindAll<Mover_Bolt_Enemy>()) Object.Destroy(shot.gameObject);
			foreach (Mover_Rocket_Enemy shot in Engine.FindAll<Mover_Rocket_Enemy>()) Object.Destroy(shot.gameObject);
			Engine.Step(Engine.FixedStep);
			GameObject e = Play.Spawn(prefab, 1, 12);
			play.Do("wait 1.5");
			// Within 1.5 s, each enemy must have moved more than one unit from its spawn point (1,
			// 0, 12) and fired at least once.
			Assert.True(Vector3.Distance(e.transform.position, new Vector3(1, 0, 12)) > 1, prefab.name);
			Assert.True(Shots() > 0, prefab.name);
			Object.Destroy(e);
		}
		GameObject bot = Play.Spawn(sc.enemySuicideBot, 4, 12);
		play.Do("wait 0.5");
		Vector3 toShip = Play.Player.transform.position - bot.transform.position;
		// Half a second after spawning, the suicide bot's velocity points within 30 degrees of the
		// ship and the bot is less than 15 units away.
		Assert.True(Vector3.Angle(bot.rigidbody.velocity, toShip) < 30);
		Assert.True(toShip.magnitude < 15);
	}

	[Fact]
	public void BoltsAndMissilesCostHealthAndDarken()
	{
		Calm();
		GameObject green = Play.Spawn(SpawnController.sc.enemyGreen, 3, 10);
		CommonBehavior cb = green.GetComponent<CommonBehavior>();
		Object.Instantiate(Play.Ship.shotBolt, green.transform.position, Quaternion.identity);
		Engine.Step(Engine.FixedStep);
		// The player's bolt leaves the green enemy at 38 and its mesh's red channel at 0.975; the
		// rocket then takes 8 more, to 30, and is marked dead.
		Assert.Equal(38, cb.health);
		Assert.Equal(0.975f, green.transform.FindChild("space_cruiser_4").renderer.material.GetColor("_Color").r, 3);

		GameObject rocket = (GameObject)Object.Instantiate(Play.Ship.shotRocket, green.transform.position, Quaternion.identity);
		Engine.Step(Engine.FixedStep);
		Assert.Equal(30, cb.health);
		Assert.True(rocket.GetComponent<Mover_Rocket>().dead);
		Assert.Equal(0, Play.Count("Shot_Bolt"));
	}

	[Fact]
	public void DeathTumblesPaysCountsAndTheWreckVanishesOnTheGround()
	{
		Play play = Calm();
		GameObject triangle = Play.Spawn(SpawnController.sc.enemyTriangle, 3, 10);
		CommonBehavior cb = triangle.GetComponent<CommonBehavior>();
		cb.health = 2;
		Object.Instantiate(Play.Ship.shotBolt, triangle.transform.position + new Vector3(0.5f, 0, -0.5f), Quaternion.identity);
		Engine.Step(Engine.FixedStep);
		Assert.True(cb.dead);
		Assert.True(triangle.rigidbody.useGravity);
		Assert.NotEqual(Vector3.zero, triangle.rigidbody.angularVelocity);
		// The kill pays 20 on top of the save's 0 money, counts one kill, darkens the wreck to 0.4
		// red and adds exactly one DestroyByTime.
		Assert.Equal(20, SavedValues.sv.money);
		Assert.Equal(1, GameValues.gv.killedEnemies);
		Assert.DoesNotContain(triangle, GameValues.gv.activeEnemies);
		Assert.Equal(0.4f, triangle.renderer.material.GetColor("_Color").r);
		Assert.Single(Engine.FindAll<DestroyByTime>());

		play.Do("wait 1.5");
		Assert.True(triangle == null);
		// The wreck is gone within 1.5 s and money is still 20, so removing the wreck pays nothing
		// more.
		Assert.Equal(20, SavedValues.sv.money);
	}

	[Fact]
	public void ContactMakesEnemiesEvade()
	{
		Calm();
		CommonBehavior left = Play.Spawn(SpawnController.sc.enemyTriangle, 2, 10).GetComponent<CommonBehavior>();
		Play.Spawn(SpawnController.sc.enemyTriangle, 2.5f, 10);
		Engine.Step(Engine.FixedStep);
		// Triangles at x 2 and 2.5 touch; the left one gets a positive ecd and an evasionOverride
		// x of -0.8, away from its neighbour, and 15 steps later it is left of 1.8.
		Assert.True(left.ecd > 0);
		Assert.Equal(-0.8f, left.evasionOverride.x, 3);
		for (int i = 0; i < 15; i++) Engine.Step(Engine.FixedStep);
		Assert.True(left.transform.position.x < 1.8f);
	}

	[Fact]
	public void WhateverLeavesThePlayAreaIsRemoved()
	{
		Play play = Calm();
		GameObject triangle = Play.Spawn(SpawnController.sc.enemyTriangle, 5, -15);
		play.Do("wait 1");
		Assert.True(triangle == null);
		Assert.DoesNotContain(triangle, GameValues.gv.activeEnemies);
		Assert.NotNull(Play.Player);
	}

	[Fact]
	public void ExplosionsAndTheirLightsExpire()
	{
		Play play = Calm();
		GameObject boom = (GameObject)Object.Instantiate(Play.Ship.explosionDeath, Vector3.zero, Quaternion.identity);
		Assert.Equal(1, boom.transform.childCount);
		// The explosion's single child is gone after 0.2 s while the explosion remains; the
		// explosion itself is gone by 1.2 s.
		play.Do("wait 0.2");
		Assert.Equal(0, boom.transform.childCount);
		Assert.True(boom != null);
		play.Do("wait 1");
		Assert.True(boom == null);
	}
}
