/*
 * Sets shot velocity by tag. A "Shot_Bolt" gets a fixed velocity along world +z once in Start; a
 * "Shot_Rocket" starts the same way, then every physics step picks the nearest object tagged
 * "SuicideBot" and turns toward it, or flies along +z if there is none.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
	public float boltSpeed;
	public float rocketSpeed;
	public float rocketMaxRotation;

	void Start ()
	{
		if (tag == "Shot_Bolt") 
		{
			rigidbody.velocity = new Vector3 (0, 0, boltSpeed);
		}

		if (tag == "Shot_Rocket") 
		{
			rigidbody.velocity = new Vector3 (0, 0, rocketSpeed);
		}
	}
	
	void FixedUpdate ()
	{
		if (tag == "Shot_Rocket") 
		{
			GameObject target = null;
			GameObject[] enemies = GameObject.FindGameObjectsWithTag ("SuicideBot");
			for (int i = 0; i < enemies.Length; i++)
			{
				if (target == null)
				{
					target = enemies[i];
				}
				else
				{
					Vector3 tempTarget = enemies[i].transform.position - transform.position;
					Vector3 alreadyFound = target.transform.position - transform.position;
					
					// Strict less-than keeps the earlier of two equally distant objects.
					if (tempTarget.magnitude < alreadyFound.magnitude)
					{
						target = enemies[i];
					}
				}
			}
			if (target != null) 
			{
				Vector3 bestTargetPosition = target.transform.position - transform.position;
				Quaternion targetRotation = Quaternion.LookRotation (bestTargetPosition);
				// The turn is capped at rocketMaxRotation degrees per physics step, then velocity
				// is set along transform.forward at rocketSpeed.
				rigidbody.rotation = Quaternion.RotateTowards (transform.rotation, targetRotation, rocketMaxRotation);
				rigidbody.velocity = transform.forward * rocketSpeed;
			}
			else
			{
				rigidbody.velocity = new Vector3 (0, 0, rocketSpeed);
			}
		}
	}
}
