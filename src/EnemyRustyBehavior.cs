/*
 * Drives one enemy that flies straight along its forward axis, fires a pair of rockets at a fixed
 * rate and tracks its own health. Trigger contacts with bolts and rockets lower that health. At
 * zero the ship is marked dead, stops steering and shooting, and tumbles under gravity until it
 * touches ground or terrain, where it is destroyed. After each handled contact the model is tinted
 * darker in proportion to the damage taken.
 */
using UnityEngine;

public class EnemyRustyBehavior : MonoBehaviour {
	public		float		speed;
	public 		float		fireRate;
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	private float nextFire;
	
	public	GameObject explosionHitBolt;
	public	GameObject explosionHitRocket;
	public	GameObject explosionDeath;
	public	GameObject	explosionGroundHit;
	public	GameObject shotRocket;
	public	GameObject playerExplosion;
	
	public	bool	particlesHit;				// show particle when hit?
	public	bool particlesOther;  // show colission particles upon death an ground colission?
	
	public int		startHealth;
	private int		health;
	public bool		dead;
	
	void Start()
	{
		// Health is copied from the inspector value once, so startHealth afterwards only scales
		// the damage tint.
		health = startHealth;
	}
	
	// Update is called once per fixed framerate frame
	void FixedUpdate () {
		move ();
		shoot ();
	}
	
	void move()
	{
		if(!dead)
		{
			rigidbody.velocity = transform.forward * speed;
		}
	}
	
	void shoot()
	{
		if(!dead && Time.time > nextFire){
			// The interval is the reciprocal of the rate: a fireRate of 2 gives one volley every
			// 0.5 seconds.
			nextFire = Time.time + (1/fireRate);
			Quaternion newRotation = Quaternion.Euler (180, 0, 90);
			Instantiate (shotRocket, shotSpawn1.position, newRotation);
			Instantiate (shotRocket, shotSpawn2.position, newRotation);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Only an object tagged EnemyRusty reacts, and a boundary contact returns early, which
		// also skips the tint update.
		if(tag == "EnemyRusty")
		{
			if(!dead)
			{
				if(other.tag == "Boundary")
				{
					return;
				}
				
				if(other.tag == "Shot_Bolt")
				{
					Destroy (other.gameObject);
					health -= 1;
				}
				if(other.tag == "Shot_Rocket")
				{
					Mover_Rocket mr = other.GetComponent<Mover_Rocket>();
					// A rocket counts only while it is not already dead, so one rocket cannot deal
					// its five damage twice.
					if(!mr.dead)
					{
						mr.destroyRocket ();
						health -= 5;
					}
				}
				
				// The killing hit spawns the death explosion instead of a hit effect, and hit
				// effects appear only while health stays above zero.
				if(health <= 0)
				{
					dead = true;
					if(particlesOther)
					{
						Instantiate (explosionDeath, transform.position, transform.rotation);
					}
					deathTumble (other);
				}
				else if(health > 0 && other.tag == "Shot_Bolt")
				{
					if(particlesHit)
					{
						Instantiate (explosionHitBolt, other.transform.position, transform.rotation);
					}
				}
				else if(health > 0 && other.tag == "Shot_Rocket")
				{
					if(particlesHit)
					{
						Instantiate (explosionHitRocket, other.transform.position, transform.rotation);
					}
				}
			}
			else
			{
				if(other.tag == "Boundary_Ground" || other.tag == "Terrain")
				{
					if(particlesOther)
					{
						Instantiate (explosionGroundHit, transform.position, transform.rotation);
					}
					Destroy (gameObject);
				}
			}
			
			adjustDarkness();
		}
	}
	
	void deathTumble(Collider other)
	{
		// Integer Random.Range excludes its upper bound, giving a push of 20 to 29 and a torque
		// factor of 0.8 to 1.1. The force points away from the collider that caused the death.
		float pushFactor = Random.Range(20,30);
		float torqueFactor = 0.1f * Random.Range(8,12);
		Vector3 dir = other.transform.position - transform.position;
		rigidbody.useGravity = true;
		rigidbody.AddForce(-dir*pushFactor);
		
		Vector3 tr = new Vector3(dir.x*0.2f,0,dir.z);
		
		rigidbody.AddTorque(-tr*torqueFactor, ForceMode.Impulse);
	}
	
	void adjustDarkness()
	{
		Transform vehicle = transform.FindChild("ShmupShip_Hades");
		float col = 0.4f;
		if(dead)
		{
			vehicle.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
		else
		{
			// Float copies keep the ratio from being integer division. For example, start 10 and
			// health 6 give 1 - 0.4*0.5 = 0.8, while a dead ship uses a fixed 0.4.
			float startHealth = this.startHealth;
			float curHealth = health;
			col = 1f-((startHealth-curHealth)/startHealth)*0.5f;
			vehicle.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
	}
}
