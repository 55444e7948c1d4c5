/*
 * Groups scene events around torches and a robot arm: its methods switch on the centre or side
 * torches, with lights only when lights is set, start the arm rotating, or show loading info and
 * load scene index 1. While rotation is active, Update turns the arm about a pivot until its euler
 * y angle passes 270.
 */
using UnityEngine;

public class TorchActivator : MonoBehaviour
{
	public GameObject torch_center;
	public GameObject torch_left;
	public GameObject torch_right;

	public GameObject flame_left;
	public GameObject flame_right;

	public GameObject light_left;
	public GameObject light_right;
	public GameObject light_center;

	public GameObject robotArm;
	public GameObject robotArmRotationCenter;

	private bool robotRotaiton_active = false;

	public bool lights = false;

	private void activateCenterTorch() {
		torch_center.SetActive (true);
		if (lights) {
			light_center.SetActive (true);
		}
	}
	
	private void activateSideTorches() {
		torch_left.SetActive (true);
		torch_right.SetActive (true);

		flame_left.SetActive (true);
		flame_right.SetActive (true);

		if (lights) {
			light_left.SetActive (true);
			light_right.SetActive (true);
		}
	}

	private void changeLevel() {
		GameMenu.gm.showLoadingInfo ();
		// Deactivating this object stops its Update before the new level loads.
		gameObject.SetActive (false);
		Application.LoadLevel (1);
	}


	private void rotateRobotArm() {
		robotRotaiton_active = true;
	}

	void Update() {
		if (robotRotaiton_active) {
			// The arm turns around the pivot's position about this object's forward axis at 40
			// degrees per second, independent of frame rate.
			robotArm.transform.RotateAround(robotArmRotationCenter.transform.position, transform.forward, 40f*Time.deltaTime);
			if(robotArm.transform.rotation.eulerAngles.y > 270) {
				robotRotaiton_active = false;
			}
		}
	}
}
