/*
 * Holds the health, death, scoring and evasion logic shared by the enemy scripts. Each enemy's
 * Awake sets health and speed and calls common_init (and isBoss for the boss), then forwards its
 * trigger events here. common_OnTriggerEnter applies damage, computes an evasion push and resolves
 * death in that order, so die sees the health getHit just reduced. The enemy scripts read back the
 * dead flag and the ecd/evasionOverride pair to steer and to stop acting.
 */
using UnityEngine;

public class CommonBehavior : MonoBehaviour {
	
	public Vector3 evasionOverride; //evasion behavior can be applied in the child class, although it is defined here
	private int evasionCoolDown = 1; //counted down per trigger event
	/// <summary>
	/// ecd is the evasion countdown the movers check; while it is above zero they add
	/// evasionOverride to their heading.
	/// </summary>
	public int ecd;
	
	public GameObject explosionHitBolt;
	public GameObject explosionHitRocket;
	public GameObject explosionDeath;
	
	public GameObject explosionGroundHit;
	
	private bool boss; //determined by isBoss()
	
	public GameObject playerExplosion;
	
	public int health;
	public bool dead;
	
	public float speed;
	
	private AudioController ac;
	
	private float evasionFactor;
	
	//death tumble data
	private float dt_forceMin;
	private float dt_forceMax;
	private float dt_torqueMin;
	private float dt_torqueMax;
	private float deathTumbleFactor;
	
	private int moneyGain; //for money gains upon death
	
	public int maxHealth;

	void Awake() {
		evasionOverride = new Vector3(0, 0, 0);
		ac = GameObject.FindGameObjectWithTag("AudioController").GetComponent< AudioController >();
	}

	void Start() {
		
	}
	
	public void common_init(float evasionFactor,
							float dt_forceMin, float dt_forceMax, float dt_torqueMin, float dt_torqueMax,
							float deathTumbleFactor, int moneyGain, int mh) {
		this.evasionFactor = evasionFactor;
		
		this.dt_forceMin = dt_forceMin;
		this.dt_forceMax = dt_forceMax;
		this.dt_torqueMin = dt_torqueMin;
		this.dt_torqueMax = dt_torqueMax;
		this.deathTumbleFactor = deathTumbleFactor;
		
		this.moneyGain = moneyGain;
		
		maxHealth = mh;
	}
	
	public void common_OnTriggerEnter(Collider other) {
		// Only a living enemy takes hits and scores, so a kill is counted once; a dead wreck
		// touching ground or terrain spawns an explosion 2 units above it and is removed.
		if (!dead) {
			getHit(other);
			evade(other);
			die(other);
		} else if (other.tag == "Boundary_Ground" || other.tag == "Terrain") {
			Vector3 pos = transform.position;
			pos.y += 2;
			Instantiate(explosionGroundHit, pos, transform.rotation);
			
			Destroy(this.gameObject);
		}
			
	}
	
	void getHit(Collider other) {
		bool hitBoss = false;
		
		if (other.tag == "Shot_Bolt") {
			Destroy(other.gameObject);
			health -= GameValues.gv.getBoltDamage();
			hitBoss = true;
		}
		if (other.tag == "Shot_Charge") {
			Destroy(other.gameObject);
			health -= GameValues.gv.getChargeDamage();
			hitBoss = true;
		}
		if (other.tag == "Shot_Rocket") {
			// A rocket already marked dead does no further damage.
			Mover_Rocket rocket = other.GetComponent<Mover_Rocket>();
			if (!rocket.dead) {
				rocket.destroyRocket();
				health -= GameValues.gv.getRocketDamage();
				hitBoss = true;
			}
		}
		
		//hard coded, just one boss so far
		if (boss && hitBoss) {
			GameOverlay.go.updateBossHealth(health);
		}
		
	}
	
	public void evade(Collider o) {
		if (	o.tag == "SuicideBot" 
				|| o.tag == "EnemyTriangle"
				|| o.tag == "EnemyGreen"
				|| o.tag == "EnemyHelidrone"
				|| o.tag == "EnemyClamp"
				|| o.tag == "EnemyRocketdrone"
				|| o.tag == "EnemyFrigate"
				|| o.tag == "EnemyGunship") {
			// The push points horizontally away from the other ship with length evasionFactor;
			// e.g. self at the origin and other at (3,0,4) give direction (−0.6,0,−0.8).
			Vector3 v = transform.position - o.transform.position;
			
			v.y = 0;
			
			if (evasionOverride.z > 0) {
				evasionOverride.z *= 0.1f; //decelarate forward faster
			} else {
				evasionOverride.z *= 0.3f;
			}
			
			v.Normalize();
			evasionOverride = v * evasionFactor;
			
			// Contact with a listed enemy sets ecd to 1, any other collider passed to evade counts
			// it down, and the OnTriggerStay callers keep refreshing it while ships overlap.
			ecd = evasionCoolDown;
		} else {
			if (ecd > 0) ecd--;
		}
	}
	
