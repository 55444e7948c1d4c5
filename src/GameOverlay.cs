/*
 * Draws the in-game HUD with Unity's immediate-mode GUI. It shows a top bar with money or a
 * survival timer and a shield bar, optional charge and boss bars, and, depending on
 * GameValues.gv.levelStage, a pause menu, a game-over panel or an animated win panel. Update polls
 * screen size, resolution factor, player health, boss and charge values, and rebuilds the cached
 * Rects only when one of them changes. OnGUI then only draws with those rects and with styles it
 * builds lazily. Other scripts drive the overlay through its public methods, such as setPause,
 * win, playerDeath and the boss and charge setters. Layout numbers are fractions of screen width
 * or height that mif turns into pixels.
 */
using UnityEngine;

public class GameOverlay : MonoBehaviour {
	/// <summary>
	/// Singleton handle: Awake keeps the first instance and destroys the GameObject of any later
	/// one.
	/// </summary>
	public static GameOverlay go;
	
	public GUISkin guiSkin1;
	
	Rect moneyTextRect;
	Rect bgRectTop;
	Rect bgRectPauseMenu;
	
	GUIStyle moneyTextStyle;
	GUIStyle bossTextStyle;
	GUIStyle pauseMenuTextStyle;
	GUIStyle pauseMenuDegreesTextStyle;
	GUIStyle pauseMenuTitleStyle;
	GUIStyle gameOverTitleStyle;
	
	/// <summary>
	/// Top bar height as a fraction of screen height; the pause, win and game-over layouts also
	/// start below this offset.
	/// </summary>
	float bgRectTopHeight=0.04f;
	
	RectOffset healthPadding;
	
	Rect bossTextRect;
	Rect chargeTextRect;
	Rect shieldTextRect;
	Rect healthBarRect;
	Rect healthBarBgRect;
	public Texture healthBarTexture;
	public Texture healthBarBgTexture;
	
	Rect bossBarRect;
	Rect bossBarBgRect;
	public Texture bossBarTexture;
	public Texture bossBarBgTexture;
	
	Rect chargeBarRect;
	Rect chargeBarBgRect;
	public Texture chargeBarTexture;
	public Texture chargeBarBgTexture;
	
	public Font moneyTextFont;
	public Font pauseMenuTextFont;
	
	/// <summary>
	/// Bar placement: left and width are fractions of screen width, top and height are fractions of
	/// screen height (see healthChange). hbTop also positions the money text.
	/// </summary>
	public float hbTop;
	public float hbLeft;
	public float hbHeight;
	public float hbWidth;
	
	public float bhbTop;
	public float bhbLeft;
	public float bhbHeight;
	public float bhbWidth;

	public float cbTop;
	public float cbLeft;
	public float cbHeight;
	public float cbWidth;

	GameObject player;
	PlayerController pc;
	
	GameValues gv;
	int w;
	int h;
	
	/// <summary>
	/// These rel_ values are fractions of screen width, converted to pixel font sizes and padding
	/// by mif.
	/// </summary>
	public float rel_healthPadding;
	public float rel_healthFontsize;
	public float rel_pauseMenuFontsize;
	public float rel_pauseMenuTitleFontsize;
	public float rel_gameOverTitleFontsize;
	/// <summary>
	/// Slider thumb side as a fraction of screen width; the slider track is given half that height.
	/// </summary>
	public float rel_sliderThumbSize=0.08f;
	
	public Texture bgTextureTop;
	
	private bool pause;
	int maxHealth;
	int maxHealthBoss;
	
	/// <summary>
	/// Last-seen values that Update compares against; oldRF, oldW and oldH start at 0, so the first
	/// Update with SavedValues present re-runs resolutionChange.
	/// </summary>
	int oldHealth;
	float oldRF;
	int oldW;
	int oldH;
	
	float rHealth;
	float rHealthBoss;
	
	bool bossPresent;
	bool bossHealthChanged=true;
	/// <summary>
	/// Starts at -1 so the boss bar computes as empty until updateBossHealth supplies a real value.
	/// </summary>
	int bossHealth=-1;
	bool chargeAvailable=false;
	float oldCharge;
	float charge;
	float maxCharge;
	
	float bgrt;
	float yHalf;
	
	/// <summary>
	/// True when the touch that opened the pause menu was in the upper half; redoPauseRect then
	/// places the menu in the lower half, and the reverse.
	/// </summary>
	private bool lastTouchTop=true;
	
	Rect pmrTitle;
	Rect pmrSideShotText;
	Rect pmrSideShotSlider;
	Rect pmrSideShotDegrees;
	Rect pmrMissilesText;
	Rect pmrMissilesButton1;
	Rect pmrMissilesButton2;
	Rect pmrMissilesButton3;
	Rect pmrChargeText;
	Rect pmrChargeButton1;
	Rect pmrChargeButton2;
	Rect pmrQuitButton;
	
	Rect goBox;
	Rect goTitle;
	Rect goButton;
	
