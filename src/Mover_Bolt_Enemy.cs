/*
 * Sends the bolt along its own down axis, so the spawn rotation sets its direction.
 */
using UnityEngine;

public class Mover_Bolt_Enemy : MonoBehaviour
{
	public float boltSpeed;
	
	void Start ()
	{
		rigidbody.velocity = -transform.up * boltSpeed;
	}
}
