/*
 * Launches the charge bolt along world +z at boltSpeed, pitched 90° about x.
 */
using UnityEngine;

public class Mover_Bolt_Charge : MonoBehaviour
{
	public float boltSpeed;
	
	void Start ()
	{
		Vector3 direction = new Vector3 (0, 0, 1);
		rigidbody.rotation = Quaternion.Euler (90, 0, 0);
		rigidbody.velocity = direction * boltSpeed;
	}

}