	Rect winBox;
	Rect winTitle;
	Rect winKillsText;
	Rect winKills;
	Rect winMoneyText;
	Rect winMoney;
	Rect winMoneyTotalText;
	Rect winMoneyTotal;
	Rect winButton;

	private float pmph=0.02f;
	
	float oldSsSliderValue=45f;
	float ssSliderValue=45f;
	
 	/// <summary>
 	/// Sentinel so the first Update treats the current levelStage as a change.
 	/// </summary>
 	int oldLevelStage=999999;
	
	bool btnSkinSet;
	
	/// <summary>
	/// Far-future time so no win phase advances until Update sets a real start time.
	/// </summary>
	float nextPhaseTime=1000000000000f;
	public float winPhaseCount=1f;
	public float winPhaseBetween=0.3f;
	/// <summary>
	/// Win animation phase; -1 means not running. Phases 1, 3 and 5 count up kills, level money and
	/// total money; phases 0, 2, 4 and 6 are pauses; above 6 the return button appears.
	/// </summary>
	int winPhase=-1;
	
	float wph=0.11f;
	
	string winKE=string.Empty;
	string winRM=string.Empty;
	string winTM=string.Empty;
	
	bool newLevelUnlocked;
	float winStartTime;
	
	float lastPhaseTime;
	
	bool survival;
	float startTime;
	int roundTime;
	bool newSurvivalRecord;
	
	void Awake () {
		if(go==null) {
			go=this;
		}
		else if(go!=this) {
			Destroy(gameObject);
		}
		
		gv=GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
		player=GameObject.FindGameObjectWithTag("Player");
		pc=player.GetComponent<PlayerController>();
		maxHealth=gv.getPlayerHealth();
		
		// A selectedLevel of 100 or more marks survival mode, which shows a timer instead of money
		// and a different game-over panel.
		survival=ScenePersistence.sp.selectedLevel>=100;
		startTime=Time.time;
	}
	
	void Start () {
		resolutionChange();		
	}
	
	void Update () {
		if(SavedValues.sv!=null)
			if(oldRF!=SavedValues.sv.resolutionFactor || oldW!=Screen.width || oldH!=Screen.height) {
			oldRF=SavedValues.sv.resolutionFactor;
			oldW=Screen.width;
			oldH=Screen.height;
			resolutionChange();
			}
		
		if(pc.health!=oldHealth) {
			oldHealth=pc.health;
			healthChange();
		}
		
		if(bossPresent && bossHealthChanged) {
			bossHealthChange();
			bossHealthChanged=false;
		}
	
		if(chargeAvailable && charge!=oldCharge) {
			oldCharge=charge;
			chargeChange();
		}
		
		// Entering stage -1 lays out the game-over box; entering -2 (set by win) starts the win
		// counter with a first pause of winPhaseBetween.
		if(oldLevelStage!=GameValues.gv.levelStage) {
			oldLevelStage=GameValues.gv.levelStage;
			if(GameValues.gv.levelStage==-1) {
				redoGameOverRect();
			}
			else if(GameValues.gv.levelStage==-2) {
				winPhase=0;
				lastPhaseTime=Time.time;
				nextPhaseTime=Time.time+winPhaseBetween;
			}
		}
		
		if(winPhase>=0) {
			updateWinNumbers();
		}
	}
	
	/// <summary>
	/// Each phase sets timeStep to the length of the phase after it, so counting phases last
	/// winPhaseCount and pauses last winPhaseBetween. With defaults 1 and 0.3, the button appears
	/// after about 4.2 s. At most one phase is advanced per frame.
	/// </summary>
	void updateWinNumbers() {
		int ke=GameValues.gv.killedEnemies;
		int rm=SavedValues.sv.money-GameValues.gv.startMoney;
		int tm=SavedValues.sv.money;
		
		float timeStep=winPhaseCount;
		
		if(winPhase==1) {
			timeStep=winPhaseBetween;
			// part rises from 0 to 1 over the counting phase; with 40 kills and half the phase
			// gone it is 0.5, so "20" is shown.
			float part=1f-((nextPhaseTime-Time.time)/winPhaseCount);
			int rke=Mathf.RoundToInt(ke*part);
			winKE=string.Empty+rke;
		}
		else if(winPhase==2) {
			timeStep=winPhaseCount;
		}
		else if(winPhase==3) {
			timeStep=winPhaseBetween;
			float part=1f-((nextPhaseTime-Time.time)/winPhaseCount);
			int rrm=Mathf.RoundToInt(rm*part);
			winRM=rrm+"$";
		}
		else if(winPhase==4) {
			timeStep=winPhaseCount;
		}
		else if(winPhase==5) {
			timeStep=winPhaseBetween;
			float part=1f-((nextPhaseTime-Time.time)/winPhaseCount);
			// Total money counts up from startMoney by the same fraction of level earnings, ending
			// at the saved total.
			int rtm=GameValues.gv.startMoney+Mathf.RoundToInt(rm*part);
			winTM=rtm+"$";
		}
		
		// Once a phase is past, its final exact value replaces the rounded running value.
		if(winPhase>1)
			winKE=string.Empty+ke;
		if(winPhase>3)
			winRM=rm+"$";
		if(winPhase>5)
			winTM=tm+"$";
		
		if(Time.time>nextPhaseTime) {
			winPhase++;
			lastPhaseTime=nextPhaseTime;
			nextPhaseTime+=timeStep;
		}
	}
	
