/*
 * Handles trigger hits for an object tagged SuicideBot, keeping its own health counter that starts
 * from startHealth. While alive, touching the player destroys the player, a bolt costs 1 health, a
 * live rocket costs 5, and reaching zero marks it dead, spawns an optional death effect and throws
 * it into a gravity-driven tumble. Once dead, touching ground or terrain destroys it. After each
 * handled contact the carrier model is re-tinted by health, and particlesHit and particlesOther
 * gate the effects.
 */
using UnityEngine;

public class SuicideBotContact : MonoBehaviour
{
	public GameObject explosionHitBolt;
	public GameObject explosionHitRocket;
	public GameObject explosionDeath;
	public GameObject explosionGroundHit;
	public GameObject playerExplosion;

	public bool particlesHit;
	public bool particlesOther;

	public int startHealth;
	private int health;
	public bool dead=false;

	void Start() {
		health = startHealth;
	}

	void OnTriggerEnter(Collider other) {
		// Compares the GameObject's own tag, so on objects tagged otherwise this component does
		// nothing.
		if (tag == "SuicideBot") {
			if (!dead) {
				if (other.tag == "Boundary") {
					// Boundary contacts return before adjustDarkness, leaving the tint unchanged.
					return;
				}
				
				if (other.tag == "Player") {
					if(particlesOther) {
						Instantiate(playerExplosion, other.transform.position, other.transform.rotation);
					}
					Destroy (other.gameObject);
				}
				
				if (other.tag == "Shot_Bolt") {
					Destroy(other.gameObject);
					health--;
				}
				
				if (other.tag == "Shot_Rocket") {
					Mover_Rocket rocket = other.GetComponent<Mover_Rocket>();
					// Only a rocket not yet marked dead deals its 5 damage and is told to destroy
					// itself.
					if(!rocket.dead) {
						rocket.destroyRocket();
						health = health-5;
					}
				}
				
				// Health can overshoot below zero, for example 3 minus a rocket's 5 gives -2,
				// which still counts as a kill; dead then routes later contacts to the ground
				// branch.
				if (health <= 0) {
					dead = true;
					
					if(particlesOther) {
						Instantiate (explosionDeath, transform.position, transform.rotation);
					}
					
					deathTumble(other);
				}
				
				else if(health > 0 && other.tag == "Shot_Bolt") {
					// Hit effects play only when the bot survives; a killing shot plays the death
					// effect instead.
					if(particlesHit) {
						Instantiate(explosionHitBolt, other.transform.position, transform.rotation);
					}
				}
				
				else if(health > 0 && other.tag == "Shot_Rocket") {
					if(particlesHit) {
						Instantiate(explosionHitRocket, other.transform.position, transform.rotation);
					}
				}
			
				
			}
			else {
				if (other.tag == "Boundary_Ground" || other.tag == "Terrain") {
					if(particlesOther) {
						Instantiate (explosionGroundHit, transform.position, transform.rotation);
					}
					Destroy (gameObject);
				}
			}

			adjustDarkness ();
		}
		
	}

	private void deathTumble(Collider other) {
		// The integer Random.Range excludes its upper bound, so force is 200–299 and torque
		// 400–599.
		int force = Random.Range (200, 300);
		int torque = Random.Range (400, 600);

		Vector3 explosionDir = other.transform.position - transform.position;
		Debug.Log ("explosionDir: " + explosionDir.x + " / " + explosionDir.y + " / " + explosionDir.z);
		rigidbody.useGravity = true;
		// Pushes the bot toward the collider that killed it, harder the farther apart their
		// positions are.
		rigidbody.AddForce (explosionDir * force);

		Vector3 torqueDir = new Vector3 (explosionDir.x * 0.2f, 0, explosionDir.z);
		// The torque axis is the hit direction with x scaled by 0.2 and y dropped, negated and
		// applied as an impulse.
		rigidbody.AddTorque (-torqueDir * torque, ForceMode.Impulse);
	}

	private void adjustDarkness() {

		Transform obj_carrier = transform.FindChild ("Carrier");
		Transform obj_body = obj_carrier.transform.FindChild("carrier");
		Transform obj_container = obj_carrier.transform.FindChild("container");
		Transform obj_colorChange = obj_carrier.transform.FindChild("colour_carrier");

		float c = 0.4f;
		if (dead) {
			obj_colorChange.renderer.material.SetColor("_Color", new Color(c, c, c));
			obj_body.renderer.material.SetColor("_Color", new Color(c, c, c));
			obj_container.renderer.material.SetColor("_Color", new Color(c, c, c));
		}
		else {
			float maxHealth = startHealth;
			float currentHealth = health;
			// With startHealth 10 and health 4, c = 1 - 0.6*0.5 = 0.7; the dead branch instead
			// uses a fixed 0.4 and also tints colour_carrier.
			c = 1f - ((maxHealth - currentHealth)/maxHealth)*0.5f;
			
			obj_body.renderer.material.SetColor("_Color", new Color(c, c, c));
			obj_container.renderer.material.SetColor("_Color", new Color(c, c, c));
		}
	}
}
