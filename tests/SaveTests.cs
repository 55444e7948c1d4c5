/*
 * Checks save loading: what one start stores is read back by the next start over the same folder,
 * and a missing, malformed or partial file leaves defaults in place.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SettingsProgressAndChoicesAreLoadedAtTheNextStart()
	{
		Play play = new Play(Play.Save("\"p_ul\":3,\"p_m\":1234,\"p_mst\":77,\"u_fs\":2,\"u_ss\":3,\"u_cs\":1,\"u_mi\":4,\"u_sh\":5,\"cp_ssa\":30,\"cp_mt\":2,\"cp_cst\":true"));
		// These option changes are stored by the first session; Restart builds a new Play over the
		// same folder, so the second start must read them from the file.
		play.Do("click Options", "slide 1 0.5", "click on");
		play = play.Restart();

		SavedValues sv = SavedValues.sv;
		Assert.Equal(new object[] { 0.5f, true, 1234, 3, 77, 2, 3, 1, 4, 5, 30f, 2, true },
			new object[] { sv.resolutionFactor, sv.showFps, sv.money, sv.unlockedLevel, sv.maxSurvivalTime, sv.upgrade_frontShot,
				sv.upgrade_sideShot, sv.upgrade_chargeShot, sv.upgrade_missiles, sv.upgrade_shield, sv.cp_ssAngle, sv.cp_missileTarget, sv.cp_chargeShotTap });
		// 360 is the saved width of 720 times the resolution factor of 0.5 set by the slider.
		Assert.Equal(360, Screen.width);
	}

	[Fact]
	public void AMissingFileKeepsTheDefaultsAndTheFirstScreenSizeBecomesTheOriginal()
	{
		Play play = new Play();
		Assert.False(File.Exists(play.SaveFile));
		Assert.Equal(1, SavedValues.sv.unlockedLevel);
		Assert.Equal(1f, SavedValues.sv.resolutionFactor);
		Assert.Equal(5f, SavedValues.sv.upFromPointer);
		Assert.Equal(720, SavedValues.sv.originalWidth);
		Assert.Equal(1280, SavedValues.sv.originalHeight);
	}

	[Fact]
	public void AMalformedFileKeepsTheDefaults()
	{
		// The JSON stops after its first field, so the money it holds must not load, and no error
		// may be logged.
		Play play = new Play("{\"p_m\":500,");
		Assert.Equal(0, SavedValues.sv.money);
		Assert.Equal(1, SavedValues.sv.unlockedLevel);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASaveWithoutTheFrontShotKeyLoadsItAsOne()
	{
		new Play(Play.Save("\"p_ul\":1"));
		Assert.Equal(1, SavedValues.sv.upgrade_frontShot);
		Assert.Equal(0, SavedValues.sv.upgrade_sideShot);
	}

	[Fact]
	public void TheFpsCounterShowsTheRateTopRightInItsColour()
	{
		Play play = new Play(Play.Save("\"p_ul\":1,\"o_sf\":true"));
		play.Do("wait 0.5");
		Drawn fps = GUI.Drawn.Find(d => d.text == "50 fps");
		Assert.NotNull(fps);
		// The label's left edge is 216 in from the right of the 720-wide screen, so x is 504.
		Assert.Equal(720 - 216, fps.rect.x);
		Assert.Equal(Color.green, fps.color);

		play = new Play(Play.Save("\"p_ul\":1,\"o_sf\":false"));
		play.Do("wait 0.5");
		Assert.DoesNotContain(play.Labels, l => l.EndsWith(" fps"));
	}
}
