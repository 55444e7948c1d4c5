/*
 * Drives an enemy that steers at the player. Awake adds it to the shared GameValues list of active
 * enemies, sets up CommonBehavior with this enemy's health, speed and evasion values, and finds
 * the Player. Each frame, Update turns the rigidbody toward the player and sets its velocity,
 * adding CommonBehavior's evasion offset while its ecd counter is positive. Triggers pass hits and
 * evasion to CommonBehavior, then tint the model by remaining health.
 */
using UnityEngine;

public class SuicideBotBehavior : MonoBehaviour
{
	private GameObject target;

	private float maxRotation;

	private GameValues gv;
	private CommonBehavior cb;

	/// <summary>
	/// If no Player-tagged object exists, target stays null and Update never moves the bot.
	/// </summary>
	void Awake ()
	{
		gv = GameObject.FindGameObjectWithTag ("GameValues").GetComponent<GameValues>();
		gv.activeEnemies.Add (gameObject);

		cb = gameObject.GetComponent<CommonBehavior> ();
		cb.health = gv.e_suicideBot_health;
		cb.speed = gv.e_suicideBot_speed;
		cb.common_init (gv.evasionFactor_SuicideBot, 200f, 300f, 300f, 600f, 0.6f, gv.m_SuicideBot, gv.e_suicideBot_health);
		maxRotation = gv.e_suicideBot_maxRotation;

		target = GameObject.FindGameObjectWithTag ("Player");
	}

	void Update ()
	{
		if (target != null) {
			moveToTarget();
		}
	}

	void moveToTarget() {
		if (!cb.dead) {
			Vector3 targetDirection = target.transform.position - transform.position;
			Quaternion targetRotation = Quaternion.LookRotation (targetDirection);
			// The turn is capped at maxRotation degrees per frame, so the bot curves toward the
			// player rather than snapping.
			rigidbody.rotation = Quaternion.RotateTowards (transform.rotation, targetRotation, maxRotation);

			if (cb.ecd <= 0) {
				rigidbody.velocity = transform.forward * cb.speed;
			}
			else {
				// While cb.ecd is positive, cb.evasionOverride is added to the forward direction
				// before scaling by speed.
				rigidbody.velocity = (transform.forward + cb.evasionOverride) * cb.speed;
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		cb.common_OnTriggerEnter (other);
		// Runs after CommonBehavior has handled the hit, so the tint reflects updated health and
		// dead state.
		adjustDarkness ();
	}

	void OnTriggerStay(Collider other) {
		cb.evade (other);
	}

	private void adjustDarkness() {
		
		Transform obj_carrier = transform.FindChild ("Carrier");
		Transform obj_body = obj_carrier.transform.FindChild("lightvehicle");
		Transform obj_gun = obj_carrier.transform.FindChild("lightvehicle_gun");
		Transform obj_colorChange = obj_carrier.transform.FindChild("colour_lightvehicle");
		
		float c = 0.15f;
		if (cb.dead) {
			obj_colorChange.renderer.material.SetColor("_Color", new Color(c, c, c));
			obj_body.renderer.material.SetColor("_Color", new Color(c, c, c));
			obj_gun.renderer.material.SetColor("_Color", new Color(c, c, c));
		}
		else {
			float maxHealth = gv.e_suicideBot_health;
			float currentHealth = cb.health;
			// c falls from 1 at full health to 0.5 at zero health: with max 10 and current 4, 1 -
			// (6/10)*0.5 = 0.7; the dead branch instead uses a fixed 0.15 and also tints
			// colour_lightvehicle.
			c = 1f - ((maxHealth - currentHealth)/maxHealth)*0.5f;
			
			obj_body.renderer.material.SetColor("_Color", new Color(c, c, c));
			obj_gun.renderer.material.SetColor("_Color", new Color(c, c, c));
		}
	}
}
