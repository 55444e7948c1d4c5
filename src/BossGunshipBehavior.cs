/*
 * Drives a gunship boss with a hull and a separate turret. Awake reads its tuning from GameValues.
 * Each physics step it first flies in along its facing until it passes a z line, then strafes and
 * rolls while firing bolt bursts from the hull. The turret tracks the player every living step and
 * fires its own bolt pairs once the ship has moved in. After CommonBehavior reports death, the
 * ship drifts to the center, and after a fixed delay one call plays the death sound, hands off to
 * the boss-death handling, spawns the explosion and removes the object. Movement methods write
 * newVelocity and newRotation, and applyToRigidbody applies both at the end of the step.
 */
using UnityEngine;

public class BossGunshipBehavior : MonoBehaviour
{
	public GameObject shotBolt;
	public GameObject[] explosionPoints;

	// base variables
	private float maxShift;
	private GameValues gv;
	private CommonBehavior cb;
	private float rotMax = 20f;
	private float rot;
	private float vFactor = 1f;
	private float vStep = .05f;

	// shooting
	private float fireRate;
	private float fireRateBetween;
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	public Transform shotSpawn1f;
	public Transform shotSpawn2f;
	public Transform shotSpawn1t;
	public Transform shotSpawn2t;
	private float nextFire;
	private int shotPos = 1;
	private float nextFireTurret;
	public float turretMaxRotation;

	// enemy behavior
	private Quaternion newRotation;
	private Vector3 newVelocity;
	private float boundaryX = 10f;
	private float xBuffer = 2;
	private float vFactorLR;
	private float nextRandomLRchange;
	private float moveInPos = 6f;
	private float deathSequenceTime = 2f;
	/// <summary>
	/// The value −1 means the death countdown has not started yet.
	/// </summary>
	private float finalExplosionTime = -1;
	private float fireRateTurret;

	// death sequence
	private bool movedIn;
	private int lastr = -1;
	private GameObject target;
	public GameObject turret;
	private float nextDeathExplosionTime;

	// explosions
	public GameObject explosionBoss;

	void Awake ()
	{
		// Registers the ship in the shared active-enemy list and loads health, speed and fire
		// rates before the first physics step.
		gv = GameObject.FindGameObjectWithTag ("GameValues").GetComponent<GameValues> ();
		GameValues.gv.activeEnemies.Add (this.gameObject);
		fireRate = GameValues.gv.boss_gunship_FireRate;
		fireRateBetween = GameValues.gv.boss_gunship_FireRateBetween;
		fireRateTurret = GameValues.gv.boss_gunship_fireRateTurret;
		cb = this.gameObject.GetComponent<CommonBehavior> ();
		cb.health = GameValues.gv.boss_gunship_health;
		cb.speed = GameValues.gv.boss_gunship_speed;
		cb.isBoss ();
		cb.common_init (GameValues.gv.evasionFactor_EnemyGunship, 250f, 250f,
			1f, 1f, .5f, GameValues.gv.m_BossGunship, GameValues.gv.boss_gunship_health);
		target = GameObject.FindGameObjectWithTag ("Player");
	}

	void FixedUpdate ()
	{
		if (!cb.dead) {
			if (!movedIn) {
				moveIn ();
			} else {
				moveLR ();
				tilt ();
				shoot ();
				shootTurret ();
			}
			// The turret keeps aiming during the move-in, so it already faces the player when
			// shooting begins.
			turnTurret ();
			applyToRigidbody ();
		} else {
			moveLR ();
			tilt ();
			applyToRigidbody ();
			handleDeathExplosions ();
		}
	}

	private void moveIn ()
	{
		Vector3 newDir = this.transform.forward;
		// Unlike the AK5, the entry speed comes from cb.speed; moved-in is reached below z 6.
		newVelocity = newDir * cb.speed;
		newRotation = Quaternion.Euler (0, 180, 0);
		if (transform.position.z < moveInPos) {
			movedIn = true;
		}
	}

	private void moveLR ()
	{
		// Every .8 s the strafe factor gets a random nudge; the boundary checks below override it
		// beyond x −8 and 8 (boundaryX 10 minus xBuffer 2).
		float posX = transform.position.x;
		// randomize moveLR every once n a while
		if (Time.time > nextRandomLRchange) {
			if (posX < -8) {
				vFactorLR -= .5f;
			} else if (posX > 8) {
				vFactorLR += .5f;
			} else {
				vFactorLR += randomRange (-.3f, .3f);
			}
			nextRandomLRchange = Time.time + .8f;
		}
		// but check for difficulties first (to near the boundary)
		if (posX < -boundaryX + xBuffer) {
			vFactorLR = randomRange (-1.0f, -.3f);
		}
		if (posX > boundaryX - xBuffer) {
			vFactorLR = randomRange (.3f, 1.0f);
		}
		// cap both vFactors
		vFactorLR = Mathf.Clamp (vFactorLR, -1, 1);

		// no overwrite in dead state, go to center then right
		if (cb.dead) {
			vFactorLR = .3f;
			if (posX < 0) {
				vFactorLR *= -1;
			}
		}

		// With the yaw of 180 set by tilt, transform.right points roughly to −x, so a negative
		// factor moves toward +x; any y part from the roll is removed in applyToRigidbody.
		Vector3 newDir = transform.right * vFactorLR * 2f;
		newVelocity = newDir * cb.speed;
	}

	private void tilt ()
	{
		float glideTilt = 0;
		float leans = 0.4f;
		if (rigidbody.velocity.x > maxShift * leans) {
			glideTilt = rotMax;
		} else if (rigidbody.velocity.x < -(maxShift * leans)) {
			glideTilt = -rotMax; 
		}
		// The roll eases 4% of the way per step toward ±rotMax (20 degrees), chosen by how the x
		// velocity compares with maxShift × .4.
		rot = Mathf.Lerp (rot, glideTilt, .04f);
		newRotation = Quaternion.Euler (0, 180, rot);
	}

