/*
 * Enemy rocket that, after warmupTime, turns in the horizontal plane toward the Player-tagged
 * object and accelerates up to rocketSpeed. Player bolts, player rockets and laserHit subtract the
 * damage values from GameValues. At zero health it plays an explosion and is destroyed at once,
 * while reaching rocketLifetime only stops it and removes its Cylinder and Flame children before
 * it is destroyed after trailLifetime. AudioController, GameValues and the player are looked up by
 * tag in Awake.
 */
using System.Linq;
using UnityEngine;

public class Mover_Rocket_Enemy : MonoBehaviour
{
	private GameValues gv;

	//these effects have to be the same as in Enemy.cs
	public GameObject explosionHitBolt;
	public GameObject explosionHitRocket;
	public GameObject explosionDeath;

	public float rocketSpeed;
	public float rocketAcceleration;
	public float rocketMaxRotation;
	
	public float rocketLifetime;
	public float trailLifetime;
	
	public float warmupTime;
	public int startHealth;
	private int health;

	private float spawnTime;

	public bool dead = false;

	private GameObject player;

	//starting speed
	private float currentSpeed = 40f * 0.0425f;
	
	AudioController ac;

	void Awake ()
	{
		ac = GameObject.FindGameObjectWithTag("AudioController").GetComponent<AudioController>();
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
		
		//set time at spawn so we know when to exit the loop
		spawnTime = Time.time;
		
		// Health and spawnTime are set in Awake, so the lifetime counts from creation.
		health = startHealth;
		// Cached once; if the player is destroyed, the rocket keeps its last heading.
		player = GameObject.FindGameObjectWithTag("Player");
	}

	void FixedUpdate ()
	{
		if (Time.time - spawnTime > rocketLifetime)
		{
			destroyRocket();
		} 
		else 
		{
			if (!dead)
			{
				if (Time.time - spawnTime < warmupTime)
				{
					moveStraight();
				} 
				else 
				{
					homing();
				}
			}
		}
	}

	private void moveStraight()
	{
		applyVelocity(transform.forward);
	}

	private void homing()
	{
		if (player != null) 
		{
			Vector3 bestTargetPosition = player.transform.position;
			Vector3 dir = bestTargetPosition - transform.position;
			//set y to zero cause enemies may move on height
			dir.y = 0;
			// dir has no vertical part, so this is a turn about y only.
			Quaternion targetRotation = Quaternion.LookRotation (dir);
			// Zeroing x and z keeps only the yaw parts of each quaternion, holding the rocket
			// level.
			targetRotation.x = 0;
			targetRotation.z = 0;
			Quaternion toRotate = Quaternion.RotateTowards (transform.rotation, targetRotation, rocketMaxRotation);
			toRotate.x = 0;
			toRotate.z = 0;
			rigidbody.rotation = toRotate;
			applyVelocity(transform.forward);
		} else 
		{
			applyVelocity(transform.forward);
		}
	}

	private void applyVelocity(Vector3 v)
	{
		if (currentSpeed < rocketSpeed)
		{
			currentSpeed = currentSpeed + rocketAcceleration;
		}

		// The clamp keeps speed at or below rocketSpeed: from 1.7, with acceleration 1 and
		// rocketSpeed 5, it goes 2.7, 3.7, 4.7, then 5.
		currentSpeed = Mathf.Clamp(currentSpeed, 0, rocketSpeed);
		rigidbody.velocity = v * currentSpeed;
	}

	//called by Mover_Bolt.OnTriggerEnter
	public void destroyRocket()
	{
		if (!dead) 
		{
			dead = true;
			rigidbody.velocity = new Vector3 (0, 0, 0);
			//childerns in ROCKETDOWN
			Transform cylinderTransform = transform.FindChild ("Cylinder");
			Transform flameTransform = transform.FindChild ("Flame");
			
			Destroy (cylinderTransform.gameObject);
			Destroy (flameTransform.gameObject);
			
			Destroy (gameObject, trailLifetime);
		}
	}

	//same as in Enemy
	void OnTriggerEnter (Collider other)
	{
		if (!dead)
		{
			//touched by bolts and other rockets
			if (other.tag == "Shot_Bolt")
			{
				// A bolt is consumed on contact.
				Destroy(other.gameObject);
				health = health - gv.getBoltDamage();
			}
			
			if (other.tag == "Shot_Rocket")
			{
				Mover_Rocket mr = other.GetComponent<Mover_Rocket>();
				// Only a live player rocket deals damage, and destroyRocket marks it dead so it
				// cannot hit twice.
				if (!mr.dead)
				{
					mr.destroyRocket();
					health = health - gv.getRocketDamage();
				}
			}
			
			// Health is checked after both damage paths; with startHealth 10, five bolts (5 × 2)
			// or one rocket plus one bolt (8 + 2) destroy it.
			if (health <= 0)
			{
				ac.playEnemyExplosion();
				dead = true;
				Instantiate(explosionDeath, transform.position, transform.rotation);
				Destroy(gameObject);
			} 
			else if (health > 0 && other.tag == "Shot_Bolt")
			{
				ac.playEnemyHit();
				Instantiate(explosionHitBolt, other.transform.position, transform.rotation);
			}
			else if (health > 0 && other.tag == "Shot_Rocket")
			{
				// A rocket hit shows an effect but plays no hit sound.
				Instantiate(explosionHitRocket, other.transform.position, transform.rotation);
			}
		}
	}

	//called by Mover_Bolt_Charge from Fire_Charge
	public void laserHit(Vector3 hitPoint)
	{
		if (!dead)
		{
			health = health - gv.getChargeDamage();
			// Each charge hit removes 50 health; execution continues after a kill, so the hit
			// sound and the four hit effects below still play.
			if (health <= 0)
			{
				ac.playEnemyExplosion();
				dead = true;
				Instantiate(explosionDeath, transform.position, transform.rotation);
				Destroy(gameObject);
			}
			ac.playEnemyHit();
			Instantiate(explosionHitBolt, hitPoint, transform.rotation);
			Instantiate(explosionHitBolt, hitPoint, transform.rotation);
			Instantiate(explosionHitBolt, hitPoint, transform.rotation);
			Instantiate(explosionHitBolt, hitPoint, transform.rotation);
		}
	}
}
