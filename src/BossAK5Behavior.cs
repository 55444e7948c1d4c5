/*
 * Drives a boss ship through its life. After Awake loads its tuning from GameValues, each physics
 * step first flies it in along its facing until it passes a z line. After that it strafes left and
 * right at random, fires bolt bursts and paired missiles, and turns toward the player. Once
 * CommonBehavior reports it dead, it drifts toward the center and rolls, and after a fixed delay a
 * single call plays the death sound, hands off to the boss-death handling, spawns the explosion
 * and removes the ship. Each step's movement methods only write newVelocity and newRotation, and
 * applyToRigidbody applies them at the end of the step.
 */
using UnityEngine;

public class BossAK5Behavior : MonoBehaviour
{
	public GameObject shotBolt;
	public GameObject explosionPoint;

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
	public GameObject shotMissile;
	private float nextFire;
	private int shotPos = 1;
	private float nextFireTurret;
	public float turretMaxRotation;

	// enemy behavior
	private Quaternion newRotation;
	private Vector3 newVelocity;
	private float boundaryX = 6f;
	private float xBuffer = 2;
	private float vFactorLR;
	private float nextRandomLRchange;
	private float moveInPos = 4f;
	private float deathSequenceTime = 2f;
	/// <summary>
	/// The value −1 means the death countdown has not started yet.
	/// </summary>
	private float finalExplosionTime = -1;
	private float fireRateSecondary;
	private Vector3 globalRight = new Vector3 (-1f, 0f, 0f);

	// death sequence
	private bool movedIn;
	private int lastr = -1;
	private GameObject target;
	public GameObject turret;

	// explosions
	public GameObject explosionBoss;
	private float maxRotation;
	private float nextDeathExplosionTime;

	// missiles
	private float nextFireMissiles;
	private float fireRateMissiles;

	void Awake ()
	{
		// Registers the ship in the shared active-enemy list and pushes health, speed and the boss
		// flag into CommonBehavior before the first physics step.
		gv = GameObject.FindGameObjectWithTag ("GameValues").GetComponent<GameValues> ();
		GameValues.gv.activeEnemies.Add (this.gameObject);
		fireRate = GameValues.gv.boss_ak5_FireRate;
		fireRateBetween = GameValues.gv.boss_ak5_FireRateBetween;
		fireRateSecondary = GameValues.gv.boss_ak5_fireRateSecondary;
		fireRateMissiles = GameValues.gv.boss_ak5_fireRateMissiles;
		maxRotation = GameValues.gv.boss_ak5_maxRotation;
		cb = this.gameObject.GetComponent<CommonBehavior> ();
		cb.health = GameValues.gv.boss_ak5_health;
		cb.speed = GameValues.gv.boss_ak5_speed;
		cb.isBoss ();
		cb.common_init (GameValues.gv.evasionFactor_EnemyGunship, 250f, 250f,
			1f, 1f, .5f, GameValues.gv.m_BossAK5, GameValues.gv.boss_ak5_health);
		target = GameObject.FindGameObjectWithTag ("Player");
	}

	void FixedUpdate ()
	{
		if (!cb.dead) {
			if (!movedIn) {
				moveIn ();
			} else {
				moveLR ();
				shoot ();
				shootMissiles ();
				turnToPlayer ();
			}
			// Runs last so the rigidbody gets the velocity and rotation written by the methods
			// called before it in this step.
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
		// Moves at a fixed speed of 4 with yaw 180 until z drops below moveInPos (4).
		newVelocity = newDir * 4f;
		newRotation = Quaternion.Euler (0, 180, 0);
		if (transform.position.z < moveInPos) {
			movedIn = true;
		}
	}

	/// <summary>
	/// Every 2 s the strafe factor gets a random nudge. The boundary overrides run after that and
	/// win: with boundaryX 6 and xBuffer 2 they trigger beyond x −4 and 4.
	/// </summary>
	private void moveLR ()
	{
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
			nextRandomLRchange = Time.time + 2f;
		}
		// but check for difficulties first (to near the boundary)
		if (posX < -boundaryX + xBuffer) {
			// globalRight points to −x, so a negative factor moves toward +x; at x −5 the factor
			// becomes −.3 to −.6 and the ship heads back inward.
			vFactorLR = randomRange (-.6f, -.3f);
		}
		if (posX > boundaryX - xBuffer) {
			vFactorLR = randomRange (.3f, .6f);
		}
		// cap both vFactors
		vFactorLR = Mathf.Clamp (vFactorLR, -1, 1);

		// no overwrite in dead state, go to center then right
		if (cb.dead) {
			// Example: at x −3 the factor is −.3, so the x velocity is +.6 × cb.speed, toward
			// zero.
			vFactorLR = .3f;
			if (posX < 0) {
				vFactorLR *= -1;
			}
		}

		Vector3 newDir = globalRight * vFactorLR * 2f;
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
		rot = Mathf.Lerp (rot, glideTilt, .04f);
		newRotation = Quaternion.Euler (0, 180, rot);
	}

