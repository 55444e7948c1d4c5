/*
 * Keeps a single camera rig instance, snaps the main camera to the start point, then eases it
 * every frame toward whichever waypoint setNewGoal last chose.
 */
using UnityEngine;

public class CamMover : MonoBehaviour {
	
	private	GameObject cam;
	
	public Transform cp_start;
	public Transform cp_main;
	public Transform cp_level;
	public Transform cp_upgrades;
	public Transform cp_options;
	public Transform cp_credits;
	public Transform cp_takeoff;
	public Transform cp_survival;
	
	private Transform goal;
	
	public float lerpT = 2;
	
	public static CamMover cm;
	
	void Awake() {
		// A second instance destroys its whole GameObject, leaving the first as cm.
		if (cm == null) {
			cm = this;
		} else if (cm != this) {
			Destroy(this.gameObject);
		}
		
		cam = GameObject.FindGameObjectWithTag("MainCamera");
	}
	
	void Start() {
		cam.transform.position = cp_start.position;
		cam.transform.rotation = cp_start.rotation;
		
		goal = cp_main;
	}
	
	void Update() {
		moveToGoal();
	}
	
	void moveToGoal() {
		if (goal != null) {
			// Lerping by lerpT × deltaTime closes a fixed share of the remaining gap; lerpT 2 at
			// 60 fps moves about 3.3% per frame.
			cam.transform.position = Vector3.Lerp(cam.transform.position, goal.transform.position, lerpT * Time.deltaTime);
			cam.transform.rotation = Quaternion.Slerp(cam.transform.rotation, goal.transform.rotation, lerpT * Time.deltaTime);
		}
	}
	
	public void setNewGoal(int g) {		//general function
		// Codes other than 0–5 and 10 leave goal unchanged.
		if (g == 0) goal = cp_main;
		else if (g == 1) goal = cp_level;
		else if (g == 2) goal = cp_upgrades;
		else if (g == 3) goal = cp_options;
		else if (g == 4) goal = cp_credits;
		else if (g == 5) goal = cp_survival;
		else if (g == 10) goal = cp_takeoff;
	}
	
}
