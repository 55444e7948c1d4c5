using UnityEngine;
using Xunit;

public class LevelSetupTests
{
	[Fact]
	public void SavedUpgradeLevelsGiveTheFireRatesAndShield()
	{
		Play play = new Play(Play.Save("\"p_m\":0,\"u_fs\":3,\"u_ss\":2,\"u_mi\":3,\"u_cs\":1,\"u_sh\":3"));
		play.StartLevel("Beach 1");

		Assert.Equal(3.5f * 1.25f * 1.25f * 1.25f / 2, GameValues.gv.getFireRateBolt(), 3);
		Assert.Equal(2.1875f, GameValues.gv.getFireRateDiagonal(), 4);
		Assert.Equal(0.625f, GameValues.gv.getFireRateMissile(), 4);
		Assert.Equal(0.18f, GameValues.gv.getFireRateCharge(), 4);
		Assert.Equal(156, GameValues.gv.getPlayerHealth());
		Assert.Equal(156, GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().health);
	}
}
