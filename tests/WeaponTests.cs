/*
 * Starts Beach 1 with chosen weapon upgrades and options, and stops the waves with Quiet. The
 * tests then count shot components or read health, velocity, sound history and drawn GUI to check
 * bolts, side shots, missile targeting and both charge-beam modes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static int Count<T>() where T : Component { return Engine.FindAll<T>().Count; }

	/// <summary>
	/// Runs at most 1000 fixed steps, stopping as soon as done holds, and fails the test if done
	/// never holds.
	/// </summary>
	static void StepUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++) Engine.Step(Engine.FixedStep);
		Assert.True(done());
	}

	[Fact]
	public void FrontBoltsAndSideShotsFireByTheirUpgradesAndAngle()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_fs\":5,\"u_ss\":4,\"cp_ssa\":30"));
		play.StartLevel("Beach 1");
		play.Quiet();
		StepUntil(() => Count<Mover_Bolt>() > 0);
		float first = Time.time;
		// With u_fs at 5 the first volley holds 6 front bolts, and u_ss at 4 gives 4 side shots,
		// each 30° off forward as cp_ssa sets.
		Assert.Equal(6, Count<Mover_Bolt>());
		Assert.Equal(4, Count<Mover_Bolt_DL>());
		Engine.Step(Engine.FixedStep);
		foreach (Mover_Bolt_DL side in Engine.FindAll<Mover_Bolt_DL>())
			Assert.Equal(30f, Vector3.Angle(side.rigidbody.velocity, Vector3.forward), 1);
		Assert.True(Engine.FindAll<Mover_Bolt>().All(b => b.rigidbody.velocity == new Vector3(0, 0, 20)));

		StepUntil(() => Count<Mover_Bolt>() > 6);
		Assert.Equal(12, Count<Mover_Bolt>());
		// The second volley doubles the count to 12. The time since the first volley is one period
		// of the bolt fire rate, checked to one decimal place.
		Assert.Equal(1f / GameValues.gv.getFireRateBolt(), Time.time - first, 1);
	}

	[Fact]
	public void MissilesHomeOnTheClosestEnemy()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_mi\":1,\"cp_mt\":0"));
		play.StartLevel("Beach 1");
		Play.Spawn(SpawnController.sc.enemyTriangle, 4, 14);
		play.Quiet();
		StepUntil(() => Count<Mover_Rocket>() == 2);
		play.Do("wait 0.6");
		Assert.All(Engine.FindAll<Mover_Rocket>(), r => Assert.True(r.rigidbody.velocity.x > 1));
	}

	[Theory]
	[InlineData(1, -1)]
	[InlineData(2, 1)]
	public void MissilesGoForTheToughestOrWeakestEnemy(int mode, int side)
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_mi\":1,\"cp_mt\":" + mode));
		play.StartLevel("Beach 1");
		// With cp_mt at 1 the rockets must head left toward the green enemy at x = −4. With cp_mt
		// at 2 they must head right toward the triangle at x = 4.
		Play.Spawn(SpawnController.sc.enemyGreen, -4, 16);
		Play.Spawn(SpawnController.sc.enemyTriangle, 4, 12);
		play.Quiet();
		StepUntil(() => Count<Mover_Rocket>() == 2);
		play.Do("wait 0.6");
		Assert.All(Engine.FindAll<Mover_Rocket>(), r => Assert.Equal(side, System.Math.Sign(r.rigidbody.velocity.x)));
	}

	[Fact]
	public void ATappedBeamHurtsTheFirstEnemyInItsWay()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_cs\":1,\"cp_cst\":true"));
		play.StartLevel("Beach 1");
		// The farther enemy is made first, so the ray cast finds it first.
		CommonBehavior far = Play.Spawn(SpawnController.sc.enemyGreen, 0, 14).GetComponent<CommonBehavior>();
		CommonBehavior near = Play.Spawn(SpawnController.sc.enemyGreen, 0, 8).GetComponent<CommonBehavior>();
		near.health = far.health = 1000;
		play.Quiet();
		LineRenderer beam = Play.Player.GetComponent<LineRenderer>();
		Assert.True(beam.enabled);
		Assert.True(near.health <= 800);
		Assert.Equal(1000, far.health);
		Assert.InRange(beam.positions.Length, 17, 19);
		Assert.Contains("charge", AudioSource.History);
		Assert.Contains("charge", play.Labels);

		// Health is read after the first beam hit. Holding for one more second must cost less than
		// 100 of it, and releasing and tapping again must cost less than 150 in all.
		int health = near.health;
		play.Do("wait 1");
		Assert.True(near.health > health - 100);
		play.Do("release", "wait 0.02", "touch 360 300", "wait 0.02");
		Assert.True(near.health > health - 150);
	}

	[Fact]
	public void TheAutoFireBeamPeaksOncePerChargePeriod()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_cs\":1"));
		play.StartLevel("Beach 1");
		play.Quiet();
		play.Do("wait 12");
		Assert.Equal(2, AudioSource.History.Count(c => c == "charge"));
		Assert.True(Play.Texture("chargeBar").rect.width > 0);
	}
}