	/// <summary>
	/// Rebuilds every pixel rect and size from the current screen. Styles are only resized if
	/// setUpStyles has already created them; otherwise they pick up the sizes when they are
	/// created. The bar methods run last because their rects also depend on w and h.
	/// </summary>
	void resolutionChange() {
		w=Screen.width;
		h=Screen.height;
		
		moneyTextRect=new Rect(0,mif(h,hbTop),w,mif(h,0.1f));
		
		bgRectTop=new Rect(0f,0f,mif(w,1f),mif(h,bgRectTopHeight));
		
		redoPauseRect();
		
		healthPadding=new RectOffset(mif(w,rel_healthPadding),mif(w,rel_healthPadding),mif(w,rel_healthPadding),mif(w,rel_healthPadding));
		
		guiSkin1.button.fontSize=mif(w,rel_pauseMenuFontsize);
		
		if(moneyTextStyle!=null) {
			moneyTextStyle.fontSize=mif(w,rel_healthFontsize);	
			moneyTextStyle.padding=healthPadding;
		}
		
		if(bossTextStyle!=null) {
			bossTextStyle.fontSize=mif(w,rel_healthFontsize);	
		}
		
		if(pauseMenuTextStyle!=null) {
			pauseMenuTextStyle.fontSize=mif(w,rel_pauseMenuFontsize);
		}
		if(pauseMenuDegreesTextStyle!=null) {
			pauseMenuDegreesTextStyle.fontSize=mif(w,rel_pauseMenuFontsize);
		}
		if(pauseMenuTitleStyle!=null) {
			pauseMenuTitleStyle.fontSize=mif(w,rel_pauseMenuTitleFontsize);
		}
		
		if(gameOverTitleStyle!=null) {
			gameOverTitleStyle.fontSize=mif(w,rel_gameOverTitleFontsize);
		}
		
		guiSkin1.horizontalSliderThumb.fixedWidth=w*rel_sliderThumbSize;
		guiSkin1.horizontalSliderThumb.fixedHeight=w*rel_sliderThumbSize;
		guiSkin1.horizontalSlider.fixedHeight=w*rel_sliderThumbSize*0.5f;
		// Negative top padding of a quarter thumb size on the half-height track.
		guiSkin1.horizontalSlider.padding.top=Mathf.RoundToInt(w*rel_sliderThumbSize*-0.25f);
		
		healthChange();
		bossHealthChange();
		chargeChange();
	}

	/// <summary>
	/// Worked example, with w=900 and h=1600: bgrt=64, yHalf=832, margin=18, menu start 82 (or 850
	/// when lastTouchTop), height 732. Rows are mif(h,0.06)=96 px high and advance by 1.5 rows.
	/// Columns are fractions of the inner width: label 0 to 0.35, slider 0.35 to 0.93, degrees 0.93
	/// to 1.
	/// </summary>
	void redoPauseRect() {	
		bgrt=mif(h,bgRectTopHeight);
		yHalf=bgrt+(h-bgrt)*0.5f;
		
		float pmrectStart=bgrt+mif(w,pmph);
		float pmrectHeight=yHalf-bgrt-2*mif(w,pmph);
		if(lastTouchTop) {
			pmrectStart=yHalf+mif(w,pmph);
		}
		
		bgRectPauseMenu=new Rect(mif(w,pmph),pmrectStart,mif(w,1f-2f*pmph),pmrectHeight);
		
		float pmrh=mif(h,0.06f);
		float pmrh2=pmrh*0.5f;
		float pmrh3=pmrh*0.3333f;
		
		float pmrp1=0.35f;
		
		float pmcr=pmrectStart;
		
		pmrTitle=makePmRect(pmcr,pmrh);
		pmcr+=pmrh;
		
		pmrSideShotText=makePmRectCW(pmcr,pmrh,0f,pmrp1);
		// The slider starts a third of a row lower and is two thirds as tall, so it sits low
		// beside its label.
		pmrSideShotSlider=makePmRectCW(pmcr+pmrh3,pmrh-pmrh3,pmrp1,0.93f);
		pmrSideShotDegrees=makePmRectCW(pmcr,pmrh,0.93f,1f);
		pmcr+=pmrh+pmrh2;
		
		float csp=0f;
		// The 0.65 left after the label is split into three missile buttons here and into two
		// charge buttons below.
		float p3=(1f-pmrp1)/3f;
		pmrMissilesText=makePmRectCW(pmcr,pmrh,0,pmrp1);
		csp+=pmrp1;
		pmrMissilesButton1=makePmRectCW(pmcr,pmrh,csp,csp+p3);
		csp+=p3;
		pmrMissilesButton2=makePmRectCW(pmcr,pmrh,csp,csp+p3);
		csp+=p3;
		pmrMissilesButton3=makePmRectCW(pmcr,pmrh,csp,csp+p3);
		pmcr+=pmrh+pmrh2;
		
		csp=0f;
		p3=(1f-pmrp1)/2f;
		pmrChargeText=makePmRectCW(pmcr,pmrh,0,pmrp1);
		csp+=pmrp1;
		pmrChargeButton1=makePmRectCW(pmcr,pmrh,csp,csp+p3);
		csp+=p3;
		pmrChargeButton2=makePmRectCW(pmcr,pmrh,csp,csp+p3);
		// An extra half row of gap before the centred exit button.
		pmcr+=pmrh+pmrh2*2f;
		
		pmrQuitButton=makePmRectCW(pmcr,pmrh,0.3333f,0.6666f);
	}
	
