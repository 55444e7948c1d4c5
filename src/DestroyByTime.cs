using UnityEngine;

public class DestroyByTime : MonoBehaviour {
	
	/// <summary>
	/// Seconds until this object is destroyed, counted from Start.
	/// </summary>
	public float lifeTime;
	
	void Start () {
        // Destroy the gameObject after lifeTime seconds
        Destroy (gameObject, lifeTime);
    }
	
}
