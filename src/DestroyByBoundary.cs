/*
 * Destroys every non-player object that leaves this trigger and drops it from the active enemy
 * list.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour {
	
	GameValues gv;
	
	void Start() {
		gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent< GameValues >();
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag != "Player") {
			Destroy(other.gameObject);
			gv.activeEnemies.Remove(other.gameObject);
		}
	} 
}