	void die(Collider other) {
		// On a kill the enemy is scored, paid out and dropped from activeEnemies, and bosses skip
		// the tumble; surviving bolt and rocket hits get their own effects, charge hits none.
		if (health <= 0) {
			ac.playEnemyExplosion();
			Instantiate(explosionDeath, transform.position, transform.rotation);
			dead = true;
			
			if (!boss) {
				deathTumble(other.transform.position);
			}
			
			GameValues.gv.killedEnemies += 1;
			GameValues.gv.addMoney(moneyGain);
			GameValues.gv.activeEnemies.Remove(this.gameObject);
		} else if (health > 0 && (other.tag == "Shot_Bolt")) {
			ac.playEnemyHit();
			Instantiate(explosionHitBolt, other.transform.position, transform.rotation);
		} else if (health > 0 && (other.tag == "Shot_Rocket")) {
			ac.playEnemyRocketHit();
			Instantiate(explosionHitRocket, other.transform.position, transform.rotation);
		}
	}
	
	void deathTumble(Vector3 hitPoint) {
		float force = randomRange(dt_forceMin, dt_forceMax);
		float torque = randomRange(dt_torqueMin, dt_torqueMax);
		
		// Gravity is switched on so the wreck falls into the ground check in
		// common_OnTriggerEnter; the force pushes it away from the hit point, and the torque uses
		// the same offset with x scaled by 0.2 and y dropped.
		Vector3 delta = hitPoint - transform.position;
		
		rigidbody.velocity = rigidbody.velocity * deathTumbleFactor;
		rigidbody.useGravity = true;
		
		rigidbody.AddForce(-delta * force);
		
		//y zero for planes
		Vector3 adjDelta = new Vector3(delta.x * 0.2f, 0, delta.z);
		rigidbody.AddTorque(-adjDelta * torque, ForceMode.Impulse);
	}
	
	public void shootSound() {
		ac.playEnemyShoot();
	}
	
	public void hitSound() {
		ac.playEnemyExplosion();
	}
	
	public void deathSound() {
		ac.playEnemyRocketHit();
		ac.playEnemyExplosion();
	}
	
	public void handleBossDeath(int bossNumber) {
		SpawnController.sc.bossDied(bossNumber);
	}
	
	/// <summary>
	/// Uniform between the bounds in either order, min when equal; e.g. (300, 400) gives 300 + r ×
	/// 100 for r in [0, 1].
	/// </summary>
	float randomRange(float min, float max) { //range random function
		float f = UnityEngine.Random.value; //handles min > max
		if (max > min) {
			f = f * (max - min);
			f = f + min;
		} else if (min > max){
			f = f * (min - max); //we know min > max here
			f = f + max;
		} else {
			f = min;
		}
		return f;
	}
	
	public void isBoss() {
		boss = true;
		
		// Sends the current health as the bar's maximum, so health must be set before this call.
		GameOverlay.go.setMaxBossHealth(health);
	}
	
	//special replica of die() for laser
	public void laserHit(Vector3 hitPoint) {
		if (!dead) {
			ac.playEnemyHit();
			for (int i = 0; i < 6; i++) {
				Instantiate(explosionHitBolt, hitPoint, Quaternion.identity);
			}
			
			// Bosses take charge damage and update the bar; other enemies lose a flat 200 per
			// laser hit.
			if (boss) {
				health -= GameValues.gv.getChargeDamage();
				GameOverlay.go.updateBossHealth(health);
			} else {
				health -= 200;
			}
			
			if (health <= 0) {
				ac.playEnemyExplosion();
				Instantiate(explosionDeath, transform.position, transform.rotation);
				dead = true;
				
				if (!boss) {
					deathTumble(hitPoint);
				}
				
				GameValues.gv.killedEnemies += 1;
				GameValues.gv.addMoney(moneyGain);
				GameValues.gv.activeEnemies.Remove(this.gameObject);
			}
		}
	}
	
	public void winDeath() {
		// Forces a death without counting a kill, paying money or removing the enemy from
		// activeEnemies.
		health = -1;
		
		ac.playEnemyExplosion();
		Instantiate(explosionDeath, transform.position, transform.rotation);
		dead = true;
		
		if (!boss) {
			deathTumble(transform.position);
		}
	}
}