	/// <summary>
	/// Win and survival-result layout: a title row, three label/value rows split at two thirds of
	/// the width, then a wider button. The box begins a quarter margin above the first row.
	/// </summary>
	void redoWinRect() {	
		bgrt=mif(h,bgRectTopHeight);
		yHalf=bgrt+(h-bgrt)*0.5f;
		
		float pmrectStart=bgrt+mif(w,wph+0.2f);
		float pmrh=mif(h,0.06f);
		float pmrectHeight=yHalf-bgrt-2*mif(w,wph)+pmrh*0.3333f;
		
		float csp=0.6666f;
		
		winBox=new Rect(mif(w,wph),pmrectStart-mif(w,wph/4),mif(w,1f-2f*wph),pmrectHeight);
		
		float pmcr=pmrectStart;
		
		winTitle=makeWinRectCW(pmcr,pmrh,0f,1f);
		pmcr+=pmrh;
		
		winKillsText=makeWinRectCW(pmcr,pmrh,0f,csp);
		winKills=makeWinRectCW(pmcr,pmrh,csp,1f);
		pmcr+=pmrh;
		
		winMoneyText=makeWinRectCW(pmcr,pmrh,0f,csp);
		winMoney=makeWinRectCW(pmcr,pmrh,csp,1f);
		pmcr+=pmrh;
		
		winMoneyTotalText=makeWinRectCW(pmcr,pmrh,0f,csp);
		winMoneyTotal=makeWinRectCW(pmcr,pmrh,csp,1f);
		pmcr+=pmrh*1.3333f;

		winButton=makeWinRectCW(pmcr,pmrh,0.15f,0.85f);

	}	
	
	/// <summary>
	/// The game-over box is centred on yHalf. Its side margins are about 15% of the width, and it
	/// holds the title just above the centre and the button just below it.
	/// </summary>
	void redoGameOverRect() {
		bgrt=mif(h,bgRectTopHeight);
		yHalf=bgrt+(h-bgrt)*0.5f;
		
		float pmrh=mif(h,0.06f);
		float pmrh2=0.5f*mif(w,0.15f);
		
		goBox=new Rect(pmrh2*2,yHalf-pmrh-0.5f*pmrh2,w-4f*pmrh2,2*pmrh+pmrh2);
		
		goTitle=makeGoRect(yHalf-1.2f*pmrh,pmrh);
		goButton=makeGoRect(yHalf+0.2f*pmrh,pmrh);
	}
	
	/// <summary>
	/// Side inset of about 30% of the width on each side, so the content is narrower than goBox.
	/// </summary>
	Rect makeGoRect(float startHeight, float height) {
		float sp=2*mif(w,0.15f);
		return new Rect(sp,startHeight,w-2f*sp,height);
	}
	
	/// <summary>
	/// The rect spans from the inset to the right screen edge, and the inset is also added to y.
	/// </summary>
	Rect makePmRect(float startHeight, float height) {
		float sp=2*mif(w,pmph);
		return new Rect(sp,sp+startHeight,w-sp,height);
	}
	
	Rect makeWinRect(float startHeight, float height) {
		float sp=2*mif(w,wph);
		return new Rect(sp,sp+startHeight,w-sp,height);
	}
	
	/// <summary>
	/// Column rect inside an inner width of w minus the inset on both sides. For example, with
	/// w=900 the inset is 36 and the inner width 828, so start 0.35 and end 0.93 give x=325.8 and
	/// width about 480.2.
	/// </summary>
	Rect makePmRectCW(float startHeight, float height, float start, float end) {
		float sp=2*mif(w,pmph);
		int twWidth=w-Mathf.RoundToInt(sp*2);
		float nw=twWidth*(end-start);
		return new Rect(sp+fmif(twWidth,start),sp+startHeight,nw,height);
	}
	
	/// <summary>
	/// Same column maths as makePmRectCW, but y is used as given without adding the inset.
	/// </summary>
	Rect makeWinRectCW(float startHeight, float height, float start, float end) {
		float sp=2*mif(w,wph);
		int twWidth=w-Mathf.RoundToInt(sp*2);
		float nw=twWidth*(end-start);
		return new Rect(sp+fmif(twWidth,start),startHeight,nw,height);
	}
	
