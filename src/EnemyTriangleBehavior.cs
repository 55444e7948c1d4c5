using UnityEngine;

/// <summary>
/// Triangle enemy: flies along its facing and fires a single bolt at a fixed rate.
/// </summary>
public class EnemyTriangleBehavior : MonoBehaviour {
	
	//shooting
	float fireRate;
	public Transform shotSpawn;
	float nextFire;
	
	// common variables
	private GameValues gv;					// script containing game values
	private CommonBehavior cb;				// common script shared with different objects/enemies
	
	public	GameObject shotBolt;
	
	void Awake()
	{
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
		gv.activeEnemies.Add(gameObject);			// add current gameObject to activeEnemies list
		cb = gameObject.GetComponent<CommonBehavior>();
		
		// set common enemy variables
		cb.health = gv.e_enemyTriangle_health;
		cb.speed = gv.e_enemyTriangle_speed;
		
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
			gv.evasionFactor_EnemyTriangle,
			200,
			300,
			300,
			600,
			0.6f,
			gv.m_EnemyTriangle,
			gv.e_enemyTriangle_health
		);
		
		// enemy fighter specific values
		fireRate = gv.e_enemyTriangle_fireRate;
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
			// While the evasion countdown runs, the evasion vector is added to the facing before
			// scaling by speed.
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
		if(!cb.dead && Time.time > nextFire)
		{
			// One bolt every 1/fireRate seconds; e.g. fireRate 2 gives a shot every 0.5 s.
			nextFire = Time.time + (1/fireRate);
			Quaternion newRotation = Quaternion.Euler (270, 270, 270);
			cb.shootSound();
			Instantiate (shotBolt, shotSpawn.position, newRotation);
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
	
	void adjustDarkness()
	{
		float col = 0.4f;
		if(cb.dead)
		{
			renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
		else
		{
			float startHealth = gv.e_enemyTriangle_health;
			float curHealth = cb.health;
			// Brightness goes from 1 at full health to 0.5 at zero; dead uses 0.4.
			col = 1f-((startHealth-curHealth)/startHealth)*0.5f;
			renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
	}
}
