/*
 * Steers a player rocket toward enemies listed in GameValues.activeEnemies. Start finds the
 * GameValues object and copies the player's yaw. FixedUpdate flies straight until warmupTime has
 * passed; after that it clears the target each step, picks a new one according to
 * SavedValues.sv.cp_missileTarget (0 nearest, 1 highest maxHealth, 2 lowest maxHealth, ties broken
 * by distance) and turns toward it. When rocketLifetime runs out or destroyRocket is called from
 * outside, the rocket stops, loses its Cylinder and Flame children and is destroyed after
 * trailLifetime.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mover_Rocket : MonoBehaviour
{
	private GameValues gv;

	public float rocketSpeed;
	public float rocketAcceleration;
	public float rocketMaxRotation;
	
	public float rocketLifetime;
	public float trailLifetime;

	public float warmupTime;
	/// <summary>
	/// Time.time at Start; both warmupTime and rocketLifetime are measured from it.
	/// </summary>
	private float spawnTime;

	/// <summary>
	/// Public so Mover_Rocket_Enemy can skip rockets that have already hit something.
	/// </summary>
	public bool dead = false;

	//no target initially as we loose it when target dies
	private GameObject bestTarget;

	//preselect to always prefer the closest of target priority
	private List<GameObject> preSelect;

	//starting speed
	private float currentSpeed = 40f * 0.0425f;
	
	void Awake ()
	{
		// Created in Awake so the list exists before the first FixedUpdate clears it.
		preSelect = new List<GameObject>();
	}
	
	void Start ()
	{
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();

		//set time at spawn so we know when to exit the loop
		spawnTime = Time.time;

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Vector3 playerAngles = player.transform.eulerAngles;
		
		// Only the player's yaw is copied, so the rocket starts level on the player's heading.
		rigidbody.rotation = Quaternion.Euler (0, playerAngles.y, 0);


	}

	void FixedUpdate ()
	{
		// After rocketLifetime this branch runs every step, but destroyRocket returns at once once
		// dead is set.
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
					//reset before each shot
					bestTarget = null;
					// The target is chosen anew each step, so a destroyed target is replaced by
					// the next match.
					preSelect.Clear();

					//what enemy to target
					int mTarget = SavedValues.sv.cp_missileTarget;

					// Any value other than 0, 1 or 2 leaves bestTarget null, and the rocket keeps
					// flying straight.
					if (mTarget == 0)
					{
						homingClosest();
					}
					else if (mTarget == 1)
					{
						homingToughest();
					}
					else if (mTarget == 2)
					{
						homingWeakest();
					}
					moveToTarget();
				}
			}
		}
	}

	private void moveStraight()
	{
		applyVelocity(transform.forward);
	}

	private void homingClosest()
	{
		for (int i = 0; i < gv.activeEnemies.Count; i++)
		{
			if (gv.activeEnemies[i] != null)
			{
				if (bestTarget == null)
				{
					bestTarget = gv.activeEnemies[i];

				}
				else
				{
					Vector3 tempTarget = gv.activeEnemies[i].transform.position - transform.position;
					Vector3 alreadyFound = bestTarget.transform.position - transform.position;
					
					// Strict less-than keeps the earlier entry when two enemies are equally far
					// away.
					if (tempTarget.magnitude < alreadyFound.magnitude)
					{
						bestTarget = gv.activeEnemies[i];
					}
				}
			}
		}
	}

	private void homingToughest()
	{
		// The first pass finds the highest maxHealth; because it starts at 0, enemies with a
		// negative value are never picked.
		int record = 0;
		for (int i = 0; i < gv.activeEnemies.Count; i++)
		{
			if (gv.activeEnemies[i] != null)
			{
				CommonBehavior cb = gv.activeEnemies[i].GetComponent<CommonBehavior>();
				if(cb != null)
				{
					int maxHealthOfEnemy = cb.maxHealth;
					if (maxHealthOfEnemy > record)
					{
						record = maxHealthOfEnemy;
					}
				}
			}
		}
		// The second pass collects every enemy tied at that maximum, and homingClosestPS picks the
		// nearest of them.
		for (int i = 0; i < gv.activeEnemies.Count; i++)
		{
			if (gv.activeEnemies[i] != null)
			{
				CommonBehavior cb = gv.activeEnemies[i].GetComponent<CommonBehavior>();
				if(cb != null)
				{
					int maxHealthOfEnemy = cb.maxHealth;
					if (maxHealthOfEnemy == record)
					{
						preSelect.Add(gv.activeEnemies[i]);
					}
				}
			}
		}
		homingClosestPS();
	}

	private void homingWeakest()
	{
		// -1 marks that no value has been seen yet, so the first enemy sets the record. Example:
		// maxHealth 10, 25, 10 gives a record of 10, both 10s are preselected and the nearer one
		// wins.
		int record = -1;
		for (int i = 0; i < gv.activeEnemies.Count; i++)
		{
			if (gv.activeEnemies[i] != null)
			{
				CommonBehavior cb = gv.activeEnemies[i].GetComponent<CommonBehavior>();
				if(cb != null)
				{
					int maxHealthOfEnemy = cb.maxHealth;
					if (maxHealthOfEnemy < record || record == -1)
					{
						record = maxHealthOfEnemy;
					}
				}
			}
		}
		for (int i = 0; i < gv.activeEnemies.Count; i++)
		{
			if (gv.activeEnemies[i] != null)
			{
				CommonBehavior cb = gv.activeEnemies[i].GetComponent<CommonBehavior>();
				if(cb != null)
				{
					int maxHealthOfEnemy = cb.maxHealth;
					if (maxHealthOfEnemy == record)
					{
						preSelect.Add(gv.activeEnemies[i]);
					}
				}
			}
		}
		homingClosestPS();
	}

	private void homingClosestPS()
	{
		// Null entries are skipped; with an empty list bestTarget stays null.
		for (int i = 0; i < preSelect.Count; i++)
		{
			if (preSelect[i] != null)
			{
				if (bestTarget == null)
				{
					bestTarget = preSelect[i];
					
				}
				else
				{
					Vector3 tempTarget = preSelect[i].transform.position - transform.position;
					Vector3 alreadyFound = bestTarget.transform.position - transform.position;
					
					if (tempTarget.magnitude < alreadyFound.magnitude)
					{
						bestTarget = preSelect[i];
					}
				}
			}
		}
	}


	private void moveToTarget()
	{
		if (bestTarget != null) 
		{
			Vector3 bestTargetPosition = bestTarget.transform.position;
			//set y to zero cause enemies may move on height
			bestTargetPosition.y = 0;
			//direction
			Vector3 dir = bestTargetPosition - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation (dir);
			// The turn is capped at rocketMaxRotation degrees per physics step.
			Quaternion toRotate = Quaternion.RotateTowards (transform.rotation, targetRotation, rocketMaxRotation);
			rigidbody.rotation = toRotate;
			applyVelocity(transform.forward);
		} else 
		{
			applyVelocity(transform.forward);
		}
	}

	private void applyVelocity(Vector3 v)
	{
		// Speed starts at 40 × 0.0425 = 1.7 and grows by rocketAcceleration each physics step
		// while it is below rocketSpeed.
		if (currentSpeed < rocketSpeed)
		{
			currentSpeed = currentSpeed + rocketAcceleration;
		}
		Mathf.Clamp(currentSpeed, 0, rocketAcceleration);
		rigidbody.velocity = v * currentSpeed;
	}

	//called by Mover_Bolt.OnTriggerEnter
	public void destroyRocket()
	{
		// The dead guard makes repeat calls do nothing, so the children are destroyed only once.
		if (!dead) 
		{
			dead = true;
			rigidbody.velocity = new Vector3 (0, 0, 0);
			//childerns in ROCKETDOWN
			Transform cylinderTransform = transform.FindChild ("Cylinder");
			Transform flameTransform = transform.FindChild ("Flame");
			
			//disable collider
			collider.enabled = false;
			Destroy (cylinderTransform.gameObject);
			Destroy (flameTransform.gameObject);
			
			// The rocket object itself lingers for trailLifetime seconds after its body and flame
			// are removed.
			Destroy (gameObject, trailLifetime);
		}
	}
}
