/*
 * Draws the whole main menu with Unity's immediate-mode GUI and starts the hangar takeoff before a
 * level loads. The integer submenu picks the screen: doBG, doTop and doMenu each branch on it, and
 * button handlers change it together with a CamMover goal. Every rect is built from fractions of
 * the screen through mif and the makeButtonRect helpers. Update recomputes font and slider sizes
 * each frame from the screen size and tmp_btnHeight. Progress, money, upgrades and options are
 * read from and written to SavedValues.sv, which Awake creates if needed and loads before the
 * first screen is drawn.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {

	/// <summary>
	/// When true, the main screen also draws two extra buttons that add money and unlock the next
	/// level, each saving immediately.
	/// </summary>
	private bool debugCheats = false;
	public static GameMenu gm;
	/// <summary>
	/// Outer margin as a fraction of screen width or height; with 0.1, every makeButton* rect
	/// starts 10% from the left and 10% plus its startHeight from the top.
	/// </summary>
	private float globalPadding = 0.1f;
	/// <summary>
	/// Gap between button rows as a fraction of button height: 0.1 × 0.1 gives 0.01 of screen
	/// height in the level and upgrade grids.
	/// </summary>
	private float betweenButtonPadding = 0.1f;

	public GameObject svHolder;
	public Font topFont, buttonFont, upgradeFont, creditsFont;
	public GUISkin buttonSkin;

	private Rect topBannerRect, bgRect;
	
	private GUIStyle topLabelStyle, upgradeTextStyle, optionsTextStyle, creditsTextStyle;

	/// <summary>
	/// Multiplied by screen width or height in resolutionChanged; the button font uses
	/// rel_btnFontsize × 0.1, so an 800-pixel-wide screen gets a 40-point font.
	/// </summary>
	private float rel_topLabelFontSize = 0.05f;
	private float rel_btnFontsize = 0.5f;
	public float rel_creditsFontsize = 0.045f;
	
	/// <summary>
	/// Slider thumb side as a fraction of screen width; the track is half that high.
	/// </summary>
	private float rel_sliderThumbSize = 0.08f;

	/// <summary>
	/// Screen code: 0 main, 1 level select, 2 upgrades, 3 options, 4 credits, 5 infinite mode, 10
	/// level starting, 11 loading, 20 upgrade confirmation, 21 campaign-finished message. Codes
	/// below 10 also index topBannerTexts.
	/// </summary>
	private int submenu = 0;
	
	/// <summary>
	/// Screen size cached by resolutionChanged each frame and read by every layout helper.
	/// </summary>
	private int w, h;

	private string[] topBannerTexts = {"Chrome Sky","Select Level","Upgrades","Options","Credits","Select Scene" };
	/// <summary>
	/// Level names times sublevels give the 12 campaign buttons, numbered 1 to 12 in order.
	/// </summary>
	private string[] levels = { "Beach", "Desert", "Jungle", "City" };
	private string[] upgradeStrings = {"Front Shot", "Side Shot", "Missiles", "Charge Beam", "Shield" };

	private int sublevels = 3;

	/// <summary>
	/// Each slider is drawn from its old* value, and the old value then follows the slider, so the
	/// pair stays equal between frames.
	/// </summary>
	private float oldResolutionSliderValue = 1.0f, resolutionSliderValue = 1.0f;

	private float oldSpdSliderValue = 5.0f, spdSliderValue = 5.0f;

	private string topBannerText = string.Empty;

	/// <summary>
	/// tmp_btnPoint is the running row position in the grid builders; tmp_btnHeight, last set by
	/// whichever screen drew, scales the upgrade and options text in resolutionChanged.
	/// </summary>
	private float tmp_btnPoint = 0.0f;
	private float tmp_btnHeight = 0.0f;

	public GameObject o_ship, o_doorLeft, o_doorRight;

	/// <summary>
	/// Set by startLevel; Update plays the takeoff animations once Time.time passes
	/// takeoff_StartTime, then clears the flag.
	/// </summary>
	private bool takeoff_ready = false;
	private float takeoff_StartTime = 0;

	/// <summary>
	/// Lets the button font be assigned to the skin only on the first OnGUI pass.
	/// </summary>
	private bool btnSkinSet = false;

	/// <summary>
	/// Index into upgradeStrings of the upgrade awaiting confirmation on screen 20.
	/// </summary>
	private int upgradePrompt = 0;

	public float loadingTop = 0.3f;
	/// <summary>
	/// Latched when a press lands on the resolution or speed slider; each flag is cleared only by
	/// its own release check.
	/// </summary>
	private bool pressOnSlider = false;
	private bool pressOnSlider2 = false;

	/// <summary>
	/// Shown on the credits screen in creditsTextStyle, which wraps it and aligns it top-left.
	/// </summary>
	string creditsString =
	"Programming: Jonas Weller" + 
	
	"\n\nThis game was made with 100% license free assets." +
	
	"\n\n3D Models:\nUnity Asset Store\nTurboSquid (www.turbosquid.com) \nTF3DM (www.tf3dm.com)" +
	
	"\n\nTextures:\nUnity Asset Store" +
	
	"\n\nMusic:\nThe Passion HiFi\n(soundcloud.com/freehiphopbeatsforyou)" +
	
	"\n\nSound Effects:\nfreesound.org, soundbible.com";

	
	/// <summary>
	/// Runs before any OnGUI, so the saved state is loaded before the first screen is drawn.
	/// </summary>
	void Awake()
	{
		if (gm == null) {
			gm = this;
		} else if (gm != this) {
			GameObject.Destroy (this.gameObject);  
		}

		// The lines after this use SavedValues.sv directly, so the instantiated holder must make
		// it non-null.
		if(SavedValues.sv == null)
		{
			GameObject.Instantiate(svHolder);
		}
		// Clearing the flag before load makes the wait that follows block until this load reports
		// completion.
		SavedValues.sv.loadFinished = false;
		SavedValues.sv.load();

		while(!SavedValues.sv.loadFinished);
		ShowFPS.sf.setOn(SavedValues.sv.showFps);

		// unlockedLevel 13 means all 12 campaign levels are beaten and the message is still
		// pending; its OK button moves the value to 14. At 14, money is zeroed and saved on every
		// menu start.
		if(SavedValues.sv.unlockedLevel == 13)
		{
			//show message for gmaeover
			submenu = 21;
		}
		else if(SavedValues.sv.unlockedLevel == 14)
		{
			//reset money so the upgrades cant be bought without playing
			SavedValues.sv.money = 0;
			SavedValues.sv.save();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Runs every frame, so sizes follow resolution changes made by setResolution or by the
		// device.
		resolutionChanged();
		if(takeoff_ready)
		{
			// The flag is cleared before animating, so the takeoff plays once per startLevel.
			if(Time.time > takeoff_StartTime)
			{
				takeoff_ready = false;
				animateTakeoff();
			}
		}



	}

	private void resolutionChanged()
	{
		w = Screen.width;
		h = Screen.height;

		// Fonts scale with width, except the top banner, which scales with height.
		buttonSkin.button.fontSize = mif (w, rel_btnFontsize * 0.1f);

		// Styles stay null until the first OnGUI creates them, so the first Update only sizes the
		// skin.
		if (topLabelStyle != null) 
		{
			topLabelStyle.fontSize = mif (h, rel_topLabelFontSize);
		}

		if (upgradeTextStyle != null) 
		{
			// With tmp_btnHeight 0.1 this is 5% of width, matching the button font; while it is
			// still 0 the size is 0, the style's default.
			upgradeTextStyle.fontSize = mif (w, rel_btnFontsize * tmp_btnHeight);
		}
		
		if (optionsTextStyle != null) 
		{
			optionsTextStyle.fontSize = mif (w, rel_btnFontsize * tmp_btnHeight);
		}
		
		if (creditsTextStyle != null) 
		{
			creditsTextStyle.fontSize = mif (w, rel_creditsFontsize);
		}


		// For w = 1000 the thumb is 80×80, the track is 40 high and the track's top padding is
		// −20, a negative quarter of the thumb.
		buttonSkin.horizontalSliderThumb.fixedWidth = w * rel_sliderThumbSize;
		buttonSkin.horizontalSliderThumb.fixedHeight = w * rel_sliderThumbSize;
		buttonSkin.horizontalSlider.fixedHeight = w * rel_sliderThumbSize * 0.5f;
		buttonSkin.horizontalSlider.padding.top = Mathf.RoundToInt(w * rel_sliderThumbSize * -0.25f);

	}

	void OnGUI()
	{
		// Styles are built here because GUI.skin can only be used inside OnGUI.
		setUpStyles();

		// Background and menu buttons use buttonSkin; the banner is drawn with GUI.skin = null,
		// which is Unity's default skin.
		GUI.skin = buttonSkin;
		doBG();

		GUI.skin = null;
		doTop();

		GUI.skin = buttonSkin;
		doMenu();
		GUI.skin = null;
	}


	private void setUpStyles()
	{
		if (topLabelStyle == null) 
		{
			topLabelStyle = new GUIStyle (GUI.skin.label);
			topLabelStyle.normal.textColor = Color.white;
			topLabelStyle.alignment = TextAnchor.MiddleCenter;
			topLabelStyle.wordWrap = true;
			topLabelStyle.fontSize = 0;
			topLabelStyle.font = topFont;
		}

		if (upgradeTextStyle == null) 
		{
			upgradeTextStyle = new GUIStyle (GUI.skin.label);
			upgradeTextStyle.normal.textColor = Color.white;
			upgradeTextStyle.alignment = TextAnchor.MiddleCenter;
			upgradeTextStyle.wordWrap = true;
			upgradeTextStyle.fontSize = 0;
			upgradeTextStyle.font = upgradeFont;
		}

		if (optionsTextStyle == null) 
		{
			optionsTextStyle = new GUIStyle (GUI.skin.label);
			optionsTextStyle.normal.textColor = Color.white;
			optionsTextStyle.alignment = TextAnchor.MiddleLeft;
			optionsTextStyle.wordWrap = true;
			optionsTextStyle.fontSize = 0;
			optionsTextStyle.font = upgradeFont;
		}

		if (creditsTextStyle == null) 
		{
			creditsTextStyle = new GUIStyle (GUI.skin.label);
			creditsTextStyle.normal.textColor = Color.white;
			creditsTextStyle.alignment = TextAnchor.UpperLeft;
			creditsTextStyle.wordWrap = true;
			creditsTextStyle.fontSize = 0;
			creditsTextStyle.font = creditsFont;
		}

		if(!btnSkinSet)
		{
			btnSkinSet = true;
			buttonSkin.button.font = buttonFont;
		}


	}

	private void doTop()
	{
		// topBannerTexts has 6 entries, covering codes 0–5; codes 20 and 21 get no banner.
		if (submenu < 10) 
		{
			//text
			int halfPadding = mif (w, globalPadding / 2);
			// x 0.1w, y 0.05w (the half padding is taken from width), width 0.8w, height 0.1h.
			topBannerRect = new Rect (mif (w, globalPadding), halfPadding, mif (w, 1.0f - 2 * globalPadding), mif (h, 0.1f));
			GUI.Label (topBannerRect, topBannerTexts [submenu], topLabelStyle);
		} 
		else if (submenu == 11)//loading menu
		{
			// With loadingTop 0.3, the label spans 0.25h to 0.35h.
			topBannerRect = new Rect (mif (w, globalPadding), mif (h, loadingTop - (globalPadding / 2)), mif (w, 1.0f - 2 * globalPadding), mif (h, globalPadding));
			GUI.Label (topBannerRect, "Loading", topLabelStyle);

		}
	}

	private void doBG()
	{
		//bg
		//-----------------------
		int halfPadding = mif (w, globalPadding / 2);
		// Prompt screens get a band near mid-height: for 20, y = 0.35h with height 0.345h; for 21,
		// y = 0.325h with height 0.4025h.
		if(submenu == 20)
		{
			float rel_plain_w = 0.15f;
			bgRect = new Rect (halfPadding, mif (h, 0.5f - rel_plain_w), w - 2 * halfPadding, mif (h, 2.3f * rel_plain_w));
		}
		else if(submenu == 21)
		{
			float rel_plain_w = 0.175f;
			bgRect = new Rect (halfPadding, mif (h, 0.5f - rel_plain_w), w - 2 * halfPadding, mif (h, 2.3f * rel_plain_w));
		}
		else if(submenu == 11) //loading
		{
			// Built from topBannerRect, which doTop sets after doBG in OnGUI, so it uses the
			// previous pass's banner: 0.1h around the 0.25h–0.35h label gives 0.15h to 0.45h.
			bgRect = new Rect (topBannerRect.xMin, topBannerRect.yMin - mif (h, globalPadding), topBannerRect.width, topBannerRect.height + 2 * mif (h, globalPadding));
		}
		else
		{
			bgRect = new Rect (halfPadding, halfPadding, w - 2 * halfPadding, h - 2 * halfPadding);
		}
		
		// Screen 10 draws no box.
		if (submenu != 10) 
		{
			GUI.Box (bgRect, string.Empty);
		} 
	}

	/// <summary>
	/// Codes 10 and 11 have no buttons, so nothing is drawn here for them.
	/// </summary>
	private void doMenu()
	{
		if (submenu == 0) 
		{
			fillButtons_main ();
		} 
		else if (submenu == 1) 
		{
			fillButtons_selectLevel ();
		} 
		else if (submenu == 2) 
		{
			fillButtons_upgrades ();
		} 
		else if (submenu == 20) 
		{
			fillButtons_upgradePrompt();
		} 
		else if (submenu == 21) 
		{
			fillButtons_survivalInfo ();
		} 
		else if (submenu == 3) 
		{
			fillButtons_options ();
		} 
		else if (submenu == 4) 
		{
			fillButtons_credits ();
		} 
		else if (submenu == 5) 
		{
			fillButtons_survival();
		}
	}

	private void fillButtons_main()
	{
		// Rows are 0.1 high and 0.125 apart, so Play sits at 0.2h, then 0.325h, 0.45h and 0.575h;
		// the columns span 0.1 to 0.9 of the inner width, giving x 0.18w and width 0.64w.
		float rel_btnHeight = 0.1f;
		float rel_btnHeight_wme = 0.1f;
		float rel_totalHeight = rel_btnHeight_wme + rel_btnHeight_wme * 0.25f;

		tmp_btnHeight = rel_btnHeight;

		float curPoint = globalPadding;

		Rect play_btnRect = makeButtonRectCW (curPoint, rel_btnHeight, rel_btnHeight_wme, 1.0f - rel_btnHeight_wme);
		curPoint += rel_totalHeight;

		Rect upgrade_btnRect = makeButtonRectCW (curPoint, rel_btnHeight, rel_btnHeight_wme, 1.0f - rel_btnHeight_wme);
		curPoint += rel_totalHeight;

		Rect options_btnRect = makeButtonRectCW (curPoint, rel_btnHeight, rel_btnHeight_wme, 1.0f - rel_btnHeight_wme);
		curPoint += rel_totalHeight;

		Rect credits_btnRect = makeButtonRectCW (curPoint, rel_btnHeight, rel_btnHeight_wme, 1.0f - rel_btnHeight_wme);
		// A double gap puts the half-height debug buttons at 0.7h and 0.7625h; their rects are
		// laid out even while hidden.
		curPoint += rel_totalHeight * 2.0f;

		Rect debug_moneyRect = makeButtonRect (curPoint, rel_btnHeight / 2.0f);
		curPoint += rel_totalHeight / 2.0f;

		Rect debug_secondRect = makeButtonRect (curPoint, rel_btnHeight / 2.0f);


		// Each screen change also sends the camera to the CamMover goal with the same number.
		if (GUI.Button (play_btnRect, "Play")) 
		{
			submenu = 1;
			CamMover.cm.setNewGoal(1);
		}
		
		if (GUI.Button (upgrade_btnRect, "Upgrades")) 
		{
			submenu = 2;
			CamMover.cm.setNewGoal(2);
		}
		
		if (GUI.Button (options_btnRect, "Options")) 
		{
			// Seeds the slider state from the saved values, so the options screen opens at the
			// stored settings.
			oldResolutionSliderValue = SavedValues.sv.resolutionFactor;
			oldSpdSliderValue = SavedValues.sv.upFromPointer;
			submenu = 3;
			CamMover.cm.setNewGoal(3);
		}
		
		if (GUI.Button (credits_btnRect, "Credits")) 
		{
			submenu = 4;
			CamMover.cm.setNewGoal(4);
		}

		if (debugCheats) 
		{
			if(GUI.Button (debug_moneyRect, "+10000$")) 
			{
				SavedValues.sv.money += 10000;
				SavedValues.sv.save();
			}
			
			if(GUI.Button (debug_secondRect, "unlock next level")) 
			{
				SavedValues.sv.unlockedLevel += 1;
				SavedValues.sv.save();
			}
		}
	}


	private void fillButtons_selectLevel()
	{
		Rect[] allLevelRects = makeLevelButtonRects();
		// The last two rects are Infinite Mode and Back, so the loop covers only the 12 campaign
		// buttons.
		for (int i = 0; i < allLevelRects.Length-2; i++)
		{
			// For i = 7: levels[7/3 = 2] is Jungle, and 7 % 3 + 1 = 2, giving "Jungle 2", which
			// starts level 8.
			string lt = levels [Mathf.FloorToInt ((float)i/sublevels)];
			//i+1 == sublevel
			lt += " " + (i%sublevels+1);
			// Button i is enabled only while i < unlockedLevel, so unlockedLevel 1 enables just
			// the first.
			if (i >= SavedValues.sv.unlockedLevel) 
			{
				GUI.enabled = false;
			} 
			else 
			{
				GUI.enabled = true;
			}
			if (GUI.Button (allLevelRects [i], lt)) 
			{
				submenu = 10;
				startLevel(i+1);
			}
		}

		//survival btn
		GUI.enabled = true;
		// Infinite mode opens only once all 12 campaign levels are beaten.
		GUI.enabled = SavedValues.sv.unlockedLevel > 12;
		
		
		if(GUI.Button(allLevelRects[allLevelRects.Length-2], "Infinite Mode"))
		{
			submenu = 5;
			CamMover.cm.setNewGoal(5);
		}



		GUI.enabled = true;
		
		
		if(GUI.Button(allLevelRects[allLevelRects.Length-1], "Back"))
		{
			CamMover.cm.setNewGoal(0);
			submenu = 0;
		}
	}

	private void fillButtons_upgrades()
	{
		float rel_btnHeight = 0.1f;
		tmp_btnHeight = rel_btnHeight;

		// The money label uses the top strip at 0.125h, above the grid.
		Rect upgradeValueRect = makeButtonRect (0.025f, 0.1f);
		Rect[] allUpgradeRects = makeUpgradeRects ();
		
		//draw only text for moneyvalue
		GUI.Label(upgradeValueRect, "money: "+SavedValues.sv.money+"$", upgradeTextStyle);
		
		// Rect i belongs to upgrade i / 3 and to column i % 3 (name, level, price button); the
		// final rect is Back.
		for (int i = 0; i < allUpgradeRects.Length-1; i++) 
		{
			//get upgradevalue from saveState for upgradeState i/3
			int upgradeValue = SavedValues.sv.getUpgradeValue(i/3);
			int maxUpgradeValue = UpgradeValues.uv.getMaxUpgradeValue(i/3);

			//title of upgrade
			if(i%3 == 0)
			{
				GUI.Label(allUpgradeRects[i], upgradeStrings[i/3], upgradeTextStyle);
			}
			//value of upgrade
			else if(i%3 == 1)
			{
				GUI.Label(allUpgradeRects[i], "level " + upgradeValue + "/"+maxUpgradeValue, upgradeTextStyle);
			}
			//price of upgrade
			else if(i%3 == 2)
			{
				string priceText = string.Empty;
				int upgradeIndex = i/3;
				// The price button is disabled at max level or when the price exceeds money; in
				// the second case it still shows the price.
				if(upgradeValue >= maxUpgradeValue)
				{
					GUI.enabled = false;
					priceText = "max level";
				}
				else if(UpgradeValues.uv.getUpgradePrice(upgradeValue, upgradeIndex) > SavedValues.sv.money)
				{
					GUI.enabled = false;
					priceText = UpgradeValues.uv.getUpgradePrice(upgradeValue, upgradeIndex)+"$";
				} 
				else
				{
					priceText = UpgradeValues.uv.getUpgradePrice(upgradeValue, upgradeIndex)+"$";
				}

				if(GUI.Button(allUpgradeRects[i], priceText ))
				{
					upgradePrompt = i/3;
					submenu = 20;
				}

				// Restored after each price button, so a disable affects only that button.
				GUI.enabled = true;
			}
		}

		if (GUI.Button (allUpgradeRects [allUpgradeRects.Length - 1], "Back")) 
		{
			submenu = 0;
			CamMover.cm.setNewGoal(0);
		}
	}

	private void fillButtons_upgradePrompt()
	{
		float rel_btnHeight = 0.1f;
		tmp_btnHeight = rel_btnHeight;
		float relPosUPText = 0.575f;
		float textPos = 0.275f;
		
		Rect upgradePromptText = makeButtonRect(textPos, 0.15f);
		Rect okRect = makeButtonRectCW (relPosUPText-rel_btnHeight, 0.1f, 0.0f, 0.45f);
		Rect cancelRect = makeButtonRectCW (relPosUPText-rel_btnHeight, 0.1f, 0.55f, 1f);
		//gui text
		//lvl+1
		int lvlp1 = SavedValues.sv.getUpgradeValue (upgradePrompt)+1;
		//upgradeinfo
		string upgradeInfo = UpgradeValues.uv.getUpgradeInfo(upgradePrompt);
		GUI.Label (upgradePromptText, "Upgrade " + upgradeStrings [upgradePrompt] + " to Level " + lvlp1 + "?" +"\n("+upgradeInfo+")", upgradeTextStyle);
		//buttons

		if (GUI.Button (okRect, "OK")) 
		{
			// Charges the price for the current level, the same getUpgradePrice(upgradeValue,
			// index) shown on the button that opened this prompt.
			SavedValues.sv.money -= UpgradeValues.uv.getUpgradePrice (lvlp1-1, upgradePrompt);
			SavedValues.sv.upgrade (upgradePrompt);
			submenu = 2;
		}
		
		if (GUI.Button (cancelRect, "Cancel")) 
		{
			submenu = 2;
		}
	}

	/// <summary>
	/// Shown when Awake finds unlockedLevel 13. OK sets it to 14 so the message does not return,
	/// maxes all upgrades and goes back to the main screen.
	/// </summary>
	private void fillButtons_survivalInfo()
	{
		float rel_btnHeight = 0.1f;
		tmp_btnHeight = rel_btnHeight;
		float relPosUPText = 0.2f;
		float textPos = 0.6f;
		
		Rect upgradePromptText = makeButtonRect(relPosUPText, 0.3f);
		Rect okRect = makeButtonRectCW (textPos - rel_btnHeight, 0.1f, 0.2f, 0.8f);
		//gui text
		GUI.Label (upgradePromptText, "you beat the campaingn!\nall upgrades have been maxed out and infinite mode has been unlocked" , upgradeTextStyle);
		//buttons
		
		if (GUI.Button (okRect, "OK")) 
		{
			SavedValues.sv.unlockedLevel = 14;
			SavedValues.sv.maxUpgrades();
			CamMover.cm.setNewGoal(0);
			submenu = 0;
		}
	}



	private void fillButtons_options()
	{
		float rel_btnHeight = 0.1f;
		float rel_sliderHeight = 0.035f;
		// This local shadows the field. It only shortens the step from a label to its slider (0.1
		// − 0.015 = 0.085), while the make* helpers still add the field's 0.1 margin.
		float globalPadding = 0.03f;
		tmp_btnHeight = rel_btnHeight;
		
		float startHeight = rel_btnHeight;

		// Offsets before the margin: resolution label 0.1, its slider 0.185, speed label 0.285,
		// speed slider 0.37, FPS row 0.47, Back 0.74.
		Rect resolutionTextRect = makeButtonRect (startHeight, rel_btnHeight);
		startHeight += rel_btnHeight - globalPadding / 2;
		Rect resolutionSliderRect = makeButtonRect (startHeight, rel_sliderHeight);
		startHeight += rel_btnHeight;

		Rect spdTextRect = makeButtonRect (startHeight, rel_btnHeight);
		startHeight += rel_btnHeight - globalPadding / 2;
		Rect spdSliderRect = makeButtonRect (startHeight, rel_btnHeight);
		startHeight += rel_btnHeight;

		Rect showFpsTextRect = makeButtonRectCW (startHeight, rel_btnHeight, 0.0f, 0.5f);
		Rect showFpsOnRect = makeButtonRectCW (startHeight, rel_btnHeight, 0.5f, 0.75f);
		Rect showFpsOffRect = makeButtonRectCW (startHeight, rel_btnHeight, 0.75f, 1.0f);
		startHeight +=  rel_btnHeight * 2.7f;

		Rect backRect = makeButtonRect (startHeight, rel_btnHeight);

		// Previews the pixel size at the slider position: 0.5 on a 1920×1080 original shows "50%
		// (960 x 540)".
		int percentage = Mathf.RoundToInt (resolutionSliderValue * 100.0f);
		int newWidth = Mathf.RoundToInt(SavedValues.sv.originalWidth*(percentage/100.0f));
		int newHeight = Mathf.RoundToInt(SavedValues.sv.originalHeight*(percentage/100.0f));
		GUI.Label (resolutionTextRect, "resolution: " + percentage + "% ("+newWidth + " x " + newHeight + ")", optionsTextStyle);

		// The range 0.25 to 1.0 keeps the resolution at least a quarter of the original size.
		resolutionSliderValue = GUI.HorizontalSlider (resolutionSliderRect, oldResolutionSliderValue, 0.25f, 1.0f);

		if(oldResolutionSliderValue != resolutionSliderValue)
		{
			oldResolutionSliderValue = resolutionSliderValue;
		}
		
		// Applied and saved only when the press ends, not while dragging; the rounded percentage
		// is used, so 0.504 becomes 0.5.
		if(checkSliderReleased(resolutionSliderRect))
		{
			float rf = (float) percentage/100;
				setResolution (rf);
				SavedValues.sv.resolutionFactor = rf;
				SavedValues.sv.save();
		}


		GUI.Label (spdTextRect, ("ship finger distance: " + Mathf.RoundToInt(spdSliderValue)), optionsTextStyle);
		// Range 0 to 10; the label rounds it, but the raw float is what gets stored.
		spdSliderValue = GUI.HorizontalSlider (spdSliderRect, oldSpdSliderValue, 0.0f, 10.0f);
		
		if(oldSpdSliderValue != spdSliderValue)
		{
			oldSpdSliderValue = spdSliderValue;
		}
		
		// Uses a separate latch, so the two sliders cannot clear each other's press.
		if(checkSliderReleased2(spdSliderRect))
		{
			SavedValues.sv.upFromPointer = spdSliderValue;
			SavedValues.sv.save();
		}

		GUI.Label (showFpsTextRect, "show fps: ", optionsTextStyle);

		// Only the button that would change the state is enabled: "on" while FPS is hidden, "off"
		// while it is shown.
		bool sf = SavedValues.sv.showFps;
		GUI.enabled = !sf;
		if(GUI.Button(showFpsOnRect, "on"))
		{
			if(!sf)
			{
				ShowFPS.sf.setOn(true);
				SavedValues.sv.showFps = true;
				SavedValues.sv.save();
			}
		}
		GUI.enabled = sf;
		if(GUI.Button(showFpsOffRect, "off"))
		{
			if(sf)
			{
				ShowFPS.sf.setOn(false);
				SavedValues.sv.showFps = false;
				SavedValues.sv.save();
			}
		}

		GUI.enabled = true;


		if (GUI.Button (backRect, "Back")) 
		{
			submenu = 0;
			CamMover.cm.setNewGoal(0);
		}
	}	
	
	/// <summary>
	/// Returns true once, on the first call with no touch and no held mouse button after a press
	/// was seen inside sliderRect.
	/// </summary>
	private bool checkSliderReleased(Rect sliderRect)
	{
		bool returns = false;

		if(Input.touchCount > 0)
		{
			// Input positions have their origin at the bottom left and GUI rects at the top left,
			// hence h − y.
			if(sliderRect.Contains(new Vector2(Input.GetTouch(0).position.x, h-Input.GetTouch(0).position.y)))
			{
				pressOnSlider = true;
			}			
		}
		if(Input.GetMouseButton(0))
		{
			if(sliderRect.Contains(new Vector2(Input.mousePosition.x, h-Input.mousePosition.y)))
			{
				pressOnSlider = true;
			}			
		}
		// A press that starts elsewhere and then moves onto the slider also latches it.
		if(pressOnSlider)
		{
			if(Input.touchCount == 0)
			{
				if( !Input.GetMouseButton(0))
				{
					returns = true;
					pressOnSlider = false;
				}

			}
		}
		//do stuff only if slider has been released
		return returns;
	}

	private void fillButtons_survival()
	{
		float rel_btnHeight = 0.1f;
		float rowSpacing = 0.02f;
		float spacer = rowSpacing;
		//size
		float rowHeight = rel_btnHeight;


		//percentage
		float sw_start = 0.1f;
		float sw_end = 0.9f;


		// Offsets before the margin: best time 0.02, level rows 0.14, 0.26, 0.38 and 0.50, Back
		// 0.72. The buttons start levels 100 to 103.
		Rect maxTimeRect = makeButtonRect (spacer, rel_btnHeight);
		spacer += rowHeight + rowSpacing;

		Rect rect_level1 = makeButtonRectCW (spacer, rel_btnHeight, sw_start, sw_end);
		spacer += rowHeight + rowSpacing;

		Rect rect_level2 = makeButtonRectCW (spacer, rel_btnHeight, sw_start, sw_end);
		spacer += rowHeight + rowSpacing;

		Rect rect_level3 = makeButtonRectCW (spacer, rel_btnHeight, sw_start, sw_end);
		spacer += rowHeight + rowSpacing;

		Rect rect_level4 = makeButtonRectCW (spacer, rel_btnHeight, sw_start, sw_end);
		spacer += 2* rowHeight + rowSpacing;

		Rect rect_back = makeButtonRect(spacer, rel_btnHeight);

		string time = secondsToTime (SavedValues.sv.maxSurvivalTime);
		GUI.Label(maxTimeRect, "Best Time: " + time, upgradeTextStyle);
		if(GUI.Button(rect_level1, "Beach"))
		{
			submenu = 10;
			startLevel(100);
		}

		if(GUI.Button(rect_level2, "Desert"))
		{
			submenu = 10;
			startLevel(101);
		}

		if(GUI.Button(rect_level3, "Jungle"))
		{
			submenu = 10;
			startLevel(102);
		}
		
		if(GUI.Button(rect_level4, "City"))
		{
			submenu = 10;
			startLevel(103);
		}

		if(GUI.Button(rect_back, "Back"))
		{
			CamMover.cm.setNewGoal(0);
			submenu  = 0;
		}
	}

	/// <summary>
	/// Same latch logic as checkSliderReleased, but using pressOnSlider2 for the speed slider.
	/// </summary>
	private bool checkSliderReleased2(Rect sliderRect)
	{
		bool returns = false;
		
		if(Input.touchCount > 0)
		{
			if(sliderRect.Contains(new Vector2(Input.GetTouch(0).position.x, h-Input.GetTouch(0).position.y)))
			{
				pressOnSlider2 = true;
			}			
		}
		if(Input.GetMouseButton(0))
		{
			if(sliderRect.Contains(new Vector2(Input.mousePosition.x, h-Input.mousePosition.y)))
			{
				pressOnSlider2 = true;
			}			
		}
		if(pressOnSlider2)
		{
			if(Input.touchCount == 0)
			{
				if( !Input.GetMouseButton(0))
				{
					returns = true;
					pressOnSlider2 = false;
				}
				
			}
		}
		//do stuff only if slider has been released
		return returns;
	}

	private void fillButtons_credits()
	{
		float rel_btnHeight = 0.1f;

		tmp_btnHeight = rel_btnHeight;

		float rel_fillerHeight = 0.7f;
		
		// Credits fill 0.7 of the height from offset 0.05, and Back follows directly at 0.75.
		Rect creditsRect = makeButtonRect (rel_btnHeight/2, rel_fillerHeight);
		Rect backRect = makeButtonRect (rel_fillerHeight+rel_btnHeight/2, rel_btnHeight);

		GUI.Label (creditsRect, creditsString, creditsTextStyle);
		if (GUI.Button (backRect, "Back")) 
		{
			submenu = 0;
			CamMover.cm.setNewGoal(0);
		}

	}




	private Rect[] makeLevelButtonRects()
	{
		int levelCount = levels.Length * sublevels + 2;//survival n back button
		float rel_btnHeight = 0.1f;
		tmp_btnHeight = rel_btnHeight;
		float rel_totalHeight = rel_btnHeight + rel_btnHeight * betweenButtonPadding;
		// Rows advance 0.11 after every third button: campaign rows at 0.1, 0.21, 0.32 and 0.43,
		// infinite mode at 0.54, and Back one button height lower at 0.75.
		tmp_btnPoint = rel_btnHeight;

		Rect[] returns = new Rect[levelCount];

		for(int i = 0; i < levelCount-2; i++)
		{

			int buttonPos = Mathf.FloorToInt(i%sublevels);



			returns[i] = makeButtonRectHPP(tmp_btnPoint, rel_btnHeight, buttonPos, sublevels, 0.007f);
			if(buttonPos == sublevels-1)
			{
				tmp_btnPoint += rel_totalHeight;
			}
		}
		returns[levelCount-2] = makeButtonRectHPP(tmp_btnPoint, rel_btnHeight, 0, 1, 0.007f);
		tmp_btnPoint += rel_totalHeight + rel_btnHeight;
		returns[levelCount-1] = makeButtonRectHPP(tmp_btnPoint, rel_btnHeight, 0, 1, 0.007f);

		return returns;
	}

	private Rect[] makeUpgradeRects()
	{
		// Five upgrades times three columns, plus Back, gives 16 rects.
		int upgradesCount = upgradeStrings.Length * 3 + 1;
		float rel_btnHeight = 0.1f;
		tmp_btnHeight = rel_btnHeight;
		float rel_totalHeight = rel_btnHeight + rel_btnHeight * betweenButtonPadding;
		// The first row is at 0.14; five rows 0.11 apart end at 0.69, and Back goes 0.06 further,
		// at 0.75.
		tmp_btnPoint = rel_btnHeight * 1.5f - rel_btnHeight * betweenButtonPadding;
		
		Rect[] returns = new Rect[upgradesCount];

		for(int i = 0; i < upgradesCount-1; i++)
		{
			int buttonPos = Mathf.FloorToInt(i%3);
			
			
			
			returns[i] = makeButtonRectHP(tmp_btnPoint, rel_btnHeight, buttonPos, 3);
			if(buttonPos == 2)
			{
				tmp_btnPoint += rel_totalHeight;
			}
		}

		tmp_btnPoint += rel_totalHeight-rel_btnHeight*0.5f;
		returns[upgradesCount-1] = makeButtonRect(tmp_btnPoint, rel_btnHeight);

		return returns;
	}



	//creates a button that is the width of a slot and moves to the right height wise
	private Rect makeButtonRect(float startHeight, float height)
	{
		return new Rect(mif(w, globalPadding), mif(h, globalPadding+startHeight), mif(w, 1.0f - 2*globalPadding), mif(h, height));
	}

	//creates a button that is the width of a slot and moves to the right height wise
	private Rect makeButtonRectHPP(float startHeight, float height, int pos, int parts, float betweenPadding)
	{
		// Splits the 0.8 inner width into parts columns and insets each by betweenPadding on both
		// sides; with 3 parts and 0.007, column 1 starts at 0.3737w and is 0.2527w wide.
		float relativeWidth = (1.0f - 2*globalPadding)/parts;
		float relBetweenPad = relativeWidth - 2*betweenPadding;
		float relativePos = globalPadding + pos*relativeWidth;
		return new Rect(mif(w, relativePos+betweenPadding), mif(h, globalPadding+startHeight), mif(w, relBetweenPad), mif(h, height));
	}


	private Rect makeButtonRectHP(float startHeight, float height, int pos, int parts)
	{
		
		// Same columns without insets, so neighbouring rects touch.
		float relativeWidth = (1.0f - 2*globalPadding)/parts;
		float relativePos = globalPadding + pos*relativeWidth;
		return new Rect(mif(w, relativePos), mif(h, globalPadding+startHeight), mif(w, relativeWidth), mif(h, height));
	}

	private Rect makeButtonRectCW(float startHeight, float height, float rel_start, float rel_end)
	{
		// rel_start and rel_end are fractions of the inner width: 0.5 to 0.75 gives x 0.5w and
		// width 0.2w.
		float relativeWidth = (rel_end-rel_start);
		float relativePos = globalPadding + (1.0f-2*globalPadding)*rel_start;
		return new Rect(mif(w, relativePos), mif(h, globalPadding+startHeight), mif(w, (1.0f - 2*globalPadding)*relativeWidth), mif(h, height));
	}


	private Rect makeUpgradeRectHP(float startHeight, float height, int pos)
	{
		// Columns take 0.5, 0.1 and 0.4 of the inner width for pos 0, 1 and 2; any other pos gives
		// zero width at x 0.
		float rel_half = (1.0f - 2 * globalPadding) * 0.5f;
		float rel_onefifth = (1.0f - 2 * globalPadding) * 0.1f;
		float rel_twoFifth = (1.0f - 2 * globalPadding) * 0.4f;
		float relW = 0.0f;
		float relP = 0.0f;
		if(pos == 0) 
		{
			relW = rel_half;
			relP = globalPadding;
		}
		else if(pos == 1) 
		{
			relW = rel_onefifth;
			relP = globalPadding + rel_half;
		}
		else if(pos == 2) 
		{
			relW = rel_twoFifth;
			relP = globalPadding + rel_half + rel_onefifth;
		}
		return new Rect(mif(w, relP ), mif(h, globalPadding+startHeight), mif(w, relW), mif(h, height));
	}

	private void startLevel(int l)
	{ 
		// Stores the chosen level for the next scene, moves the camera to goal 10, and has Update
		// start the takeoff 1.2 seconds later.
		ScenePersistence.sp.selectedLevel = l;
		CamMover.cm.setNewGoal(10);
		takeoff_ready = true;
		takeoff_StartTime = Time.time + 1.2f;
	}

	private void animateTakeoff()
	{
		o_ship.animation.Play();
		o_doorLeft.animation.Play();
		o_doorRight.animation.Play();
	}

	public void showLoadingInfo()
	{
		// Code 11 draws only the loading banner and its box.
		submenu = 11;
	}

	private int mif(int i, float f)
	{
		// Rounds a size times a fraction to whole pixels: mif(800, 0.1) = 80.
		return Mathf.RoundToInt (i * f);
	}

	public void setResolution(float rf)
	{
		int modifiedWidth = SavedValues.sv.originalWidth;
		int modifiedHeight = SavedValues.sv.originalHeight;
		// Factors of 1 or more keep the original size; smaller factors scale both sides, so 0.5 on
		// 1920×1080 gives 960×540. Fullscreen is requested in every case.
		if(rf < 1.0f)
		{
			modifiedWidth  = Mathf.RoundToInt(SavedValues.sv.originalWidth*rf);
			modifiedHeight = Mathf.RoundToInt(SavedValues.sv.originalHeight*rf);	
			Debug.Log ("Resolution set to " + modifiedWidth + "*" + modifiedHeight);
		}
		Screen.SetResolution(modifiedWidth, modifiedHeight, true);
	}

	private string secondsToTime(int t)
	{
		// Two-digit padding on both parts: 125 gives "02:05", and minutes beyond 99 print all
		// their digits.
		int m = t / 60;
		int s = t % 60;
		string ms = string.Empty + (m);
		if(m < 10) ms = "0" + m;
		string ss = string.Empty + (s);
		if(s < 10) ss = "0" + s;
		return ms+":"+ss;
	}
}
