/*
 * Scrolls its children backward along z every frame and recycles tiles so the ground appears
 * endless. Start sorts the children by tag into terrain tiles, water tiles and a final terrain,
 * aligns the water wave phases, and casts a ray from the top centre of the screen onto the plane
 * at the first terrain's height to get camTop. Update recycles only once that ray has hit: it
 * looks for the tile spanning camTop and, if none does, moves the front tile to the back and
 * rotates the list. Outside city mode only the current tile and the one before it stay active, and
 * water tiles recycle the same way, taking their wave phase from their neighbour.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainController : MonoBehaviour {

	/// <summary>
	/// Tile lengths in world units along z; the recycling assumes tiles of each kind lie end to end
	/// at this spacing.
	/// </summary>
	int terrainLength=50;
	int waterLength=25;

	int currentTerrain = -1;
	int previousTerrain = -1;

	int currentWater = - 1;
	int previousWater = - 1;

	int reuseIndex = 0;
	int waterReuseIndex = 0;

	public float terrainMoveSpeed;

	private GameObject cam;
	private Vector3 camTop;

	private bool rayTraceSuccess = false;
	
	private List<GameObject> terrains;
	private List<GameObject> waterPlural;

	private GameObject finalTerrain;

	public bool city = false;

	private bool terrainChanged = false;

	void Awake() {
		// city is read only here, so it has to be set before the object wakes.
		if (city) {
			terrainLength = 70;
		}
	}

	// Use this for initialization
	void Start () {	
		cam = GameObject.FindGameObjectWithTag ("MainCamera");

		terrains = new List<GameObject> ();
		waterPlural = new List<GameObject> ();

		for (int i = 0; i < transform.childCount; i++) {
			if(transform.GetChild(i).gameObject.tag == "Terrain") {
				terrains.Add (transform.GetChild(i).gameObject);
				continue;
			}
			else if(transform.GetChild(i).gameObject.tag == "Water") {
				waterPlural.Add (transform.GetChild(i).gameObject);
				continue;
			}
			else if(transform.GetChild(i).gameObject.tag == "FinalTerrain") {
				finalTerrain = transform.GetChild(i).gameObject;
				continue;
			}
		}

		syncWaterAtStart ();
		
		getTopRayTrace ();
	}

	private void getTopRayTrace() {
		// A downward normal with distance y gives the plane y = terrains[0].y, so at least one
		// Terrain child is required.
		Plane xy = new Plane(new Vector3(0,-1,0), terrains[0].transform.position.y);

		// Half width and full pixel height is the top centre of the screen, so camTop is the
		// farthest visible ground point.
		Ray rayTop = Camera.main.ScreenPointToRay (new Vector3 (cam.camera.pixelWidth/2, cam.camera.pixelHeight, 0));

		float distTop;
		if (xy.Raycast (rayTop, out distTop)) {
			camTop = rayTop.GetPoint (distTop);
			rayTraceSuccess = true;
		}

	}
	
	void Update () {
		// Moving the parent moves every tile while camTop stays fixed in world space, so tiles
		// slide past it.
		transform.Translate (0, 0, -terrainMoveSpeed * Time.deltaTime);
		
		//get terrains
		if (rayTraceSuccess) {
			findCurrentTerrain ();				//find out which terrains are out of sight
			reuseTerrain ();					//if a terrain is out of sight, reuse it

			if(terrainChanged && !city) {
				setActiveTerrain();
			}

			if(waterPlural.Count > 0) {
				findCurrentWater();					//find out which water batch is out of sight
				reuseWater();						//if a water batch is out of sight, reuse it and sync it with the previous batch
			}
		}
	}

	private void findCurrentTerrain() {
		int preTerrain = currentTerrain;
		bool found = false;

		//find out which the current terrain is
		for (int i = terrains.Count-1; i >= 0; i--) {
			
			float terrainZ = terrains [i].transform.position.z;
			if(city) {
				// City tiles are measured from their centre, so the start shifts back half a
				// length (35 for 70, integer division).
				terrainZ = terrainZ - (terrainLength/2);
			}
			//current terrain is the one closest to camTop.z
			if (terrainZ <= camTop.z){
				currentTerrain = i;

				float nextZBorder = terrainZ + terrainLength;
				if(nextZBorder > camTop.z) {
					// For a tile starting at 100 with length 50, camTop 160 selects it but is past
					// its end, so currentTerrain becomes -1 and a reuse follows.
					found = true;
				}

				// Setting i to -9 ends the backward scan at the first tile starting at or before
				// camTop.
				i = -9;
			}
		}

		if (!found) {
			currentTerrain = -1;
		}
		
		if (currentTerrain != preTerrain) {
			// terrainChanged is true only on frames where the current index differs from the
			// previous frame.
			terrainChanged = true;
		}
		else {
			terrainChanged = false;
		}
	}

	private void reuseTerrain() {
		//if there is no terrain beyond camTop, reuse first terrain
		if (currentTerrain == -1 && reuseIndex <= (terrains.Count-1)) { 
			//place it in front of the last terrain
			Vector3 terrainPos = terrains [0].transform.position;
			// Moves the front tile forward by count × length, just past the last tile: four
			// 50-long tiles at 0, 50, 100 and 150 send the first to 200.
			terrains [0].transform.position = new Vector3 (terrainPos.x, terrainPos.y, terrainPos.z+(terrains.Count)*terrainLength);

			GameObject pre = terrains[0];
			// Rotating the list keeps index order matching z order, which the backward scan relies
			// on.
			terrains.RemoveAt(0);
			terrains.Add (pre);
			
			currentTerrain = terrains.Count-1;
		}
	}

	private void setActiveTerrain() {
		for(int i=0; i<terrains.Count; i++) {
			// The current tile and the one before it stay active and all others are turned off;
			// with currentTerrain at -1 every tile is turned off.
			if(i == currentTerrain) {
				setTerrainActive(i, true);
				if(i > 0) {
					setTerrainActive(i-1, true);
				}
			}
			else {
				setTerrainActive(i,false);
			}
		}
	}
	
	private void setTerrainActive(int i, bool active) {
		if(terrains[i].activeSelf!=active) {
			terrains [i].SetActive (active);
		}
	}
	
	private void findCurrentWater() {
		bool found = false;

		for (int i = waterPlural.Count-1; i >= 0; i--) {
			
			// Water is measured from its centre using float halving, so 12.5 for length 25.
			float waterZ = waterPlural [i].transform.position.z - (waterLength / 2f);

			if (waterZ <= camTop.z){
				currentWater = i;
				
				float nextZBorder = waterZ + waterLength;
				if(nextZBorder > camTop.z) {
					found = true;
				}
				
				i = -9;
			}
		}
		
		if (!found) {
			currentWater = -1;
		}
	}
	
	private void reuseWater() {
		if (currentWater == -1 && reuseIndex <= (waterPlural.Count-1)) {
			Vector3 waterPos = waterPlural [0].transform.position;
			waterPlural [0].transform.position = new Vector3 (waterPos.x, waterPos.y, waterPos.z+(waterPlural.Count)*waterLength);
			
			GameObject pre = waterPlural[0];
			
			waterPlural.RemoveAt(0);
			
			waterPlural.Add (pre);

			currentWater = waterPlural.Count - 1;
			// The tile now second to last was directly behind the moved tile, so it supplies the
			// wave phase.
			previousWater = waterPlural.Count - 2;

			syncWater();
		}

	}

	private void syncWater() {
		if(currentWater != - 1 && previousWater != - 1) {

			WaterAnimator curWater = waterPlural[currentWater].GetComponent <WaterAnimator>();
			WaterAnimator preWater = waterPlural[previousWater].GetComponent <WaterAnimator>();

			if(curWater != null && preWater != null) {
				// Copying the phase lines up the recycled patch's waves with its neighbour.
				curWater.setPos(preWater.getPos());
			}
		}
	}

	void syncWaterAtStart() {
		for (int i = 0; i < waterPlural.Count; i++) {
			if(i > 0) {
				WaterAnimator curWater = waterPlural[i].GetComponent <WaterAnimator>();
				WaterAnimator preWater = waterPlural[i-1].GetComponent <WaterAnimator>();
				
				if(curWater != null && preWater != null) {
					// At start each water tile takes its phase from the previous child, chaining
					// along from the first.
					curWater.setPos(preWater.getPos());
				}
			}
		}
	}
}
