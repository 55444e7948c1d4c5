/*
 * Fires at 45° between +x and +z; the normalized vector keeps the speed at boltDiagonalSpeed.
 */
using UnityEngine;

public class Mover_Bolt_DR : MonoBehaviour
{
	public float boltDiagonalSpeed;

	void Start ()
	{
		Vector3 direction = new Vector3 (1, 0, 1);
		direction.Normalize();
		rigidbody.rotation = Quaternion.Euler (90, 45, 0);
		rigidbody.velocity = direction * boltDiagonalSpeed;
	}
}