	private void applyToRigidbody ()
	{
		rigidbody.rotation = newRotation;
		newVelocity.y = 0;
		rigidbody.velocity = newVelocity;
	}

	private void shoot ()
	{
		if (Time.time > nextFire) {
			if (shotPos <= 10) {
				// Ten volleys of four bolts are spaced 1/fireRateBetween apart, then one silent
				// step waits 1/fireRate and restarts the count.
				nextFire = Time.time + 1f / fireRateBetween;

				Quaternion newRot = Quaternion.Euler (270, 0, newRotation.eulerAngles.y);
				cb.shootSound ();

				// since the shots are parented, set a manual y-constraint
				Vector3 vec1 = shotSpawn1.position;
				Vector3 vec2 = shotSpawn2.position;
				Vector3 vec3 = shotSpawn1f.position;
				Vector3 vec4 = shotSpawn2f.position;
				vec1.y = 0;
				vec2.y = 0;
				vec3.y = 0;
				vec4.y = 0;

				Instantiate (shotBolt, vec1, newRot);
				Instantiate (shotBolt, vec2, newRot);	
				Instantiate (shotBolt, vec3, newRot);
				Instantiate (shotBolt, vec4, newRot);


				shotPos++;
			} else {
				nextFire = Time.time + 1f / fireRate;
				shotPos = 1;
			}
		}
	}

	private void turnTurret ()
	{
		// The turret's yaw turns by at most turretMaxRotation degrees per step toward the player.
		if (target != null) {
			Vector3 targetPos = target.transform.position;
			Vector3 turretPos = turret.transform.position;
			Vector3 direction = targetPos - turretPos;
			Quaternion targetRotation = Quaternion.LookRotation (direction);
			// remove x,z rotation by hand
			targetRotation.x = 0;
			targetRotation.z = 0;
			Quaternion turretRotation = Quaternion.RotateTowards (turret.transform.rotation,
				targetRotation, turretMaxRotation);
			// and again, so that turret-his local axis is not changed
			turretRotation.x = 0;
			turretRotation.z = 0;
			turret.transform.rotation = turretRotation;
		}
	}

	private void shootTurret ()
	{
		if (Time.time > nextFireTurret) {
			nextFireTurret = Time.time + 1f / fireRateTurret;
			// The turret bolts take the turret's current yaw, not the hull's.
			Quaternion newRot = Quaternion.Euler (270, 0, turret.transform.rotation.eulerAngles.y);
			cb.shootSound ();
			Vector3 vec1 = shotSpawn1t.position;
			Vector3 vec2 = shotSpawn2t.position;
			vec1.y = 0;
			vec2.y = 0;
			Instantiate (shotBolt, vec1, newRot);
			Instantiate (shotBolt, vec2, newRot);	
		}
	}

	private void handleDeathExplosions ()
	{
		if (finalExplosionTime == -1) {
			// The first dead step schedules the final explosion deathSequenceTime (2 s) later.
			finalExplosionTime = Time.time + deathSequenceTime;
		}
		if (Time.time < finalExplosionTime) return;
		// play sound
		cb.deathSound();
		cb.handleBossDeath (0);
		// make explosion fx
		Instantiate (explosionBoss, explosionPoints [0].transform.position, Quaternion.identity);
		// kill object; disabled so a further physics step before the removal does not repeat this
		enabled = false;
		Destroy (this.gameObject);
	}

	private void handleDeathGoingDown ()
	{
		Vector3 goDown = new Vector3 (0, -1, 0);
		rigidbody.velocity = goDown * 2;
	}

	// random utility functions
	private int randomRangeNoRepeat (int min, int max)
	{
		// Draws again until the result differs from lastr, the previous result.
		int r = Random.Range (min, max);
		while (r == lastr) {
			r = Random.Range (min, max);
		}
		lastr = r;
		return r;
	}

	// collision handling
	void OnTriggerEnter (Collider other)
	{
		cb.common_OnTriggerEnter (other);
		// Runs after the common hit handling so the tint matches the updated health and death
		// state.
		adjustDarkness ();
	}

	private void adjustDarkness ()
	{
		Transform chassis = this.transform.FindChild ("gunship_base");
		Transform glass = this.transform.FindChild ("gunship_glass");
		float chassisColor = .3f;
		if (cb.dead) {
			chassis.renderer.material.SetColor ("_Color", new Color (chassisColor, 
				chassisColor,
				chassisColor, 1f));
			glass.renderer.material.SetColor ("_Color", new Color (chassisColor, 
				chassisColor,
				chassisColor, 1f));
		} else {
			float maxHealth = GameValues.gv.boss_gunship_health;
			float curHealth = cb.health;
			// The hull and glass share one tint, from 1 at full health to .5 at zero health, e.g.
			// half health gives .75; dead sets .3.
			chassisColor = 1f - (maxHealth - curHealth) / maxHealth * .5f;
			chassis.renderer.material.SetColor ("_Color", new Color (chassisColor, 
				chassisColor,
				chassisColor, 1f));
			glass.renderer.material.SetColor ("_Color", new Color (chassisColor, 
				chassisColor,
				chassisColor, 1f));
		}
	}

	private float randomRange (float min, float max)
	{
		// random float between two values, order irrelevant
		float r = min;
		// Equal bounds return min; otherwise the result is uniform between the lower and the
		// higher bound.
		if (max > min) {
			r = Random.value * (max - min);
			r += min;
		} else if (max < min) {
			r = Random.value * (min - max);
			r += max;
		}
		return r;
	}
}
