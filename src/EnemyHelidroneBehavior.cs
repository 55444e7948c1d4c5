using UnityEngine;

/// <summary>
/// Helidrone enemy: flies toward -Z, slides toward the player's X, spins its rotors and fires
/// paired bolts in bursts when roughly under the player.
/// </summary>
public class EnemyHelidroneBehavior : MonoBehaviour {
	// common variables
	public	GameObject	shotBolt;
	private GameObject	target;
	private float	maxShift;				// maximium +/- movement allowed for ship
	
	// common global variables
	private GameValues	gv;					// script containing game values
	private CommonBehavior cb;				// common script shared with different objects/enemies
	
	//rotation of rotors
	private Transform rotor_left;
	private Transform rotor_right;
	float rotMax = 45.0f;					// max "roll" angle
	float rot;								// rotation offset for roll effect
	
	//shooting
	float	fireRate;
	float	fireRateBetween;
	int		fireShotNumber;
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	float nextFire;
	int shotPos = 0;
	float shotRange;

	
	void Awake()
	{
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
		gv.activeEnemies.Add(gameObject);			// add current gameObject to activeEnemies list
		cb = gameObject.GetComponent<CommonBehavior>();
		
		// set common enemy variables
		cb.health					= gv.e_EnemyHelidrone_health;
		cb.speed					= gv.e_EnemyHelidrone_speed;
		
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
			gv.evasionFactor_EnemyHelidrone,
			100,
			150,
			15,
			20,
			0.7f,
			gv.m_EnemyHelidrone,
			gv.e_EnemyHelidrone_health
		);
		
		// enemy fighter specific values
		maxShift				= gv.e_EnemyHelidrone_shiftSpeed;
		fireRate				= gv.e_EnemyHelidrone_fireRate;
		fireRateBetween			= gv.e_EnemyHelidrone_fireRateBetween;
		fireShotNumber			= gv.e_EnemyHelidrone_fireShotNumber;
		shotRange				= gv.e_EnemyHelidrone_shotRange;
	}
	
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag ("Player");
		rotor_left = transform.FindChild ("rotor_left");
		rotor_right = transform.FindChild ("rotor_right");
	}
	
	// Update is called once per fixed framerate frame
	void FixedUpdate () {
		// Movement is skipped without a player, but rotors, tilt and shooting still run while
		// alive.
		if(target != null)
		{
			moveToTarget();
		}
		if(!cb.dead)
		{
			rotateBlades ();
			tilt ();
			shoot ();
		}
	}
	
	void moveToTarget()
	{
		if(!cb.dead)
		{
			// move in direction of player
			float xDist = target.transform.position.x - transform.position.x;
			// X offset is clamped to ±1 before scaling, so beyond one unit the slide speed is
			// always maxShift.
			if(xDist > 1)
			{
				xDist = 1;
			}
			else if(xDist <-1)
			{
				xDist = -1;
			}
			
			xDist *= maxShift;
			
			// Forward motion is fixed along -Z at cb.speed rather than along the facing.
			Vector3 dir = new Vector3(xDist, 0, -cb.speed);
			
			if(cb.ecd <= 0)
			{
				rigidbody.velocity = dir;
			}
			else
			{
				// Evasion is scaled by the current speed, so it keeps the same strength relative
				// to movement.
				rigidbody.velocity = dir + (cb.evasionOverride * dir.magnitude);
			}
		}
	}
	
	void tilt()
	{
		float rotAim = 0;
		
		if(rigidbody.velocity.x > maxShift*0.4f){
			rotAim = rotMax;
		}
		else if(rigidbody.velocity.x < -(maxShift*0.4f)){
			rotAim = -rotMax;
		}
		rot = Mathf.Lerp(rot, rotAim, 0.05f);
		// Rotation is rebuilt each step from a fixed 180-degree yaw plus roll, so the drone always
		// faces -Z.
		transform.rotation = Quaternion.Euler(0.0f, 180.0f, rot);
	}
	
	void shoot()
	{
		if (target != null && !cb.dead && Time.time > nextFire)
		{			
			// Shots are fired only when the player is within shotRange on the X axis; the Z
			// distance is ignored.
			if(Mathf.Abs(target.transform.position.x - transform.position.x) < shotRange)
			{
				Quaternion newRotTo = Quaternion.Euler(270, 270, 270);
				
				cb.shootSound();
				Instantiate (shotBolt, shotSpawn1.position, newRotTo);
				Instantiate (shotBolt, shotSpawn2.position, newRotTo);
				
				// Each burst fires fireShotNumber + 1 pairs, since the counter starts at 0 and the
				// last pair also fires before the long pause.
				if(shotPos < fireShotNumber)
				{
					nextFire = Time.time + (1/fireRateBetween);
					shotPos += 1;
				}
				else
				{
					nextFire = Time.time + (1/fireRate);
					shotPos = 0;
				}
			}
		}
		
	}
	
	void rotateBlades()
	{
		// Rotors turn a fixed 20 degrees per physics step, so visual spin speed depends on the
		// fixed timestep.
		rotor_left.transform.Rotate (20,0,0);
		rotor_right.transform.Rotate (20,0,0);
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
		Transform droneBase = transform.FindChild("Drone");
		float col = 0.3f;
		if(cb.dead)
		{
			droneBase.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
		else
		{
			float startHealth = gv.e_EnemyHelidrone_health;
			float curHealth = cb.health;
			// Brightness goes from 1 at full health to 0.5 at zero; dead drones use 0.3.
			col = 1f-((startHealth-curHealth)/startHealth)*0.5f;
			droneBase.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
	}
}