	/// <summary>
	/// The filled rect covers the health fraction and the background rect fills the rest, so
	/// together they span hbWidth. For example, 30 of 120 health gives 0.25; with w=900 and
	/// hbWidth=0.4, the filled part is 90 px and the background 270 px. Health of 0 or less gives
	/// an empty bar.
	/// </summary>
	void healthChange() {
		if(pc.health>0) {
			rHealth=(float)pc.health/maxHealth;
		}
		else {
			rHealth=0f;
		}
		float w1=mif(w,hbWidth*rHealth);
		shieldTextRect=new Rect(mif(w,hbLeft),mif(h,hbTop),mif(w,hbWidth),mif(h,hbHeight));
		healthBarRect=new Rect(mif(w,hbLeft),mif(h,hbTop),w1,mif(h,hbHeight));
		healthBarBgRect=new Rect(mif(w,hbLeft)+w1,mif(h,hbTop),fmif(w,hbWidth*(1f-rHealth)),mif(h,hbHeight));
	}
	
	/// <summary>
	/// Same split as the shield bar; a boss health of 0 or less, including the initial -1, shows an
	/// empty bar.
	/// </summary>
	void bossHealthChange() {
		if(bossHealth>0) {
			rHealthBoss=(float)bossHealth/maxHealthBoss;
		}
		else {
			rHealthBoss=0f;
		}
		float w1=fmif(w,bhbWidth*rHealthBoss);
		bossTextRect=new Rect(mif(w,bhbLeft),mif(h,bhbTop),mif(w,bhbWidth),mif(h,bhbHeight));
		bossBarRect=new Rect(mif(w,bhbLeft),mif(h,bhbTop),w1,mif(h,bhbHeight));
		bossBarBgRect=new Rect(mif(w,bhbLeft)+w1,mif(h,bhbTop),fmif(w,bhbWidth*(1f-rHealthBoss)),mif(h,bhbHeight));
	}
	
	/// <summary>
	/// charge is used directly as the filled fraction, so 1 fills the bar; negative values are
	/// clamped to 0.
	/// </summary>
	void chargeChange() {
		float cha=charge;
		if(charge<0)
			cha=0f;
		float w1=fmif(w,cbWidth*cha);
		chargeTextRect=new Rect(mif(w,cbLeft),mif(h,cbTop),mif(w,cbWidth),mif(h,cbHeight));
		chargeBarRect=new Rect(mif(w,cbLeft),mif(h,cbTop),w1,mif(h,cbHeight));
		chargeBarBgRect=new Rect(mif(w,cbLeft)+w1,mif(h,cbTop),fmif(w,cbWidth*(1f-cha)),mif(h,cbHeight));
	}
	
	/// <summary>
	/// Acts only on a real change. Pausing records which half was touched (lty must be in GUI
	/// coordinates, compared with yHalf), re-lays out the menu and loads the saved side-shot angle
	/// into the slider. Unpausing saves settings, which is also when a slider change is persisted.
	/// </summary>
	public void setPause(bool p,float lty) {
		if(pause!=p) {
			pause=p;
			if(p) {
				lastTouchTop=lty<yHalf;
				redoPauseRect();
				ssSliderValue=SavedValues.sv.cp_ssAngle;
				oldSsSliderValue=SavedValues.sv.cp_ssAngle;
			}
			if(!p) {
				SavedValues.sv.save();
			}
		}
	}
	
	/// <summary>
	/// When not paused, every touch counts as outside. When paused, a touch counts as outside only
	/// if it is in the same half as the opening touch, which is the half the menu does not cover.
	/// </summary>
	public bool touchIsOutside(float y) {
		if(!pause)
			return true;
		
		bool res=false;
		bool touchTop=y<yHalf;
		if(lastTouchTop && touchTop || !lastTouchTop && !touchTop) {
			res=true;
		}
		return res;
	}
	
	/// <summary>
	/// GUI calls are only valid inside OnGUI, so styles are built here first. The custom skin is
	/// applied for the menus and cleared afterwards.
	/// </summary>
	void OnGUI()
	{
		setUpStyles();
		
		doTop();
		doCharge();
		doBossHealth();
		
		GUI.skin=guiSkin1;
		
		if(GameValues.gv.levelStage>=0) {
			doPauseMenu();
		}
		else if(GameValues.gv.levelStage==-1) {
			if(survival) {
				doSurvivalGameOver();
			}
			else {
				doGameOver();
			}
		}
		else if(GameValues.gv.levelStage==-2) {
			doWin();
		}
		
		GUI.skin=null;
	}
	
