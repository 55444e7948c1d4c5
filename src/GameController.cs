using UnityEngine;
using System.Collections;

/// <summary>
/// Scene setup: ensures persistent holders exist, loads saved values, applies resolution and level,
/// spawns the player and starts autosave.
/// </summary>
public class GameController : MonoBehaviour {
	
	public GameObject svHolder;
	
	public GameObject groundDesert;			// ground object - barren area
	public GameObject groundBeach;				// ground object - beach area
	public GameObject groundJungle;			// ground object - jungle
	public GameObject groundCity;				// ground object - city
	
	public GameObject lightDesert;				// light source - barren area
	public GameObject lightBeach;				// light source - beach area
	public GameObject lightJungle;				// light source - jungle
	public GameObject lightCity;				// light source - city
	
	public GameObject player;					// actual player
	
	private float alDesert = 90;				// ambient light - barren area
	private float alBeach = 69;					// ambient light - beach area
	private float alJungle = 105;				// ambient light - jungle
	private float alCity = 90;					// ambient light - city
	
    public GameObject spHolder;

	private float nextAutoSave = 0;
	private float autoSaveInterval = 20;
	void Awake()
	{
		// check if SavedValues exists - if not create new
		if(SavedValues.sv == null)
		{
			Instantiate(svHolder);
		}
		
        // check of ScenePersistence holder exists - if not create
        if (ScenePersistence.sp == null)
        {
            Instantiate(spHolder);
            // A fresh holder gets 100, which activateLevel maps to level 0.
            ScenePersistence.sp.selectedLevel = 100;
        }

		// load settings/values from file
		
		// reset loadFinished
		SavedValues.sv.loadFinished = false;
		// loadFinished is cleared first so the busy wait below blocks until this load sets it.
		SavedValues.sv.load();
		
		// Blocks the main thread until loading finishes; it never returns if load does not
		// complete synchronously.
		while(SavedValues.sv == null || !SavedValues.sv.loadFinished)
		{
		}
		
		// calculate all upgrade level values
		GameValues.gv.calculateUpgrades();
		
		// load resolution setting
		setResolution(SavedValues.sv.resolutionFactor);
		
		// level settings 
		activateLevel();
		
		// start money
		GameValues.gv.startMoney = SavedValues.sv.money;
		
		// fps counter
		ShowFPS.sf.setOn (SavedValues.sv.showFps);
		
		Instantiate(player);
		
		StartCoroutine(autoSave());
	}
	
	public void setResolution(float rf)
	{
		
		int curW = SavedValues.sv.originalWidth;
		int curH = SavedValues.sv.originalHeight;
		// Only factors below 1 scale down; 1 or above keeps the stored original size, e.g. 0.5 on
		// 1920x1080 gives 960x540.
		if(rf < 1)
		{
			curW = Mathf.RoundToInt(SavedValues.sv.originalWidth * rf);
			curH = Mathf.RoundToInt(SavedValues.sv.originalHeight * rf);
		}
		
		Screen.SetResolution(curW, curH, true);
	}
	
	private void activateLevel()
	{
		int level = 0;
		if(ScenePersistence.sp != null)
		{
			if(ScenePersistence.sp.selectedLevel < 100)
			{
				// Values below 100 group three per area, e.g. 1–3 give 0, 4–6 give 1; values from
				// 100 are the area plus 100 directly.
				level = Mathf.FloorToInt ((ScenePersistence.sp.selectedLevel-1) / 3);
			}
			else
			{
				level = ScenePersistence.sp.selectedLevel - 100;
			}
		}
		// Levels outside 0–3 create no ground or light.
		if(level == 0)
		{
			setAmbientLight (alBeach);
			Instantiate(groundBeach);
			Instantiate(lightBeach);
		}
		else if(level == 1)
		{
			setAmbientLight (alDesert);
			Instantiate(groundDesert);
			Instantiate(lightDesert);
		}
		else if(level == 2)
		{
			setAmbientLight (alJungle);
			Instantiate(groundJungle);
			Instantiate(lightJungle);
		}
		else if(level == 3)
		{
			setAmbientLight (alCity);
			Instantiate(groundCity);
			Instantiate(lightCity);
		}
	}
	
	private void setAmbientLight(float al)
	{
		// Divides by 256, so 90 gives about 0.35 gray.
		float gray = al/256;
		RenderSettings.ambientLight = new Color(gray,gray,gray);
	}
	
	
	
	IEnumerator autoSave()
    {
        // while playing
        while (GameValues.gv.levelStage == 0)
        {
			SavedValues.sv.save();
			yield return new WaitForSeconds (autoSaveInterval);
		}
	}
}