	private void turnToPlayer ()
	{
		// turn ship toward player, tho faster left-right than up-down
		// + ship should not turn on roll-/yaw-axis

		if (!cb.dead && target != null) {
			Vector3 targetPos = target.transform.position;

			Vector3 direction = targetPos - this.transform.position;
			Quaternion targetRotation = Quaternion.LookRotation (direction);
			// remove x,z rotation by hand
			targetRotation.x = 0;
			targetRotation.z = 0;


			// The turn per step is capped at maxRotation degrees and shrinks linearly inside 30
			// degrees, e.g. an angle of 15 with maxRotation 4 allows 2.
			float angle = Vector3.Angle (direction, transform.forward);
			float rot = maxRotation;
			if (angle < 30) {
				rot = angle * maxRotation / 30;
			}

			Quaternion rotation2 = Quaternion.RotateTowards (this.transform.rotation,
				targetRotation, rot);
			// remove x,z rotation by hand
			rotation2.x = 0;
			rotation2.z = 0;
			newRotation = rotation2;

		}
	}

	private void applyToRigidbody ()
	{
		rigidbody.rotation = newRotation;
		// The y velocity is zeroed so the ship stays in its horizontal plane.
		newVelocity.y = 0;
		rigidbody.velocity = newVelocity;
	}


	private void shoot ()
	{
		// Ten volleys of four bolts are spaced 1/fireRateBetween apart. Then one step fires
		// nothing, waits 1/fireRate and restarts the count. The bolts take their yaw from
		// newRotation as last set by turnToPlayer.
		if (Time.time > nextFire) {
			if (shotPos <= 10) {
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

	private void shootMissiles ()
	{
		if (Time.time > nextFireMissiles) {
			// Both missiles use shotSpawn1's rotation, which follows the hull's turn toward the
			// player.
			nextFireMissiles = Time.time + 1f / fireRateMissiles;
			Quaternion newRot = shotSpawn1.rotation;
			Instantiate (shotMissile, shotSpawn1.position, newRot);
			Instantiate (shotMissile, shotSpawn2.position, newRot);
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
		cb.deathSound ();
		// Once the death sequence time is over, everything happens in one call: sound, boss death
		// handling with 2, explosion and removal.
		cb.handleBossDeath (2);
		// make explosion fx
		Instantiate (explosionBoss, explosionPoint.transform.position, Quaternion.identity);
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
		Transform ship = this.transform.FindChild ("SciFi_Fighter_AK5");
		float shipColor = .3f;
		if (cb.dead) {
			ship.renderer.material.SetColor ("_Color", new Color (shipColor, 
				shipColor,
				shipColor, 1f));
		} else {
			float maxHealth = GameValues.gv.boss_ak5_health;
			float curHealth = cb.health;
			// Brightness falls from 1 at full health to .5 at zero, e.g. max 100 with 40 left
			// gives 1 − 60/100 × .5 = .7; a dead ship is set to .3.
			shipColor = 1f - (maxHealth - curHealth) / maxHealth * .5f;
			ship.renderer.material.SetColor ("_Color", new Color (shipColor, 
				shipColor,
				shipColor, 1f));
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
