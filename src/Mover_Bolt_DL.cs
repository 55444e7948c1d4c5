/*
 * Velocity follows the object's own up axis, so the spawn rotation sets the direction.
 */
using UnityEngine;

public class Mover_Bolt_DL : MonoBehaviour
{
	public float boltDiagonalSpeed;

	void Start ()
	{
		rigidbody.velocity = transform.up * boltDiagonalSpeed;
	}
}