	/// <summary>
	/// Each style is copied from the active skin's label the first time it is null; later size
	/// changes come from resolutionChange. The button font is assigned once.
	/// </summary>
	void setUpStyles() {
		if(moneyTextStyle==null) {
			moneyTextStyle=new GUIStyle(GUI.skin.label);
			moneyTextStyle.normal.textColor=Color.white;
			
			moneyTextStyle.alignment=TextAnchor.UpperRight;
			moneyTextStyle.wordWrap=false;
			
			
			moneyTextStyle.padding=healthPadding;
			moneyTextStyle.fontSize=mif(w,rel_healthFontsize);
			moneyTextStyle.font=moneyTextFont;
		}
		
		if(bossTextStyle==null) {
			bossTextStyle=new GUIStyle(GUI.skin.label);
			bossTextStyle.normal.textColor=Color.white;
			
			bossTextStyle.alignment=TextAnchor.MiddleCenter;
			bossTextStyle.wordWrap=false;

			bossTextStyle.fontSize=mif(w,rel_healthFontsize);
			bossTextStyle.font=moneyTextFont;
		}
		
		if(pauseMenuTitleStyle==null) {
			pauseMenuTitleStyle=new GUIStyle(GUI.skin.label);
			pauseMenuTitleStyle.normal.textColor=Color.white;
			
			pauseMenuTitleStyle.alignment=TextAnchor.UpperCenter;
			pauseMenuTitleStyle.wordWrap=false;
			
			pauseMenuTitleStyle.fontSize=mif(w,rel_pauseMenuTitleFontsize);
			pauseMenuTitleStyle.font=pauseMenuTextFont;
		}
		
		if(pauseMenuTextStyle==null) {
			pauseMenuTextStyle=new GUIStyle(GUI.skin.label);
			pauseMenuTextStyle.normal.textColor=Color.white;
			
			pauseMenuTextStyle.alignment=TextAnchor.MiddleLeft;
			pauseMenuTextStyle.wordWrap=false;
			
			pauseMenuTextStyle.fontSize=mif(w,rel_pauseMenuFontsize);
			pauseMenuTextStyle.font=pauseMenuTextFont;
		}
		
		if(pauseMenuDegreesTextStyle==null) {
			pauseMenuDegreesTextStyle=new GUIStyle(GUI.skin.label);
			pauseMenuDegreesTextStyle.normal.textColor=Color.white;
			
			pauseMenuDegreesTextStyle.alignment=TextAnchor.MiddleRight;
			pauseMenuDegreesTextStyle.wordWrap=false;

			pauseMenuDegreesTextStyle.fontSize=mif(w,rel_pauseMenuFontsize);
			pauseMenuDegreesTextStyle.font=pauseMenuTextFont;
		}
		
		if(gameOverTitleStyle==null) {
			gameOverTitleStyle=new GUIStyle(GUI.skin.label);
			gameOverTitleStyle.normal.textColor=Color.white;
			
			gameOverTitleStyle.alignment=TextAnchor.MiddleCenter;
			gameOverTitleStyle.wordWrap=false;

			gameOverTitleStyle.fontSize=mif(w,rel_gameOverTitleFontsize);

			gameOverTitleStyle.font=pauseMenuTextFont;
		}
		
		if(!btnSkinSet) {
			btnSkinSet=true;
			guiSkin1.button.font=pauseMenuTextFont;
		}
	}

	void doTop() {		
		if(bgTextureTop!=null) {
			GUI.DrawTexture(bgRectTop,bgTextureTop);
		}
		
		if(survival) {
			string text=secondsToTime(Time.time-startTime);
			// After death in survival mode, the timer freezes at the roundTime recorded by
			// playerDeath.
			if(GameValues.gv.levelStage==-1) {
				text=secondsToTime(roundTime);
			}
			GUI.Label(moneyTextRect,text,moneyTextStyle);
		}
		else {
			GUI.Label(moneyTextRect,GameValues.gv.getMoney()+"$",moneyTextStyle);
		}
		
		if(healthBarTexture!=null && healthBarBgTexture!=null) {
			GUI.DrawTexture(healthBarRect,healthBarTexture);
			GUI.DrawTexture(healthBarBgRect,healthBarBgTexture);

			// The label reuses the centred boss style and spans the full bar width.
			GUI.Label(shieldTextRect,"shield",bossTextStyle);
		}
	}
	
	void doCharge() {
		if(chargeAvailable && chargeBarTexture!=null && chargeBarBgTexture!=null) {
			GUI.DrawTexture(chargeBarRect,chargeBarTexture);
			GUI.DrawTexture(chargeBarBgRect,chargeBarBgTexture);
			
			GUI.Label(chargeTextRect,"charge",bossTextStyle);
		}
	}
	
	void doBossHealth() {
		if(bossPresent && bossBarTexture!=null && bossBarBgTexture!=null) {
			GUI.DrawTexture(bossBarRect,bossBarTexture);
			GUI.DrawTexture(bossBarBgRect,bossBarBgTexture);
			
			GUI.Label(bossTextRect,"boss",bossTextStyle);
		}
	}
	
