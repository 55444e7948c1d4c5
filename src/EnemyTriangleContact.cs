/*
 * Handles contacts for an enemy that has no movement code of its own. Touching the player destroys
 * the player object, and bolts and rockets reduce health. At zero health the enemy falls with
 * gravity and a random push and spin until it hits ground or terrain, where it is removed. The
 * dead flag and health drive the tint applied to its child models after each handled contact.
 */
using UnityEngine;

public class EnemyTriangleContact : MonoBehaviour {
	
	public	GameObject explosionHitBolt;
	public	GameObject explosionHitRocket;
	public	GameObject explosionDeath;
	public	GameObject	explosionGroundHit;
	public	GameObject playerExplosion;
	
	public	bool	particlesHit;				// show particle when hit?
	public	bool particlesOther;  // show colission particles upon death an ground colission?
	
	public int		startHealth;
	private int		health;
	public bool		dead;
	
	void Start()
	{
		health = startHealth;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(tag == "EnemyTriangle")
		{
			if(!dead)
			{
				if(other.tag == "Boundary")
				{
					return;
				}
				
				// The player is destroyed on touch, and this enemy loses no health from it.
				if(other.tag == "Player")
				{
					if(particlesOther)
					{
						Instantiate (playerExplosion, other.transform.position, other.transform.rotation);
					}
					Destroy (other.gameObject);
				}
				if(other.tag == "Shot_Bolt")
				{
					Destroy (other.gameObject);
					health -= 1;
				}
				if(other.tag == "Shot_Rocket")
				{
					Mover_Rocket mr = other.GetComponent<Mover_Rocket>();
					// The rocket is consumed and deals five damage only if it is not already dead,
					// so it cannot be counted twice.
					if(!mr.dead)
					{
						mr.destroyRocket ();
						health -= 5;
					}
				}
				
				// On the killing hit the death explosion replaces the hit effect, and later
				// contacts only check for ground or terrain.
				if(health <= 0)
				{
					dead = true;
					if(particlesOther)
					{
						Instantiate (explosionDeath, transform.position, transform.rotation);
					}
					deathTumble (other);
				}
				else if(health > 0 && other.tag == "Shot_Bolt")
				{
					if(particlesHit)
					{
						Instantiate (explosionHitBolt, other.transform.position, transform.rotation);
					}
				}
				else if(health > 0 && other.tag == "Shot_Rocket")
				{
					if(particlesHit)
					{
						Instantiate (explosionHitRocket, other.transform.position, transform.rotation);
					}
				}
			}
			else
			{
				if(other.tag == "Boundary_Ground" || other.tag == "Terrain")
				{
					if(particlesOther)
					{
						Instantiate (explosionGroundHit, transform.position, transform.rotation);
					}
					Destroy (gameObject);
				}
			}
			
			adjustDarkness();
		}
	}
	
	void deathTumble(Collider other)
	{
		// Integer ranges give a push of 200 to 299 and a torque of 400 to 599. The force points
		// from this enemy toward the collider, while the torque uses the negated direction with x
		// scaled by 0.2.
		float pushFactor = Random.Range(200,300);
		float torqueFactor = Random.Range(400,600);
		Vector3 dir = other.transform.position - transform.position;
		rigidbody.useGravity = true;
		rigidbody.AddForce(dir*pushFactor);
		
		Vector3 tr = new Vector3(dir.x*0.2f,0,dir.z);
		
		
		rigidbody.AddTorque(-tr*torqueFactor, ForceMode.Impulse);
	}
	
	void adjustDarkness()
	{
		
		// Children are looked up on every call. The colour_carrier part is darkened only on death,
		// while the live tint covers carrier and container.
		Transform carrier = transform.FindChild("Carrier");
		Transform cBase = carrier.transform.FindChild("carrier");
		Transform con = carrier.transform.FindChild("container");
		Transform colBase = carrier.transform.FindChild("colour_carrier");
		float col = 0.4f;
		if(dead)
		{
			colBase.renderer.material.SetColor("_Color", new Color(col,col,col,1));
			cBase.renderer.material.SetColor("_Color", new Color(col,col,col,1));
			con.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
		else
		{
			float startHealth = this.startHealth;
			float curHealth = health;
			// Float copies avoid integer division. For example, startHealth 20 and health 15 give
			// 1 - 0.25*0.5 = 0.875.
			col = 1f-((startHealth-curHealth)/startHealth)*0.5f;
			cBase.renderer.material.SetColor("_Color", new Color(col,col,col,1));
			con.renderer.material.SetColor("_Color", new Color(col,col,col,1));
		}
	}
	
	
	
}
