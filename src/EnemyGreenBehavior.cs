/*
 * Drives an enemy that flies straight along its forward axis and fires a rippling pattern of bolt
 * pairs from four mirrored spawn pairs, then pauses. move and shoot both stop once CommonBehavior
 * marks it dead; trigger events go to CommonBehavior, and the hull is then re-tinted by remaining
 * health.
 */
using UnityEngine;

public class EnemyGreenBehavior : MonoBehaviour {
	
	private float fireRate;
	private float fireRateBetween;

	public Transform shotSpawn1L;
	public Transform shotSpawn2L;
	public Transform shotSpawn3L;
	public Transform shotSpawn4L;
	public Transform shotSpawn1R;
	public Transform shotSpawn2R;
	public Transform shotSpawn3R;
	public Transform shotSpawn4R;

	private float nextFire;
	
	public GameObject shotBolt;

	GameValues gv;
	CommonBehavior cb;
	
	private int shotPos = 1;
	
	void Awake() {
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent< GameValues >();
		gv.activeEnemies.Add(this.gameObject);
		
		cb = this.gameObject.GetComponent< CommonBehavior >();
		cb.health = gv.e_EnemyGreen_health;
		cb.speed = gv.e_EnemyGreen_speed;
		
		cb.common_init(gv.evasionFactor_EnemyGreen, 80, 120, 2, 3, 0.8f, gv.m_EnemyGreen, gv.e_EnemyGreen_health);
		
		fireRate = gv.e_EnemyGreen_fireRate;
		fireRateBetween = gv.e_EnemyGreen_fireRateBetween;
	}

	void Update () {
		move();
		shoot();
	}

	void move() {
		
		if (!cb.dead) {
		
			if (cb.ecd <= 0) {
				rigidbody.velocity = transform.forward * cb.speed;
			} else {
				rigidbody.velocity = (transform.forward + cb.evasionOverride)  * cb.speed; //override move behavior
			}
		}
	}

	void shoot() {
		if (!cb.dead) {
			if (Time.time > nextFire) {
				
				// shotPos 1–4 fire pairs 1 to 4, and 5–8 map through 8 − shotPos to pairs 3, 2, 1
				// and 0; pair 0 matches no branch in shootPair, so a cycle spawns pairs 1, 2, 3,
				// 4, 3, 2, 1.
				if (shotPos <= 4) {
					nextFire = Time.time + 1/fireRateBetween;
					
					shootPair(shotPos); shotPos++;
				} else if (shotPos <= 8) {
					nextFire = Time.time + 1/fireRateBetween;
					
					shootPair(8 - shotPos); shotPos++;
				}
				
				// Once the eighth step pushes shotPos to 9, the long pause 1/fireRate overwrites
				// the short one set just above and the cycle restarts at 1.
				if (shotPos > 8) { nextFire = Time.time + 1/fireRate; shotPos = 1; }
			}
		}
	}
	
	void shootPair(int pos) {
			
		cb.shootSound();
		
		if (pos == 1) {
			Quaternion rotation1 = Quaternion.Euler(270, 270, 270);
			Instantiate(shotBolt, shotSpawn1L.position, rotation1);
			Instantiate(shotBolt, shotSpawn1R.position, rotation1);
		} else if (pos == 2) {
			Quaternion rotation2 = Quaternion.Euler(270, 270, 270);
			Instantiate(shotBolt, shotSpawn2L.position, rotation2);
			Instantiate(shotBolt, shotSpawn2R.position, rotation2);
		} else if (pos == 3) {
			Quaternion rotation3 = Quaternion.Euler(270, 270, 270);
			Instantiate(shotBolt, shotSpawn3L.position, rotation3);
			Instantiate(shotBolt, shotSpawn3R.position, rotation3);
		} else if (pos == 4) {
			Quaternion rotation4 = Quaternion.Euler(270, 270, 270);
			Instantiate(shotBolt, shotSpawn4L.position, rotation4);
			Instantiate(shotBolt, shotSpawn4R.position, rotation4);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		
		// This checks the ship's own collider, not other.
		if (collider != null) {
			cb.common_OnTriggerEnter(other);
		}

		adjustDarkness();
	}
	
	/// <summary>
	/// Continuous overlap keeps refreshing the evasion countdown.
	/// </summary>
	void OnTriggerStay(Collider other) {
		cb.evade(other);
	}
	
	void adjustDarkness() {
		Transform cProto = transform.FindChild("space_cruiser_4");
		
		float darkValue = 0.4f;
		
		if (cb.dead) {
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		} else {
			int maxHealth = gv.e_EnemyGreen_health;
			int health = cb.health;
			
			// e.g. max health 200 at health 50 gives 1 − 150/200 × 0.5 = 0.625; dead ships get a
			// flat 0.4.
			darkValue = 1f - ((float)(maxHealth - health)/maxHealth * 0.5f);
			
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		}
	}
}
