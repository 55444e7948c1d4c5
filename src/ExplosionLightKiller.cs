/*
 * Removes its GameObject 0.15 seconds after it starts.
 */
using UnityEngine;

public class ExplosionLightKiller : MonoBehaviour
{
	void Start ()
	{
		Destroy (gameObject, 0.15f);
	}
}
