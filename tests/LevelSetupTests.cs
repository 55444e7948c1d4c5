/*
 * Starts a level from a prepared save and checks what level set-up derives from it: fire rates and
 * health from the upgrade fields, then the ground, lighting, screen size, player, money, music and
 * a new save.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSetupTests
{
	[Fact]
	public void SavedUpgradeLevelsGiveTheFireRatesAndShield()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"p_m\":0,\"u_fs\":3,\"u_ss\":2,\"u_mi\":3,\"u_cs\":1,\"u_sh\":3"));
		play.StartLevel("Beach 1");

		// The expected bolt rate is kept as its product, 3.5 × 1.25 × 1.25 × 1.25 / 2 ≈ 3.418, and
		// is compared to three decimal places.
		Assert.Equal(3.5f * 1.25f * 1.25f * 1.25f / 2, GameValues.gv.getFireRateBolt(), 3);
		Assert.Equal(2.1875f, GameValues.gv.getFireRateDiagonal(), 4);
		Assert.Equal(0.625f, GameValues.gv.getFireRateMissile(), 4);
		Assert.Equal(0.18f, GameValues.gv.getFireRateCharge(), 4);
		Assert.Equal(156, GameValues.gv.getPlayerHealth());
		Assert.Equal(156, Play.Ship.health);
	}

	[Fact]
	public void TheLevelGetsItsAreaResolutionPlayerMusicAndAnAutosave()
	{
		Play play = new Play(Play.Save("\"p_ul\":4,\"p_m\":70,\"o_rf\":0.5"));
		// The constructor has already read this file, so the p_ul value read back at the end can
		// only come from a save written while the level started.
		File.Delete(play.SaveFile);
		play.StartLevel("Desert 1");

		Assert.Equal("GroundDesert(Clone)", Engine.FindAll<TerrainController>().Single().name);
		Assert.Equal(90f / 256, RenderSettings.ambientLight.r, 4);
		Assert.Equal(360, Screen.width);
		Assert.NotNull(Play.Player);
		Assert.Equal(70, GameValues.gv.startMoney);
		Assert.Contains("sound music_coldheat volume 0.80", play.Do("objects"));
		Assert.Equal(4, play.Saved("p_ul").GetInt32());
	}
}
