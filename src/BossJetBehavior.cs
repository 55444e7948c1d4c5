/*
 * Drives the jet boss: it flies in along world −z until it passes moveInPos, then strafes left and
 * right with random drift, banks toward its sideways motion, fires bursts of bolts and paired
 * missiles, and on death spawns a large explosion and removes itself. Each FixedUpdate the
 * movement and tilt methods only compute newVelocity and newRotation, and applyToRigidbody then
 * writes both to the Rigidbody, so it must run after them. Health, damage, death state and sounds
 * live in the sibling CommonBehavior, whose dead flag picks the branch taken each step.
 */
using UnityEngine;

public class BossJetBehavior : MonoBehaviour {
	
	public GameObject shotBolt;
	public GameObject explosionPoint;
	
	private float maxShift;
	
	GameValues gv;
	CommonBehavior cb;
	private float rotMax = 7f;
	private float rot;
	
	private float fireRate;
	private float fireRateBetween;
	
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	public Transform shotSpawn1f;
	public Transform shotSpawn2f;
	
	public GameObject missileL1;
	public GameObject missileL2;
	public GameObject missileR1;
	public GameObject missileR2;
	
	public GameObject shotMissile;
	private float fireRateMissiles;
	
	private float nextFire;
	private float nextFireMissiles;
	private Quaternion newRotation;
	private Vector3 newVelocity;
	private float vFactor = 1f; //velocity per second for the left/right movement
	private float vStep = 0.05f;
	
	private float vFactorLR;
	
	private float nextRandomLRchange;
	
	private int shotPos = 1; //position within the current burst
	
	private float boundaryX = 6f;
	private float xBuffer = 2f;
	
	private int lastr = -1;
	
	private float moveInPos = 7f;
	
	private bool movedIn;
	
	private GameObject target;
	
	public GameObject explosionBoss;
	
	void Awake() {
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent< GameValues >();
		GameValues.gv.activeEnemies.Add(this.gameObject);
		
		fireRate = GameValues.gv.boss_jet_FireRate;
		fireRateBetween = GameValues.gv.boss_jet_FireRateBetween;
		fireRateMissiles = GameValues.gv.boss_jet_fireRateMissiles;
		
		cb = this.gameObject.GetComponent< CommonBehavior >();
		cb.health = GameValues.gv.boss_jet_health;
		cb.speed = GameValues.gv.boss_jet_speed;
		
		// isBoss passes cb.health on as the boss bar's maximum, so health must be assigned before
		// this call.
		cb.isBoss();
		cb.common_init(GameValues.gv.evasionFactor_EnemyGunship, 250, 250, 1, 1, 0.5f, GameValues.gv.m_BossJet, GameValues.gv.boss_jet_health);
		
		target = GameObject.FindGameObjectWithTag("Player");
	}
	
	void FixedUpdate() {
		if (!cb.dead) {
			if (!movedIn) {
				moveIn();
			} else {
				moveLR();
				tilt();
				shoot();
				shootMissiles();
			}
			applyToRigidbody();
		} else {
			// Once cb.dead is set, handleDeathExplosions disables this component and destroys the
			// object, so this branch normally runs for a single physics step.
			moveLR();
			tilt();
			applyToRigidbody();
			handleDeathExplosions();
		}
	}
	
	void moveIn() {
		// Under the base rotation Euler(270,180,0), −transform.up points along world −z, so the
		// boss descends at 3 units per second; movedIn flips once z drops below moveInPos (7) and
		// is never reset.
		Vector3 headingIn = -transform.up;
		newVelocity = headingIn * 3f;
		
		newRotation = Quaternion.Euler(270, 180, 0);
		
		if (transform.position.z < moveInPos) {
			movedIn = true;
		}
	}
	
	void moveLR() {
		float myX = transform.position.x;
		
		// Every 1.5 s the drift factor is nudged, by a random step in [−0.3, 0.3] near the middle
		// or by 0.5 back toward the centre beyond |x| = 8.
		if (Time.time > nextRandomLRchange) {
			if (myX < -8) {
				vFactorLR -= 0.5f;
			} else if (myX > 8) {
				vFactorLR += 0.5f;
			} else {
				vFactorLR += randomRange(-0.3f, 0.3f);
			}
			
			nextRandomLRchange = Time.time + 1.5f;
		}
		
		// These edge checks run every step and override the drift; with boundaryX 6 and xBuffer 2
		// they trigger beyond |x| = 4. Under the base rotation transform.right points roughly
		// along world −x, so a negative factor moves the boss toward +x, which is why the left
		// edge picks a value in [−1, −0.3].
		if (myX < -boundaryX + xBuffer) vFactorLR = randomRange(-1, -0.3f);
		if (myX > boundaryX - xBuffer) vFactorLR = randomRange(0.3f, 1);
		
		// The clamp caps sideways speed at 2 × cb.speed.
		vFactorLR = Mathf.Clamp(vFactorLR, -1, 1);
		
		// A dead boss drifts at a fixed factor of 0.3 toward x = 0.
		if (cb.dead) {
			vFactorLR = 0.3f;
			if (myX < 0) vFactorLR *= -1;
		}
		
		// For example vFactorLR 0.5 with cb.speed 3 gives a sideways speed of 0.5 × 2 × 3 = 3
		// units per second.
		Vector3 headingLR = transform.right * vFactorLR * 2;
		newVelocity = headingLR * cb.speed;
		
	}
	
