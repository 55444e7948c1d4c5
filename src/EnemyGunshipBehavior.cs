using UnityEngine;

/// <summary>
/// Gunship enemy: keeps a Z-distance band to the player, drifts sideways, yaws toward the player
/// and fires paired bolts in bursts when lined up.
/// </summary>
public class EnemyGunshipBehavior : MonoBehaviour {
	// common variables
	public GameObject shotBolt;
	private GameObject target;
	private float maxShift;					// maximium +/- movement allowed for ship
	
	// common global variables
	private GameValues gv;					// script containing game values
	private CommonBehavior cb;				// common script shared with different objects/enemies
	
	//rotation of rotors
	private Transform rotor_left;
	private Transform rotor_right;
	float rot;								// rotation offset for roll effect
	float rotMax = 45.0f;					// max "roll" angle
	
	//shooting
	float fireRate;
	float fireRateBetween;
	public Transform shotSpawn1;
	public Transform shotSpawn2;
	float nextFire;
	int shotPos = 1;
	
	//turning and gunshooting
	public float maxRotation;
	public float lockOnMin;					// min angle for shot activation
	bool readyToFire;						// ready to fire - detect of player is in crosshairs; T-activates shooting
	Quaternion newRotation;
	Vector3 newVelocity;
	
	//moving towards player
	public float desiredPlayerDistanceMin;	// desired distance between player and Gunship in Z_axis (min)
	public float desiredPlayerDistanceMax;	// desired distance between player and Gunship in Z_axis (max)
	float vFactor = 1.0f;					// forward factor
	float vStep = 0.05f;					// forward step interval size
	
	// moving sideways
	float vFactorLR = 0;					// left = -1, right = 1, nowhere = 0
	float nextRandomLRchange = 0;			// time at which next LR direction change can occur
	
	// boundaries
	float boundaryX = 10;					// maximum distance from 0 in X axis
	float xBuffer = 2;						// off screen buffer area
	
	/// <summary>
	/// Registers with GameValues in Awake so the enemy is listed before any Start runs; requires an
	/// object tagged GameValues and a CommonBehavior on this object.
	/// </summary>
	void Awake()
	{
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
		gv.activeEnemies.Add(gameObject);			// add current gameObject to activeEnemies list
		cb = gameObject.GetComponent<CommonBehavior>();
		
		// set common enemy variables
		cb.health				= gv.e_EnemyGunship_health;
		cb.speed				= gv.e_EnemyGunship_speed;
		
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
			gv.evasionFactor_EnemyGunship,
			100f,
			150f,
			7f,
			9f,
			0.7f,
			gv.m_EnemyGunship,
			gv.e_EnemyGunship_health
		);
		
