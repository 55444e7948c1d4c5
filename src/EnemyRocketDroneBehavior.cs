using UnityEngine;

/// <summary>
/// Rocket drone: flies along its facing and fires paired rockets at a fixed rate.
/// </summary>
public class EnemyRocketDroneBehavior : MonoBehaviour {
	
	//shooting
	float fireRate;
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	float nextFire;
	
	// common variables
	private GameValues gv;					// script containing game values
	private CommonBehavior cb;				// common script shared with different objects/enemies
	
	public	GameObject shotRocket;
	
	void Awake()
	{
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
		gv.activeEnemies.Add(gameObject);			// add current gameObject to activeEnemies list
		cb = gameObject.GetComponent<CommonBehavior>();
		
		// set common enemy variables
		cb.health = gv.e_EnemyRocketDrone_health;
		cb.speed = gv.e_EnemyRocketDrone_speed;
		
		/*	evasionOverriderd	= Evasion override radius
			minForce			= minimum impact force for impact evasion
			maxForce			= maximum impact force for impact evasion
			minTorque			= minimum impact force for impact evasion
			maxTorque			= maximum impact force for impact evasion
			grvMagn				= move towards gravity magnitude
			emitter				= sound emitter
			startHealth			= initial enemy health
		*/
		cb.common_init(
			gv.evasionFactor_EnemyRocketdrone,
			150,
			200,
			3,
			4,
			1f,
			gv.m_EnemyRocketdrone,
			gv.e_EnemyRocketDrone_health
		);
		
		// enemy fighter specific values
		fireRate = gv.e_EnemyRocketDrone_fireRate;
	}
	
	// Update is called once per frame
	void Update () {
		move ();
		shoot ();
	}
	
	void move()
	{
		if(!cb.dead)
		{
			if(cb.ecd <= 0)
			{
				rigidbody.velocity = transform.forward * cb.speed;
			}
			else
			{
				rigidbody.velocity = (transform.forward + cb.evasionOverride) * cb.speed;
			}
		}
	}
	
	void shoot()
	{	
		// No rockets once the drone has passed z = -7.
		bool behindBoundary = transform.position.z < -7;
		if(!cb.dead && Time.time > nextFire && !behindBoundary)
		{
			// One pair every 1/fireRate seconds; e.g. fireRate 0.25 gives a pair every 4 s.
			nextFire = Time.time + (1/fireRate);
			Quaternion newRotation = Quaternion.Euler (180, 0, 0);
			Instantiate (shotRocket, shotSpawn1.position, newRotation);
			Instantiate (shotRocket, shotSpawn2.position, newRotation);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		cb.common_OnTriggerEnter(other);
		adjustDarkness();
	}
	
	void OnTriggerStay(Collider other)
	{
		cb.evade(other);
	}
	
	/// <summary>
	/// Only the first material darkens on death, while the live-health shading covers all
	/// materials.
	/// </summary>
	void adjustDarkness()
	{
		Transform model = transform.FindChild("model");
		float col = 0.2f;
		if(cb.dead)
		{
			model.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
		else
		{
			float startHealth = gv.e_EnemyRocketDrone_health;
			float curHealth = cb.health;
			col = 1f-((startHealth-curHealth)/startHealth)*0.5f;
			// Live range is 0.8 at full health to 0.3 at zero health, and dead sits lower at 0.2.
			col -= 0.2f;
			for(int i=0; i<model.renderer.materials.Length; i++)
			{
				model.renderer.materials[i].SetColor("_Color", new Color(col,col,col,1));
			}
		}
	}
}