	void tilt() {
		float targetRot = 0f;
		
		// The bank target is ±rotMax once sideways speed exceeds 40% of maxShift, otherwise level;
		// rot eases 4% of the way toward it each physics step and is applied as a yaw on top of
		// the base rotation.
		if (rigidbody.velocity.x > maxShift * 0.4f) {
			targetRot = rotMax;
		} else if (rigidbody.velocity.x < -(maxShift * 0.4f)) {
			targetRot = -rotMax;
		}
		
		rot = Mathf.Lerp(rot, targetRot, 0.04f);
		
		newRotation = Quaternion.Euler(270, 180, 0);
		newRotation *= Quaternion.Euler(0, -rot, 0);
	}
	
	void applyToRigidbody() {
		rigidbody.rotation = newRotation;
		
		// Zeroing y keeps the boss in the play plane whatever the heading vectors contain.
		newVelocity.y = 0;
		rigidbody.velocity = newVelocity;
	}
	
	void shoot() {
		if (Time.time > nextFire) {
			
			// A burst is ten volleys of four bolts spaced 1/fireRateBetween apart; the next due
			// call after the tenth fires nothing, only resets shotPos and waits 1/fireRate. For
			// example fireRateBetween 10 and fireRate 0.5 give volleys 0.1 s apart followed by a 2
			// s pause.
			if (shotPos <= 10) {
				nextFire = Time.time + 1/fireRateBetween;
				
				Quaternion rotation = Quaternion.Euler(90, 0, 0);
				
				cb.shootSound();
				
				Vector3 ss1P = shotSpawn1.position;
				Vector3 ss2P = shotSpawn2.position;
				Vector3 ss1Pf = shotSpawn1f.position;
				Vector3 ss2Pf = shotSpawn2f.position;
				
				// Spawn points are flattened to y = 0 so the bolts start in the play plane.
				ss1P.y = 0;
				ss2P.y = 0;
				ss1Pf.y = 0;
				ss2Pf.y = 0;
				
				Instantiate(shotBolt, ss1P, rotation);
				Instantiate(shotBolt, ss2P, rotation);
				
				Instantiate(shotBolt, ss1Pf, rotation);
				Instantiate(shotBolt, ss2Pf, rotation);
				
				shotPos++;
			} else {
				nextFire = Time.time + 1/fireRate;
				shotPos = 1;
				
			}
			
		}
	}
	
	void shootMissiles() {
		if (Time.time > nextFireMissiles) {
			// One missile leaves each side's first launcher every 1/fireRateMissiles seconds.
			nextFireMissiles = Time.time + 1/fireRateMissiles;
			
			Quaternion rotation = Quaternion.Euler(180, 0, 0);
			
			Instantiate(shotMissile, missileL1.transform.position, rotation);
			
			Instantiate(shotMissile, missileR1.transform.position, rotation);
		}
	}
	
	void handleDeathExplosions() {
		cb.deathSound();
		
		cb.handleBossDeath(1);
		
		Instantiate(explosionBoss, explosionPoint.transform.position, Quaternion.identity);
		// disabled so a further physics step before the removal does not repeat this
		enabled = false;
		Destroy(this.gameObject);
	}
	
	void handleDeathGoingDown() {
		Vector3 goingDown = new Vector3(0, -1, 0);
		rigidbody.velocity = goingDown * 2f;
	}
	
	/// <summary>
	/// Rerolls until the int in [min, max) differs from the previous result held in lastr, which
	/// starts at −1.
	/// </summary>
	int randomRangeNoRepeat (int min, int max) {
		int i = UnityEngine.Random.Range(min, max);
		while(i == lastr) {
			i = UnityEngine.Random.Range(min, max);
		}
		lastr = i;
		return i;
	}
	
	/// <summary>
	/// adjustDarkness runs after the hit is processed so the tint reflects the reduced health.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		cb.common_OnTriggerEnter(other);
		adjustDarkness();
	}
	
	void adjustDarkness() {
		Transform cProto = transform.FindChild("Box009");
		
		float darkValue = 0.3f;
		
		// A dead boss is tinted 0.3; otherwise the tint falls linearly from 1 at full health
		// toward 0.5, e.g. max 1000 and health 400 give 1 − 600/1000 × 0.5 = 0.7.
		if (cb.dead) {
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		} else {
			int maxHealth = GameValues.gv.boss_jet_health;
			int health = cb.health;
			
			darkValue = 1f - ((float)(maxHealth - health)/maxHealth * 0.5f);
			
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		}
	}
	
	/// <summary>
	/// Returns a uniform value between the bounds given in either order, or min when they are
	/// equal; e.g. (−1, −0.3) gives −1 + r × 0.7.
	/// </summary>
	float randomRange(float min, float max) {
		float f = min;
		if (max > min) {
			f = UnityEngine.Random.value;
			f *= (max - min);
			f += min;
		} else if (max < min) {
			f = UnityEngine.Random.value;
			f *= (min - max);
			f += max;
		}
		return f;
	}
}
