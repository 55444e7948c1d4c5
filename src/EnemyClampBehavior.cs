/*
 * Drives an enemy that flies toward world −z, yaws to face the player and fires four-shot bursts
 * of charge pairs while the player is near its nose. Update runs move, turnToPlayer, then shoot,
 * so each firing decision uses the lock computed that frame. Health, evasion and death come from
 * the sibling CommonBehavior.
 */
using UnityEngine;

public class EnemyClampBehavior : MonoBehaviour {

	private int betweenShots = 4;
	private float fireRate; // determines the length of the pause after the 4th shot
	private float fireRateBetween; // determines the length of the pause between shot 1-2-3

	public Transform shotSpawn1;
	public Transform shotSpawn2;
		
	private float nextFire;
	
	private int burstShot; //determines position (1-2-3-4)
	
	private bool readyToFire;
	public float clampMaxRotation;
	public float lockOnMin;
	
	CommonBehavior cb;
	
	public GameObject shotCharge;
	
	private GameObject player;
	
	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
		
		GameValues.gv.activeEnemies.Add(this.gameObject);
		
		cb = this.gameObject.GetComponent< CommonBehavior >();
		cb.health = GameValues.gv.e_EnemyClamp_health;
		cb.speed = GameValues.gv.e_EnemyClamp_speed;
		
		cb.common_init(GameValues.gv.evasionFactor_EnemyClamp, 100, 150, 300, 400, 0.6f, 
							GameValues.gv.m_EnemyClamp, GameValues.gv.e_EnemyClamp_health);
		
		fireRate = GameValues.gv.e_EnemyClamp_fireRate;
		fireRateBetween = GameValues.gv.e_EnemyClamp_fireRateBetween;
	}
	
	void Update () {
		move();
		turnToPlayer();
		shoot();
	}
	
	void move() {
		
		if (!cb.dead) {		//if not dead
		
			Vector3 heading = new Vector3(0, 0, -1);
			
			if (cb.ecd <= 0) {
				rigidbody.velocity = heading * cb.speed;
			} else {
				// While ecd is positive, the evasion push from CommonBehavior is added to the
				// heading before scaling by speed.
				rigidbody.velocity = (heading + cb.evasionOverride) * cb.speed; //override move behavior
			}
		}
	}
	
	void turnToPlayer() {
		
		if (!cb.dead && player != null) {	// if not dead
			
			Vector3 pPos = player.transform.position; //operate on separate vector
	
			Vector3 v = pPos - transform.position;
	
			Quaternion rotationToPlayer = Quaternion.LookRotation(v);
			// Zeroing the x and z components keeps only the yaw part, so the clamp turns while
			// staying level.
			rotationToPlayer.x = 0; rotationToPlayer.z = 0;
			
			// Turns at most clampMaxRotation degrees per Update call.
			Quaternion slerpRot = Quaternion.RotateTowards(transform.rotation, rotationToPlayer, clampMaxRotation);
			
			slerpRot.x = 0; slerpRot.z = 0;
			
			rigidbody.rotation = slerpRot;
			
			float angle = Vector3.Angle(v, transform.forward);
			
			// readyToFire is true while the player lies within lockOnMin degrees of the nose.
			if (Mathf.Abs(angle) < lockOnMin) {
				readyToFire = true;
			} else { 
				readyToFire = false;
			}
		}
	}
	
	void shoot() {
		
		// No firing once the ship is below z = −7.
		bool pastBottom = transform.position.z < -7;
		
		if (!cb.dead && Time.time > nextFire && !pastBottom) {	//if not dead
			
			// A burst starts only when locked on and idle; once started it runs all four shots
			// even if the lock is lost.
			if (readyToFire && burstShot == 0) {
				burstShot = 1; 
			}
			
			
			if (burstShot > 0) {
				Quaternion shotRotation = transform.rotation * Quaternion.Euler(-90, 0, 0);
				
				Instantiate(shotCharge, shotSpawn1.position, shotRotation);
				Instantiate(shotCharge, shotSpawn2.position, shotRotation);
				
				cb.shootSound();
				
				// Shots 1–3 are followed by 1/fireRateBetween and shot 4 by 1/fireRate; e.g.
				// fireRateBetween 5 and fireRate 0.5 give 0.2 s gaps, then a 2 s pause.
				if (burstShot < betweenShots) {
					nextFire = Time.time + 1/fireRateBetween;
					burstShot += 1; 
				} else {
					nextFire = Time.time + 1/fireRate;
					
					burstShot = 0;
				}
				
			}

		}
	}
	
	
	
	void OnTriggerEnter(Collider other) {
		cb.common_OnTriggerEnter(other);
		adjustDarkness();
	}
	
	/// <summary>
	/// Re-running evade on each overlap step keeps ecd refreshed while another enemy stays inside.
	/// </summary>
	void OnTriggerStay(Collider other) {
		cb.evade(other);
	}
	
	void adjustDarkness() {
		Transform cProto = transform.FindChild("vehicle_enemyShip");
		
		float darkValue = 0.3f;
		
		// Dead tints only the first material to 0.3; alive tints every material from 1 at full
		// health toward 0.5.
		if (cb.dead) {
			cProto.renderer.material.SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
		} else {
			int maxHealth = GameValues.gv.e_EnemyClamp_health;
			int health = cb.health;
			
			darkValue = 1f - ((float)(maxHealth - health)/maxHealth * 0.5f);
			
			for (int i = 0; i < cProto.renderer.materials.Length; i++) {
				cProto.renderer.materials[i].SetColor("_Color", new Color(darkValue, darkValue, darkValue, 1));
			}
		}
	}
}