		// enemy fighter specific values
		maxShift				= gv.e_EnemyGunship_shiftSpeed;
		fireRate				= gv.e_EnemyGunship_fireRate;
		fireRateBetween		= gv.e_EnemyGunship_fireRateBetween;
	}
	
	// Use this for initialization
	void Start () {
		target = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per fixed framerate frame
	void FixedUpdate () {
		// Nothing is applied once dead or with no player, so the rigidbody keeps its last velocity
		// and physics takes over.
		if(!cb.dead && target != null)
		{
			// Order matters: moveFB assigns newVelocity, moveLR adds to it, turnToPlayer assigns
			// newRotation and tilt multiplies roll onto it before both are applied.
			moveFB();
			moveLR();
			turnToPlayer();
			tilt ();
			shoot ();
			applyToRigidbody();
		}
	}
	
	void moveFB()
	{
		// move towards player in zAxis
		Vector3 dist = target.transform.position - transform.position;

		if(dist.magnitude < desiredPlayerDistanceMin)
		{
			// Speed factor changes in proportion to how far outside the band the ship is; e.g. 3
			// units too close with vStep 0.05 lowers vFactor by 0.15 this step.
			vFactor -= vStep * Mathf.Abs(dist.magnitude-desiredPlayerDistanceMin);
		}
		else if(dist.magnitude > desiredPlayerDistanceMax)
		{
			vFactor += vStep * Mathf.Abs(dist.magnitude-desiredPlayerDistanceMax);
		}

		// Clamped to [-1, 1] so the ship can back away at most at full speed.
		vFactor = Mathf.Clamp (vFactor, -1, 1);
		Vector3 fwd = vFactor * transform.forward;
		
		
		// set new velocity
		if(cb.ecd <= 0)
		{
			newVelocity = ( fwd ) * cb.speed;
		}
		else
		{
			// While the evasion countdown runs, the evasion vector is added to both the forward
			// and sideways parts, so it counts twice in the final velocity.
			newVelocity = ( fwd + cb.evasionOverride ) * cb.speed;
		}	
	}
	
	void moveLR()
	{
		// move left or right or stay
		float xPos = transform.position.x;
		// Direction is only reconsidered every 0.4 s; beyond ±6 on X it is nudged back toward the
		// centre, otherwise it drifts randomly by up to ±0.3.
		if(Time.time > nextRandomLRchange)
		{
			if(xPos < -6)
			{
				vFactorLR -= 0.5f;
			}
			else if(xPos > 6)
			{
				vFactorLR += 0.5f;
			}
			else
			{
				vFactorLR += randomRange(-0.3f,0.3f);
			}
			nextRandomLRchange = Time.time + 0.4f;
		}

		
		// Inside the off-screen buffer (beyond ±8 with the defaults) the side factor is forced to
		// full, overriding the random drift.
		if(xPos < -boundaryX+xBuffer)
		{
			vFactorLR = -1;
		}
		if(xPos > boundaryX-xBuffer){
			vFactorLR = 1;
		}
		
		
		// set new velocity
		vFactorLR = Mathf.Clamp (vFactorLR, -1, 1);
		// The factor of 2 makes full sideways drift twice the forward speed.
		Vector3 sideways = transform.right * vFactorLR * 2f;
		if(cb.ecd <= 0)
		{
			newVelocity = newVelocity + ( sideways ) * cb.speed;
		}
		else
		{
			newVelocity = newVelocity + ( sideways + cb.evasionOverride ) * cb.speed;
		}
	}

	void turnToPlayer()
	{
		Vector3 targetPos = target.transform.position;
		Vector3 dist = targetPos - transform.position;
		
		// rotate towards the player
		Quaternion lookRotation = Quaternion.LookRotation (dist);
		// Zeroing x and z leaves only yaw, so the ship never pitches toward the player; the
		// quaternion is no longer unit length here.
		lookRotation.x = 0;
		lookRotation.z = 0;
		float rotAllowed = maxRotation;
		// maxRotation is a per-FixedUpdate angle in degrees, so turn rate depends on the physics
		// step.
		Quaternion newLookRotation = Quaternion.RotateTowards(transform.rotation, lookRotation, rotAllowed);
		newLookRotation.x = 0;
		newLookRotation.z = 0;
		newRotation = newLookRotation;
		
		// set rotation variables
		float distAngle = Vector3.Angle(dist, transform.forward);
		// Firing is only allowed while the player lies within lockOnMin degrees of the nose.
		readyToFire = Mathf.Abs(distAngle) < lockOnMin;
	}
	
	void tilt()
	{
		float rotAim = 0;
		
		// Roll kicks in only above 40% of maxShift sideways speed and eases 5% of the way per step
		// toward ±45 degrees.
		if(rigidbody.velocity.x > maxShift*0.4f){
			rotAim = rotMax;
		}
		else if(rigidbody.velocity.x < -(maxShift*0.4f)){
			rotAim = -rotMax;
		}
		rot = Mathf.Lerp(rot, rotAim, 0.05f);
		newRotation = newRotation *  Quaternion.Euler(0.0f, 0.0f, rot);
		
	}
	
	void applyToRigidbody()
	{
		rigidbody.rotation = newRotation;
		// Movement is kept in the XZ plane.
		newVelocity.y = 0;				// objects are not permitted to move in y-axis
		rigidbody.velocity = newVelocity;
	}
	
	void shoot()
	{
		//shoot
		if (Time.time > nextFire && readyToFire)
		{
			// A burst is three paired shots spaced by fireRateBetween, then one empty trigger that
			// waits the longer fireRate pause; e.g. fireRate 0.5 gives a 2 s gap.
			if(shotPos <= 3)
			{
				nextFire = Time.time + (1/fireRateBetween);
				Quaternion newRotTo = Quaternion.Euler(270, 0, newRotation.eulerAngles.y);
				cb.shootSound();
                Vector3 ss1 = shotSpawn1.position;
                Vector3 ss2 = shotSpawn2.position;
                // Shots spawn at y = 0 so bolts fly in the play plane regardless of the roll.
                ss1.y = 0;
                ss2.y = 0;
				Instantiate (shotBolt, ss1, newRotTo);
				Instantiate (shotBolt, ss2, newRotTo);
				shotPos += 1;
			}
			else
			{
				nextFire = Time.time + (1/fireRate);
				shotPos = 1;
			}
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
		
		Transform baseBlock = transform.FindChild("gunship_base");
		Transform glass = transform.FindChild("gunship_glass");
		
		float col = 0.3f;
		if(cb.dead)
		{
			baseBlock.renderer.material.SetColor("_Color", new Color(col,col,col,1));
			glass.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
		else
		{
			float startHealth = gv.e_EnemyGunship_health;
			float curHealth = cb.health;
			// Brightness drops linearly from 1 at full health to 0.5 at zero health; e.g. health 5
			// of 10 gives 0.75. Dead ships use a fixed 0.3.
			col = 1f-((startHealth-curHealth)/startHealth)*0.5f;
			baseBlock.renderer.material.SetColor("_Color", new Color(col,col,col,1));
			glass.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
	}
	
	/// <summary>
	/// Uniform random float between the two bounds in either order; returns min when they are
	/// equal.
	/// </summary>
	float randomRange(float min, float max)
	{
		float result = min;
		if(max > min)
		{
			result = Random.value * (max-min);
			result += min;
		}
		else if(max < min)
		{
			result = Random.value * (min-max);
			result+= max;
		}
		
		return result;
	}
}