	void doPauseMenu() {
		if(pause) {
			GUI.skin=guiSkin1;
			
			GUI.enabled=true;
			GUI.Box(bgRectPauseMenu,string.Empty);

			GUI.Label(pmrTitle,"pause menu",pauseMenuTitleStyle);
			
			GUI.enabled=true;
			
			GUI.Label(pmrSideShotText,"side shot angle",pauseMenuTextStyle);
			// The slider reads oldSsSliderValue; a change updates the saved angle in memory only,
			// and it is written out when the game is unpaused.
			ssSliderValue=GUI.HorizontalSlider(pmrSideShotSlider,oldSsSliderValue,0f,90f);
			if(oldSsSliderValue!=ssSliderValue) {
				oldSsSliderValue=ssSliderValue;
				SavedValues.sv.cp_ssAngle=ssSliderValue;
			}
			int ssangle=Mathf.RoundToInt(ssSliderValue);
			GUI.Label(pmrSideShotDegrees,string.Empty+ssangle,pauseMenuDegreesTextStyle);
			
			bool missileUpgrade=SavedValues.sv.upgrade_missiles>0;
			GUI.enabled=missileUpgrade;
			GUI.Label(pmrMissilesText,"missiles go for",pauseMenuTextStyle);
			int curMissileType=SavedValues.sv.cp_missileTarget;
			// The option currently selected is drawn disabled to mark it, and all options are
			// disabled without the missile upgrade. Each click saves at once.
			GUI.enabled=(missileUpgrade && curMissileType!=0);
			if(GUI.Button(pmrMissilesButton1,"closest")) {
				SavedValues.sv.cp_missileTarget=0;
				SavedValues.sv.save();
			}
			GUI.enabled=(missileUpgrade && curMissileType!=1);
			if(GUI.Button(pmrMissilesButton2,"toughest")) {
				SavedValues.sv.cp_missileTarget=1;
				SavedValues.sv.save();
			}
			GUI.enabled=(missileUpgrade && curMissileType!=2);
			if(GUI.Button(pmrMissilesButton3,"weakest")) {
				SavedValues.sv.cp_missileTarget=2;
				SavedValues.sv.save();
			}
			
			bool chargeUpgrade=SavedValues.sv.upgrade_chargeShot>0;
			GUI.enabled=chargeUpgrade;
			GUI.Label(pmrChargeText,"charge beam",pauseMenuTextStyle);
			
			bool curChargeMode=SavedValues.sv.cp_chargeShotTap;
			// "auto fire" is enabled only while tap mode is on, and "tap to fire" only while it is
			// off.
			GUI.enabled=chargeUpgrade && curChargeMode;
			if(GUI.Button(pmrChargeButton1,"auto fire")) {
				SavedValues.sv.cp_chargeShotTap=false;
				SavedValues.sv.save();				
			}
			GUI.enabled=chargeUpgrade && !curChargeMode;
			if(GUI.Button(pmrChargeButton2,"tap to fire")) {
				SavedValues.sv.cp_chargeShotTap=true;
				SavedValues.sv.save();				
			}
			
			GUI.enabled=true;
			if(GUI.Button(pmrQuitButton,"exit to hangar")) {
				returnToHangar();
			}
			
			GUI.skin=null;
		}
	}
	
	void doGameOver() {
		GUI.Box(goBox,string.Empty);
		GUI.Label(goTitle,"you died",gameOverTitleStyle);
		if(GUI.Button(goButton,"return to hangar")) {
			returnToHangar();
		}
	}
	
	/// <summary>
	/// Reuses the win layout built by playerDeath; kills and times are shown at once without
	/// counting up.
	/// </summary>
	void doSurvivalGameOver() {
		GUI.Box(winBox,string.Empty);
		string title="you died";
		if(newSurvivalRecord) {
			title="new record!";
		}
		GUI.Label(winTitle,title,gameOverTitleStyle);
		GUI.Label(winKillsText,"killed enemies:",pauseMenuTextStyle);
		GUI.Label(winKills,winKE,pauseMenuDegreesTextStyle);
		
		string rtime=secondsToTime(roundTime);
		GUI.Label(winMoneyText,"your time:",pauseMenuTextStyle);
		GUI.Label(winMoney,rtime,pauseMenuDegreesTextStyle);
		
		string mtime=secondsToTime(SavedValues.sv.maxSurvivalTime);
		GUI.Label(winMoneyTotalText,"best time:",pauseMenuTextStyle);
		GUI.Label(winMoneyTotal,mtime,pauseMenuDegreesTextStyle);
		
		if(GUI.Button(winButton,"return to hangar")) {
			returnToHangar();
		}
	}
	
