/*
 * Builds bare game objects by hand instead of from prefabs, gives them enemy or shot components,
 * and checks that those components take hits, fall and vanish, or fly and steer as set. Body
 * supplies the rigidbody, trigger collider and named renderer children that the components look
 * up. Shot wraps Body for a single component, and Calm starts a level to hold the objects.
 */
using System;
using UnityEngine;
using Xunit;

public class UnplacedComponentTests
{
	static GameObject Body(string tag, float x, float z, params string[] parts)
	{
		GameObject go = new GameObject(tag) { tag = tag };
		go.transform.position = new Vector3(x, 0, z);
		go.AddComponent<Rigidbody>();
		Collider c = go.AddComponent<Collider>();
		c.isTrigger = true;
		c.size = new Vector3(1.2f, 1.2f, 1.2f);
		// Each part is a slash-separated path of child names. An existing child is reused, so
		// "Carrier/carrier" and "Carrier/container" share one Carrier node, and each newly made
		// node gets a Renderer with one new Material.
		foreach (string part in parts)
		{
			GameObject parent = go;
			foreach (string name in part.Split('/'))
			{
				Transform child = parent.transform.FindChild(name);
				if (child == null)
				{
					child = new GameObject(name).transform;
					child.parent = parent.transform;
					child.gameObject.AddComponent<Renderer>().sharedMaterials = new[] { new Material() };
				}
				parent = child.gameObject;
			}
		}
		return go;
	}

	static Play Calm()
	{
		Play play = new Play(Play.Save("\"p_ul\":1"));
		play.StartLevel("Beach 1");
		SpawnController.sc.introTime = 1000;
		return play;
	}

	[Theory]
	[InlineData("EnemyRusty")]
	[InlineData("EnemyTriangle")]
	[InlineData("SuicideBot")]
	public void EnemiesWithTheirOwnHealthTakeHitsTumbleAndVanishOnTheGround(string tag)
	{
		Play play = Calm();
		GameObject enemy;
		Func<bool> dead;
		Transform shade;
		if (tag == "EnemyRusty")
		{
			enemy = Body(tag, 3, 8, "ShmupShip_Hades");
			EnemyRustyBehavior rusty = enemy.AddComponent<EnemyRustyBehavior>();
			rusty.startHealth = 6;
			rusty.speed = 1;
			rusty.fireRate = 1;
			rusty.shotSpawn1 = rusty.shotSpawn2 = enemy.transform;
			rusty.shotRocket = SpawnController.sc.enemyRocketdrone.GetComponent<EnemyRocketDroneBehavior>().shotRocket;
			dead = () => rusty.dead;
			shade = enemy.transform.FindChild("ShmupShip_Hades");
		}
		else
		{
			enemy = Body(tag, 3, 8, "Carrier/carrier", "Carrier/container", "Carrier/colour_carrier");
			if (tag == "SuicideBot")
			{
				SuicideBotContact bot = enemy.AddComponent<SuicideBotContact>();
				bot.startHealth = 6;
				dead = () => bot.dead;
			}
			else
			{
				EnemyTriangleContact triangle = enemy.AddComponent<EnemyTriangleContact>();
				triangle.startHealth = 6;
				dead = () => triangle.dead;
			}
			shade = enemy.transform.FindChild("Carrier").FindChild("carrier");
		}
		play.Do("wait 0.1");

		UnityEngine.Object.Instantiate(Play.Ship.shotBolt, enemy.transform.position, Quaternion.identity);
		play.Do("wait 0.04");
		// After one bolt against a startHealth of 6, the red channel of the shade child's material
		// is expected at 1 − (1/6) × 0.5 ≈ 0.917, and the hit must destroy the bolt.
		Assert.Equal(1f - 1f / 6 * 0.5f, shade.renderer.material.GetColor("_Color").r, 3);
		Assert.Equal(0, Play.Count("Shot_Bolt"));

		GameObject rocket = (GameObject)UnityEngine.Object.Instantiate(Play.Ship.shotRocket, enemy.transform.position, Quaternion.identity);
		play.Do("wait 0.04");
		Assert.True(rocket.GetComponent<Mover_Rocket>().dead);
		Assert.True(dead());
		// Gravity switching on after death is the tumble. After 1.5 s the object has been
		// destroyed, and Unity's overloaded == reports a destroyed object as equal to null.
		Assert.True(enemy.rigidbody.useGravity);
		play.Do("wait 1.5");
		Assert.True(enemy == null);
	}

	static T Shot<T>(string tag) where T : Component, new()
	{
		GameObject go = Body(tag, 0, 0);
		return go.AddComponent<T>();
	}

	[Fact]
	public void ShotsFlyTheirWayAndTheRocketMoverHomesOnTheNearestSuicideBot()
	{
		Play play = Calm();
		Mover bolt = Shot<Mover>("Shot_Bolt");
		bolt.boltSpeed = 20;
		Mover_BoltDiagonal diagonal = Shot<Mover_BoltDiagonal>("Shot_Bolt");
		diagonal.boltDiagonalSpeed = 10;
		Mover_Bolt_DR right = Shot<Mover_Bolt_DR>("Shot_Bolt");
		right.boltDiagonalSpeed = 10;
		Mover_Bolt_Charge charge = Shot<Mover_Bolt_Charge>("Shot_Charge");
		charge.boltSpeed = 15;
		// The rocket starts at the origin. The bot at (−6, 10) is about 11.7 away and the one at
		// (8, 12) about 14.4 away, so an x speed below −4 at a full speed of 10 shows the rocket
		// turned toward the nearer bot.
		Play.Spawn(SpawnController.sc.enemySuicideBot, -6, 10);
		Play.Spawn(SpawnController.sc.enemySuicideBot, 8, 12);
		Mover rocket = Shot<Mover>("Shot_Rocket");
		rocket.rocketSpeed = 10;
		rocket.rocketMaxRotation = 90;
		play.Do("wait 0.06");

		Assert.Equal(new Vector3(0, 0, 20), bolt.rigidbody.velocity);
		Assert.True(diagonal.rigidbody.velocity == new Vector3(1, 0, 1).normalized * 10);
		Assert.True(right.rigidbody.velocity == new Vector3(1, 0, 1).normalized * 10);
		Assert.Equal(45f, right.transform.eulerAngles.y, 2);
		Assert.Equal(new Vector3(0, 0, 15), charge.rigidbody.velocity);
		Assert.True(rocket.rigidbody.velocity.x < -4);
		Assert.Equal(10f, rocket.rigidbody.velocity.magnitude, 2);
	}
}
