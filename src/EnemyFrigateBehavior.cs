/*
 * Drives an enemy that advances along its forward axis while weaving sideways on a sine wave,
 * banks in step with the weave and fires a pair of bolts at a fixed rate. move advances the shared
 * phase sinePos, which tilt then reads, and all three stop once CommonBehavior marks the ship
 * dead.
 */
using UnityEngine;

public class EnemyFrigateBehavior : MonoBehaviour {

	private float fireRate;

	public Transform shotSpawn1;
	public Transform shotSpawn2;

	private float nextFire;
	
	GameValues gv;
	CommonBehavior cb;
	
	public GameObject shotBolt;
	
	private float lx; private float rx;
	
	private float maxShift = 0.2f;
	
	private float tiltLR;
	private float tiltFB;
	
	private float tiltLRmax;
	
	private float rot;
	
	void Awake () {
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent< GameValues >();
		gv.activeEnemies.Add(this.gameObject);
		
		cb = this.gameObject.GetComponent< CommonBehavior >();
		cb.health = gv.e_EnemyFrigate_health;
		cb.speed = gv.e_EnemyFrigate_speed;
		
		
		cb.common_init(gv.evasionFactor_EnemyFrigate, 200, 300, 300, 600, 0.6f, 
							gv.m_EnemyFrigate, gv.e_EnemyFrigate_health);

		fireRate = gv.e_EnemyFrigate_fireRate;
		
		tiltLRmax = 55;
		tiltLR = 25;
		
		// Ships spawned right of centre start half a cycle ahead, so their weave mirrors ships
		// starting on the left.
		if (this.transform.position.x > 0) {
			sinePos = Mathf.PI;
		}
	}
	
	void Update () {
		if (!cb.dead) {
			move();
			tilt();
			shoot();
		}
	}

	void move() {
		Vector3 heading = transform.forward;
		
		// The x component is replaced by the sine, giving a sideways factor in [−2.2, 2.2] before
		// scaling by speed.
		heading.x = Mathf.Sin(sinePos) * 2.2f;
		
		if (cb.ecd <= 0) {
			rigidbody.velocity = heading * cb.speed;
		} else {
			rigidbody.velocity = (heading + cb.evasionOverride)  * cb.speed; //override move behavior
		}
		
		shiftSinePos(2);
	}
	
	void tilt() {
		// The bank leads the weave by 0.3π and swings ±60 degrees about z.
		rot = Mathf.Sin(sinePos + (0.3f * Mathf.PI)) * 60;
		
		transform.rotation = Quaternion.Euler(0, 180, rot);
	}
	
	void shoot() {
		if (Time.time > nextFire) {

			// fireRate is volleys per second, e.g. 0.5 fires every 2 s.
			nextFire = Time.time + 1/fireRate;
			
			Quaternion rotation = Quaternion.Euler(270, 270, 270);
			
			cb.shootSound();
			
			Instantiate(shotBolt, shotSpawn1.position, rotation);
			Instantiate(shotBolt, shotSpawn2.position, rotation);	
		}
	}
	
	float sinePos;
	
	/// <summary>
	/// The phase grows by 2 rad per second and wraps past 2π, so one weave takes π ≈ 3.14 s.
	/// </summary>
	void shiftSinePos(float _add) {
		float add = _add * Time.deltaTime;
		
		float total = sinePos + add;
		
		if (total >= Mathf.PI * 2) {
			total -= Mathf.PI * 2;
		}
		
		sinePos = total;
	}
	
	void OnTriggerEnter(Collider other) {
		cb.common_OnTriggerEnter(other);
		adjustDarkness();
	}
	
	void OnTriggerStay(Collider other) {
		cb.evade(other);
	}
	
	void adjustDarkness() {
		Transform cProto = transform.FindChild("space_frigate_6");
		
		float darkValue = 0.4f;
		
		if (cb.dead) {
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		} else {
			int maxHealth = gv.e_EnemyFrigate_health;
			int health = cb.health;
			
			darkValue = 1f - ((float)(maxHealth - health)/maxHealth * 0.5f);
			
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		}
	}
}