	void doWin() {
		GUI.Box(winBox,string.Empty);
		GUI.Label(winTitle,"level completed!",gameOverTitleStyle);
		// Rows appear only once updateWinNumbers has given them text, so they reveal one after
		// another.
		if(winKE!=string.Empty) {
			GUI.Label(winKillsText,"killed enemies:",pauseMenuTextStyle);
			GUI.Label(winKills,winKE,pauseMenuDegreesTextStyle);
		}
		if(winRM!=string.Empty) {
			GUI.Label(winMoneyText,"level money:",pauseMenuTextStyle);
			GUI.Label(winMoney,winRM,pauseMenuDegreesTextStyle);
		}
		if(winTM!=string.Empty) {
			GUI.Label(winMoneyTotalText,"total money:",pauseMenuTextStyle);
			GUI.Label(winMoneyTotal,winTM,pauseMenuDegreesTextStyle);
		}
		
		if(winPhase>6) {
			if(GUI.Button(winButton,"return to hangar")) {
				returnToHangar();
			}
		}
	}
	
	/// <summary>
	/// Only flags the change; Update recomputes the boss bar rects on the next frame.
	/// </summary>
	public void updateBossHealth(int nbh) {
		bossHealthChanged=true;
		bossHealth=nbh;
	}
	
	/// <summary>
	/// Makes the boss bar visible; bossHealth keeps its last value until updateBossHealth is
	/// called.
	/// </summary>
	public void setMaxBossHealth(int mbh) {
		bossPresent=true;
		bossHealthChanged=true;
		maxHealthBoss=mbh;
	}
	
	public void bossDied() {
		bossPresent=false;
		bossHealthChanged=true;
	}
	
	/// <summary>
	/// Setting stage -2 lets Update start the win counter on the next frame. The next level index
	/// is unlocked only if it is higher than the saved one.
	/// </summary>
	public void win() {
		GameValues.gv.levelStage=-2;
		AudioController.ac.switchMusicWin();
		int newUnlL=ScenePersistence.sp.selectedLevel+1;
		if(SavedValues.sv.unlockedLevel<newUnlL) {
			SavedValues.sv.unlockedLevel=newUnlL;
			newLevelUnlocked=true;
		}
		
		SavedValues.sv.save();
		killAllEnemies();
		redoWinRect();
	}
	
	/// <summary>
	/// Calls winDeath on every non-null entry of activeEnemies that has a CommonBehavior.
	/// </summary>
	void killAllEnemies() {
		for(int i=0;i<GameValues.gv.activeEnemies.Count;i++) {
			if(GameValues.gv.activeEnemies[i]!=null) {
				CommonBehavior cb=gv.activeEnemies[i].GetComponent<CommonBehavior>();
				if(cb!=null) {
					cb.winDeath();
				}
			}
		}
	}
	
	/// <summary>
	/// Only survival mode records results here. The time is rounded to whole seconds and replaces
	/// the best time only when it is strictly greater.
	/// </summary>
	public void playerDeath() {
		if(survival) {
			winKE=string.Empty+GameValues.gv.killedEnemies;
			redoWinRect();
			
			roundTime=Mathf.RoundToInt(Time.time-startTime);
			if(roundTime>SavedValues.sv.maxSurvivalTime) {
				newSurvivalRecord=true;
				SavedValues.sv.maxSurvivalTime=roundTime;
			}
			SavedValues.sv.save();
		}
	}
	
	public void updateCharge(float c) {
		if(charge!=c) {
			charge=c;
		}
	}
	
	public void activateChargeBar() {
		if(SavedValues.sv.upgrade_chargeShot>0) {
			chargeAvailable=true;
		}
	}
	
	/// <summary>
	/// Fraction of a pixel size, rounded with Mathf.RoundToInt, which sends exact halves to the
	/// even integer.
	/// </summary>
	int mif(int i,float f) {
		return Mathf.RoundToInt(i*f);
	}
	/// <summary>
	/// Same product as mif but left unrounded.
	/// </summary>
	float fmif(int i,float f) {
		return i*f;
	}

	/// <summary>
	/// Blocks the frame until SavedValues reports the save as finished, then restores normal time
	/// scale and loads scene index 0.
	/// </summary>
	private void returnToHangar() {
		ScenePersistence.sp.kill();
		SavedValues.sv.save();
		while(!SavedValues.sv.saveFinished) {
			
		}
		Time.timeScale=1;
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Zero-pads both parts, so 125 becomes "02:05"; minutes are not capped, so 6000 becomes
	/// "100:00".
	/// </summary>
	private string secondsToTime(int t) {
		int minutes=t/60;
		int seconds=t%60;
		
		string sm2=string.Empty+minutes;
		if(minutes<10) {
			sm2="0"+minutes;
		}
		string ss2=string.Empty+seconds;
		if(seconds<10) {
			ss2="0"+seconds;
		}
		return sm2+":"+ss2;
	}
	
	/// <summary>
	/// Rounds first, so 59.6 seconds becomes "01:00".
	/// </summary>
	private string secondsToTime(float tf) {
		int rt=Mathf.RoundToInt(tf);
		int minutes=rt/60;
		int seconds=rt%60;
		
		string sm2=string.Empty+minutes;
		if(minutes<10) {
			sm2="0"+minutes;
		}
		string ss2=string.Empty+seconds;
		if(seconds<10) {
			ss2="0"+seconds;
		}
		return sm2+":"+ss2;
	}
}
