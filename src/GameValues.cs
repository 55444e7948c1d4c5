/*
 * Central Unity singleton of game tuning values: fixed enemy and boss parameters, a list of live
 * enemies that player rockets search, and player weapon values derived from upgrade levels. Awake
 * registers the first instance in the static gv and destroys later copies. calculateUpgrades reads
 * the levels stored in SavedValues.sv and caches fire rates and health in the c_ fields, which the
 * getters only return, so it must run before those getters give upgraded values and again after
 * any level changes. Money is read and written directly on SavedValues.sv, guarded against it
 * being null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameValues : MonoBehaviour
{
	/// <summary>
	/// Shared instance set in Awake; other scripts can reach these values through GameValues.gv.
	/// </summary>
	public static GameValues gv;

	//################ v_ = variable
	//################ c_ = calculated
	//################ b_ = base (basisvalues that can get upgraded)
	//################ m_ = multiplier

	//################ PARAMETER

	public int m_SuicideBot = 20;
	public int m_EnemyTriangle = 20;
	public int m_EnemyFrigate = 40; 
	public int m_EnemyGreen = 80;
	public int m_EnemyHelidrone = 100; 
	public int m_EnemyClamp = 120;
	public int m_EnemyRocketdrone = 140; 
	public int m_EnemyGunship = 250;
	public int m_BossGunship = 1000; 
	public int m_BossJet = 2000;
	public int m_BossAK5 = 4000;
	
	public int levelStage;
	public int startMoney;
	public int killedEnemies;
	public int selectedLevel;

	public float healthRechargeFloor = 3;
	public float healthRechargeRate = 0.05f;

	public float tiltLR = 25;
	public float tiltLRmax = 90;
	public float tiltFB;
	public float tiltFBmax;

	//################ SUICIDEBOT
	
	public int e_suicideBot_health = 5;
	public float e_suicideBot_speed = 10.0f;
	public float e_suicideBot_maxRotation = 0.5F;
	public int e_suicideBot_collisionDamage = 20;

	//################ ENEMYTRIANGLE

	public int e_enemyTriangle_health = 10;
	public float e_enemyTriangle_speed = 5F;
	public float e_enemyTriangle_fireRate = 0.50f;
	public int e_enemyTriangle_collisionDamage = 10;

	//################ ENEMYGREEN

	public int e_EnemyGreen_health = 40;
	public float e_EnemyGreen_speed = 3F;
	public float e_EnemyGreen_fireRate = 2f;
	public float e_EnemyGreen_fireRateBetween = 10f;
	public int e_EnemyGreen_collisionDamage = 40;

	//################ ENEMYHELIDRONE

	public int e_EnemyHelidrone_health = 35;
	public float e_EnemyHelidrone_speed = 3F;
	public float e_EnemyHelidrone_shiftSpeed = 5.0f;
	public float e_EnemyHelidrone_fireRate = 2f;
	public float e_EnemyHelidrone_fireRateBetween = 2f;
	public int e_EnemyHelidrone_fireShotNumber;
	public float e_EnemyHelidrone_shotRange;
	public int e_EnemyHelidrone_collisionDamage = 30;

	//################ ENEMYCLAMP

	public int e_EnemyClamp_health = 25;
	public float e_EnemyClamp_speed = 3F;
	public float e_EnemyClamp_shiftSpeed = 6.0f;
	public float e_EnemyClamp_fireRate = 0.7f;
	public float e_EnemyClamp_fireRateBetween = 8f;
	public int e_EnemyClamp_collisionDamage = 30;

	//################ ENEMYROCKETDRONE

	public int e_EnemyRocketDrone_health = 25;
	public float e_EnemyRocketDrone_speed = 3F;
	public float e_EnemyRocketDrone_shiftSpeed = 6.0f;
	public float e_EnemyRocketDrone_fireRate = 0.5F;
	public int e_EnemyRocketDrone_collisionDamage = 30;

	//################ ENEMYFRIGATE

	public int e_EnemyFrigate_health = 30;
	public float e_EnemyFrigate_speed = 4F;
	public float e_EnemyFrigate_fireRate = 0.5F;
	public int e_EnemyFrigate_collisionDamage = 30;

	//################ ENEMYGUNSHIP

	public int e_EnemyGunship_health = 35;
	public float e_EnemyGunship_speed = 2.5F;
	public float e_EnemyGunship_shiftSpeed = 6.0f;
	public float e_EnemyGunship_fireRate = 2f;
	public float e_EnemyGunship_fireRateBetween = 10f;
	public int e_EnemyGunship_collisionDamage = 30;

	//################ BOSS_GUNSHIP
	
	public int boss_gunship_health;
	public float boss_gunship_FireRate;
	public float boss_gunship_FireRateBetween;
	public float boss_gunship_speed;
	public float boss_gunship_fireRateTurret;

	//################ BOSSJET
	
	public int boss_jet_health;
	public float boss_jet_FireRate;
	public float boss_jet_FireRateBetween;
	public float boss_jet_speed;
	public float boss_jet_fireRateMissiles;

	//################ BOSSAK5

	public int boss_ak5_health;
	public float boss_ak5_FireRate;
	public float boss_ak5_FireRateBetween;
	public float boss_ak5_speed;
	public float boss_ak5_fireRateSecondary;
	public float boss_ak5_fireRateMissiles;
	public float boss_ak5_maxRotation;

	//################ ENEMIES FROM BINDER

	public List<GameObject> activeEnemies = new List<GameObject>();

	//################ SHIELDDRONE

	public int sd_boltNormal = 5;
	public int sd_Rocket = 15;

	//################ EVASION FACTOR

	public float evasionFactor_SuicideBot = 0.2f;
	public float evasionFactor_EnemyTriangle = 0.8f;
	public float evasionFactor_EnemyGreen = 0.5f;
	public float evasionFactor_EnemyHelidrone = 0.1f;
	public float evasionFactor_EnemyClamp = 0.2f;
	public float evasionFactor_EnemyRocketdrone = 0.3f;
	public float evasionFactor_EnemyFrigate = 0.3f;
	public float evasionFactor_EnemyGunship = 0.5f;
	
	//################ METHODS

	//awake
	void Awake ()
	{
		// The first GameValues to wake claims gv; any later one destroys its own GameObject so
		// only one set of values stays active.
		if (gv == null) 
		{
			gv = this;
		} 
		else if (gv != this)
		{
			Destroy(gameObject);
		}
		// This line also runs for a duplicate, because Destroy is deferred and does not end Awake.
		AudioListener.volume = 1;
	}

	
	//################ UPGRADEABLE VALUES

	private bool gameOver = false;

	//basevalues
	private int[] v_boltNumber = new int[]{1, 1, 1, 2, 2, 3, 3};
	/// <summary>
	/// Both count tables are indexed directly by an upgrade level, so with seven entries the valid
	/// levels are 0 to 6; the entry is what getBoltNumber or getDiagonalNumber returns, and the
	/// fire rate at that level is divided by it.
	/// </summary>
	private int[] v_diagonalNumber = new int[]{1, 1, 1, 1, 2, 2, 2};
	private float b_boltFireRate = 3.5f;
	private float b_diagonalFireRate = 1.75f;
	private float b_missileFireRate = 0.4f;
	private float b_chargeFireRate = 0.18f;
	private int b_health = 100;
	//multipliers
	private float m_boltFireRate = 1.25f;
	/// <summary>
	/// Each applied upgrade step multiplies the matching base by 1.25; how many steps a level
	/// applies differs per weapon, see calculateUpgrades.
	/// </summary>
	private float m_diagonalFireRate = 1.25f;
	private float m_missileFireRate = 1.25f;
	private float m_chargeFireRate = 1.25f;
	private float m_health = 1.25f;
	//calculated
	private float c_boltFireRate;
	/// <summary>
	/// These stay 0 until calculateUpgrades has run at least once.
	/// </summary>
	private float c_diagonalFireRate;
	private float c_missileFireRate;
	private float c_chargeFireRate;
	private int c_health;

	//################ METHODS UPGRADEABLE VALUES

	public float getUpFromPointer()
	{
		// Passes SavedValues.sv.upFromPointer through unchanged, with no null check, unlike the
		// money methods.
		return SavedValues.sv.upFromPointer;
	}

	/// <summary>
	/// Recomputes every c_ value from the current SavedValues.sv levels; each weapon starts from
	/// its b_ base and multiplies by its m_ factor once per loop pass.
	/// </summary>
	public void calculateUpgrades()
	{
		//boltFireRate
		int upgradeFromSavedValues = 0;
		float calc = 0;
		upgradeFromSavedValues = SavedValues.sv.upgrade_frontShot;
		calc = b_boltFireRate;
		// This loop starts at 0, so level n applies the multiplier n times.
		for (int i = 0; i < upgradeFromSavedValues; i++) 
		{
			calc = calc * m_boltFireRate;
		}
		// Dividing by the bolt count lowers the rate as more bolts are fired: level 3 gives 3.5 ×
		// 1.25³ ≈ 6.84, divided by 2 bolts ≈ 3.42.
		c_boltFireRate = calc / v_boltNumber[upgradeFromSavedValues];

		//diagonalFireRate
		upgradeFromSavedValues = SavedValues.sv.upgrade_sideShot;
		calc = b_diagonalFireRate;
		// Starting at 1, level n applies the multiplier n − 1 times, so levels 0 and 1 both keep
		// the 1.75 base.
		for (int i = 1; i < upgradeFromSavedValues; i++) 
		{
			calc = calc * m_diagonalFireRate;
		}
		// Example: level 4 gives 1.75 × 1.25³ ≈ 3.42, divided by v_diagonalNumber[4] = 2 ≈ 1.71.
		c_diagonalFireRate = calc / v_diagonalNumber[upgradeFromSavedValues];
	

		//missileFireRate
		upgradeFromSavedValues = SavedValues.sv.upgrade_missiles;
		// Level 0 means no missiles, so the rate is 0; level n gives 0.4 × 1.25^(n−1), e.g. level
		// 3 gives 0.625.
		if (upgradeFromSavedValues == 0)
		{
			c_missileFireRate = 0;
		} 
		else
		{
			calc = b_missileFireRate;
			for (int i = 1; i < upgradeFromSavedValues; i++)
			{
				calc = calc * m_missileFireRate;
			}
			c_missileFireRate = calc;
		}

		//chargeFireRate
		upgradeFromSavedValues = SavedValues.sv.upgrade_chargeShot;
		// Same scheme as missiles: level 0 gives 0, level n gives 0.18 × 1.25^(n−1).
		if (upgradeFromSavedValues == 0)
		{
			c_chargeFireRate = 0;
		} else
		{
			calc = b_chargeFireRate;
			for (int i = 1; i < upgradeFromSavedValues; i++)
			{
				calc = calc * m_chargeFireRate;
			}
			c_chargeFireRate = calc;
		}

		//health
		upgradeFromSavedValues = SavedValues.sv.upgrade_shield;
		// Unlike the weapons, level 0 keeps the full base health of 100, the same as level 1.
		if (upgradeFromSavedValues == 0)
		{
			c_health = b_health;
		} else
		{
			calc = b_health;
			for (int i = 1; i < upgradeFromSavedValues; i++)
			{
				calc = calc * m_health;
			}
			// Rounded to the nearest int: level 3 gives 156.25 → 156, level 4 gives 195.3125 →
			// 195.
			c_health = Mathf.RoundToInt(calc);
		}
	}

	public float getFireRateBolt()
	{
		return c_boltFireRate;
	}

	public int getBoltNumber()
	{
		// Reads the live level rather than a cached value, so it can change before
		// calculateUpgrades runs again.
		return v_boltNumber[SavedValues.sv.upgrade_frontShot];
	}

	public float getFireRateDiagonal()
	{
		return c_diagonalFireRate;
	}

	public int getDiagonalNumber()
	{
		return v_diagonalNumber[SavedValues.sv.upgrade_sideShot];
	}

	public float getFireRateMissile()
	{
		return c_missileFireRate;
	}

	public float getFireRateCharge()
	{
		return c_chargeFireRate;
	}

	public int getPlayerHealth()
	{
		return c_health;
	}

	public int getBoltDamage()
	{
		// Fixed values: bolts deal 2, rockets 8 and charge hits 50, none affected by upgrades.
		return 2;
	}

	public int getRocketDamage ()
	{
		return 8;
	}

	public int getChargeDamage()
	{
		return 50;
	}

	//################ METHODS PLAYER PARAMETER

	public float getSpeed()
	{
		return 40;
	}

	public void addMoney(int add)
	{
		// Without SavedValues.sv the amount is dropped.
		if (SavedValues.sv != null)
			SavedValues.sv.money += add;
	}

	public int getMoney()
	{
		// Returns 0 when SavedValues.sv is missing.
		int calc = 0;
		if (SavedValues.sv != null)
			calc = SavedValues.sv.money;
		return calc;
	}
}
