/*
 * Drives SpawnController's private wave logic, through reflection on the sc singleton, to check
 * which enemy types come, how picks avoid repeats, how big waves are, and how the wait between
 * waves depends on the level and on survival time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WaveTests
{
	/// <summary>
	/// Invokes a non-public instance method of the current spawner by name. The caller casts the
	/// boxed result.
	/// </summary>
	static object Call(string method, params object[] args)
	{
		return typeof(SpawnController).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(SpawnController.sc, args);
	}

	static float WaveWait { get { return (float)typeof(SpawnController).GetField("waveWait", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SpawnController.sc); } }

	[Fact]
	public void AfterTheIntroWavesOfTheLevelsTypesComeUntilTheLevelTimeEnds()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"u_sh\":6,\"u_fs\":0"));
		play.StartLevel("Beach 1");
		Assert.Empty(GameValues.gv.activeEnemies);
		play.Fly();
		HashSet<string> types = new HashSet<string>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		for (int i = 0; i < 20 * 50; i++)
		{
			Engine.Step(Engine.FixedStep);
			// seen.Add returns true only the first time an enemy object appears, so each enemy
			// adds its tag once. Destroyed entries compare equal to null and are skipped.
			foreach (GameObject e in GameValues.gv.activeEnemies.Where(e => e != null && seen.Add(e))) types.Add(e.tag);
		}
		Assert.True(seen.Count >= 10);
		Assert.Subset(new HashSet<string> { "EnemyTriangle", "SuicideBot", "EnemyFrigate" }, types);
		Assert.Equal(4f, WaveWait);
	}

	[Fact]
	public void NoEnemyTypeComesThreeTimesRunning()
	{
		Play play = new Play(Play.Save("\"p_ul\":12"));
		play.StartLevel("City 3");
		List<int> picks = Enumerable.Range(0, 3000).Select(i => (int)Call("selectEnemyNoRepeat", true)).ToList();
		// No index may come three times running, and indices 5 and up may not come even twice
		// running. Over 3000 picks, every index from 0 to 7 must turn up.
		for (int i = 2; i < picks.Count; i++)
			Assert.False(picks[i] == picks[i - 1] && picks[i] == picks[i - 2]);
		for (int i = 1; i < picks.Count; i++)
			Assert.False(picks[i] >= 5 && picks[i] == picks[i - 1]);
		Assert.Equal(Enumerable.Range(0, 8), picks.Distinct().OrderBy(p => p));
	}

	[Fact]
	public void WaveSizesAndSpacingGrowWithTheLevel()
	{
		Play play = new Play(Play.Save("\"p_ul\":12"));
		play.StartLevel("Beach 1");
		int[] sizes = Enumerable.Range(0, 500).Select(i => (int)Call("selectQuantity", new int[] { 6, 1 })).ToArray();
		Assert.Equal(new[] { 1, 2, 3 }, sizes.Distinct().OrderBy(s => s));
		Assert.Equal(4f, WaveWait);

		play.Fly();
		play.Do("release", "wait 1", "click exit to hangar", "wait 0.1");
		play.StartLevel("City 3");
		sizes = Enumerable.Range(0, 500).Select(i => (int)Call("selectQuantity", new int[] { 1, 6 })).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, sizes.Distinct().OrderBy(s => s));
		Assert.Equal(1.5f, WaveWait, 3);
	}

	[Fact]
	public void SurvivalWavesComeFasterEveryTenSeconds()
	{
		Play play = new Play(Play.Save("\"p_ul\":14,\"u_sh\":6"));
		play.Do("click Play", "click Infinite Mode", "click Jungle", "wait 4.5");
		Assert.Equal(1f, WaveWait);
		play.Fly();
		play.Do("wait 9");
		// The wait goes 1, 0.9, 0.81: each ten seconds of survival multiplies it by 0.9.
		Assert.Equal(0.9f, WaveWait, 3);
		play.Do("wait 10");
		Assert.Equal(0.81f, WaveWait, 3);
	}
}
