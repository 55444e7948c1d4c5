/*
 * Drives the player ship. Each frame it picks an intro, one-time setup, win or play routine from
 * the shared level stage. It steers the ship toward a point projected from the mouse or first
 * touch onto the y = 0 plane, and fires bolts, diagonal shots, rockets and a charged laser, each
 * on its own cooldown. Stats are read from the GameValues and SavedValues singletons in Start, so
 * both must exist by then. During play, time is frozen when no press outside the overlay has been
 * seen for a short while. Trigger contacts cost health, health regenerates after a delay, and at
 * zero the ship is destroyed and the stage is set to -1.
 */
using UnityEngine;

/// <summary>
/// The laser is drawn with the LineRenderer fetched in initLaser, so Unity adds one when the
/// component is attached.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class PlayerController : MonoBehaviour
{

/// <summary>
/// When true, Start and rotateCamera replace the serialized boundary with one derived from the
/// camera view.
/// </summary>
private bool AUTO_BOUNDARY;
private GameObject cam;

/// <summary>
/// Horizontal plane through y = 0 with an upward normal. Pointer rays and the screen-corner rays in
/// boundaryFromFrustrum are intersected with it to get points on the play surface.
/// </summary>
private Plane rayHitPlane = new Plane(new Vector3(0, 1, 0), 0);
/// <summary>
/// Fraction of the ship's x that the camera drifts toward, e.g. a ship at x = 10 pulls the camera
/// toward x = 3.
/// </summary>
private float camMoveRatio = 0.3f;
/// <summary>
/// Point the ship steers toward. Move clamps it into the boundary before using it.
/// </summary>
private Vector3 desiredPoint = new Vector3(0, 0, -8);
/// <summary>
/// Sideways offset of the extra bolt pairs from their spawn points. Also used as both the x and z
/// offset of the extra diagonal pairs.
/// </summary>
private float shotDist = 0.3f;
/// <summary>
/// Forward (+) or backward (-) z offset of the extra bolt pairs.
/// </summary>
private float shotDrag = 0.2f;

//Game objects
public GameObject shotBolt;
public GameObject shotDL;
public GameObject shotCharge;
public GameObject shotRocket;

//Game object spawn points
public Transform shotSpawn1left;
public Transform shotSpawn1right;
public Transform shotSpawn1center;
public Transform rocketSpawn1left;
public Transform rocketSpawn1right;
public Transform diagonalSpawn1left;
public Transform diagonalSpawn1right;

public GameObject explosionHit;
public GameObject explosionDeath;

public int health;
/// <summary>
/// Divisor in adustDamageVisuals. Set once from GameValues.
/// </summary>
private int maxHealth;

/// <summary>
/// Forward z offset, scaled by ufpFactor, added to the pointer target so the ship sits ahead of the
/// finger or cursor.
/// </summary>
private float upFromPointer;

private float speed; //set by GameValues
private float tiltLR; //set by GameValues
private float tiltFB; //not applicable
private float tiltLRmax; //set by GameValues
private float tiltFBmax;  //not applicable

/// <summary>
/// Carries fractional health between frames until at least one whole point can be added.
/// </summary>
private float healthRechargeBuffer;

public Boundary boundary;
public Rotation rotation;

//Laser bolt
private float fireRateBolt;
private float fireRateDiagonal;
private float fireRateCharge;
private float fireRateRocket;
/// <summary>
/// Each nextFire value is a Time.time threshold. The weapon fires once Time.time passes it, then
/// reschedules itself 1/rate seconds later.
/// </summary>
private float nextFireBolt = 0.0F;
private float nextFireDiagonal = 0.0F;
private float nextFireCharge = 0.0F;
private float nextFireRocket = 0.0F;

/// <summary>
/// Set in lessHealth; rechargeHealth waits healthRechargeFloor seconds after it.
/// </summary>
private float lastHitTime;

/// <summary>
/// Scratch spawn positions, recomputed on every shot that uses them.
/// </summary>
private Vector3 ss0l;
private Vector3 ss2l;
private Vector3 ss3l;
private Vector3 ss0r;
private Vector3 ss2r;
private Vector3 ss3r;
private Vector3 ds0l;
private Vector3 ds2l;
private Vector3 ds3l;
private Vector3 ds0r;
private Vector3 ds2r;
private Vector3 ds3r;

private AudioController ac;

//Visual damage dependencies
private int damageLevel = 0;
private GameObject torch1;
private GameObject torch2;
private GameObject torch3;
private GameObject torch4;

//UI
private GameOverlay gameOverlay;

/// <summary>
/// Caches the four torch child objects for adustDamageVisuals. If any child name is absent, the
/// .gameObject access throws here.
/// </summary>
void Awake()
{
    torch1 = transform.FindChild("TorchCenter").gameObject;
    torch2 = transform.FindChild("TorchRightFlap").gameObject;
    torch3 = transform.FindChild("TorchLeftWing").gameObject;
    torch4 = transform.FindChild("TorchRightWing").gameObject;
}

// Use this for initialization
void Start()
{
    // Tag lookups; objects with these tags must exist when Start runs, and initLaser relies on
    // gameOverlay being found here.
    ac = GameObject.FindGameObjectWithTag("AudioController").GetComponent<AudioController>();
    gameOverlay = GameObject.FindGameObjectWithTag("GameOverlay").GetComponent<GameOverlay>();
    cam = GameObject.FindGameObjectWithTag("MainCamera");
    if (AUTO_BOUNDARY)
    {
        boundaryFromFrustrum();
    }
    initGameValues();
    initLaser();
}

/// <summary>
/// Prepares the laser: fetches the LineRenderer, gives it full width, hides it, makes the center
/// bolt spawn the beam origin, and shows the charge bar.
/// </summary>
private void initLaser()
{
    lineRenderer = GetComponent<LineRenderer>();
    lineRenderer.SetWidth(laserWidth, laserWidth);
    lineRenderer.enabled = false;
    myTransform = shotSpawn1center;
    offset = new Vector3(0, 0, 0);
    gameOverlay.activateChargeBar();
}

/// <summary>
/// Health starts full at the configured value. Rocket and charge weapons are enabled only for a
/// positive fire rate. The rocket and charge paths test those flags before computing 1/rate, so
/// they never divide by zero.
/// </summary>
private void initGameValues()
{
    maxHealth = GameValues.gv.getPlayerHealth();
    health = GameValues.gv.getPlayerHealth();
    fireRateBolt = GameValues.gv.getFireRateBolt();
    fireRateRocket = GameValues.gv.getFireRateMissile();
    fireRateDiagonal = GameValues.gv.getFireRateDiagonal();
    fireRateCharge = GameValues.gv.getFireRateCharge();
    speed = GameValues.gv.getSpeed();
    tiltLR = GameValues.gv.tiltLR;
    tiltLRmax = GameValues.gv.tiltLRmax;
    upFromPointer = SavedValues.sv.upFromPointer;
    if (fireRateRocket > 0) rocketActive = true;
    if (fireRateCharge > 0) chargeActive = true;
}

// Update is called once per frame
void Update()
{
    // levelStage drives the mode: 0 is the intro, 1 runs setMainGameValues for a single frame
    // until mainGameValuesSet is true, -2 is the win sequence, and anything else is normal play.
    if (GameValues.gv != null && GameValues.gv.levelStage == 0)
    {
        introUpdate();
    }
    else if (GameValues.gv != null && GameValues.gv.levelStage == 1 && !mainGameValuesSet)
    {
        setMainGameValues();
    }
    else if (GameValues.gv != null && GameValues.gv.levelStage == -2)
    {
        winUpdate();
    }
    else
    {
        gameUpdate();
    }
}

/// <summary>
/// Restores the speed that introUpdate overrode with 4, shows the laser only if the charge-shot
/// upgrade is owned, and makes sure time runs. The flag stops Update from repeating this, so later
/// frames at stage 1 fall through to gameUpdate.
/// </summary>
private void setMainGameValues()
{
    speed = GameValues.gv.getSpeed();
    enableLineRenderer(SavedValues.sv.upgrade_chargeShot > 0);
    setTimeScale(true);

    mainGameValuesSet = true;
}

//--------------------------------------UPDATES-------------------------------------------

private void introUpdate()
{
    enableLineRenderer(false);
    setTimeScale(true);
    if (!introAtStart)
    {
        // The latch is tested before this frame's move. Once the ship is seen beyond z = 3,
        // winMove takes over and flies it forward while spinning.
        introAtStart = transform.position.z > 3;
        desiredPoint = new Vector3(0f, 0f, -7f);
        speed = 4f;
        Move();
        tilt();
    }
    else
    {
        winMove();
    }
    adjustCamera();
    rechargeHealth();
}

/// <summary>
/// Mouse and touch both may set desiredPoint; touch runs second, so it wins when both are active.
/// </summary>
private void gameUpdate()
{
    MovementFromMouse();
    MovementFromTouch();
    Move();
    // tilt lerps by a fixed fraction per frame, not by deltaTime. While paused, velocity is zero,
    // so without this check the ship would level out during a pause.
    if (Time.timeScale > 0)
    {
        tilt();
    }
    adjustCamera();
    adustDamageVisuals();
    // resume is cleared every frame and set again only by a press at least touchIsOutside accepts.
    // Screen.height - y converts Unity's bottom-left pixel origin to a top-left one.
    resume = false;
    if (Input.touchCount > 0)
    {
        if (gameOverlay.touchIsOutside(Screen.height - Input.GetTouch(0).position.y))
        {
            lastTouch = new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y);
            resume = true;
        }
    }
    if (Input.GetMouseButton(0))
    {
        if (gameOverlay.touchIsOutside(Screen.height - Input.mousePosition.y))
        {
            lastTouch = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            resume = true;
        }
    }

    // Each qualifying press restarts the countdown at pauseCountDown (0.3 s). About 0.3 s after
    // the last press, pauseTimeLeft drops to zero or below and the game pauses.
    if (resume) pauseTimeLeft = pauseCountDown;
    else pauseTimeLeft -= Time.deltaTime;

    // While running, all four weapons try to fire; each one checks its own cooldown.
    if (pauseTimeLeft > 0)
    {
        setTimeScale(true);
        ShootBolt();
        shootDiagonal();
        shootCharge();
        ShootRocket();
        gameOverlay.setPause(false, lastTouch.y);
    }
    else
    {
        setTimeScale(false);
        gameOverlay.setPause(true, lastTouch.y);
    }
    // Runs even while paused, but Time.time and deltaTime stand still at timeScale 0, so no health
    // is regained then.
    rechargeHealth();
    // Keeps this frame's press state so shootChargeTap can detect the single frame on which a
    // press begins.
    resumeLast = resume;
    

}



private void winUpdate()
{
    enableLineRenderer(false);
    setTimeScale(true);
    if (!winAtCenter)
    {
        // Moves the ship to x = 0 at speed 8 while keeping its z. The latch is checked before the
        // move, and once |x| < 3 winMove flies it forward.
        winAtCenter = Mathf.Abs(transform.position.x) < 3;
        desiredPoint = new Vector3(0f, 0f, transform.position.z);
        speed = 8f;
        Move();
        tilt();
    }
    else
    {
        winMove();
    }
    adjustCamera();
    rechargeHealth();
}

/// <summary>
/// Heads toward z = 1000 at the current x, so the ship travels straight along +z at 6 units per
/// second. The overshoot clamp never binds in practice.
/// </summary>
private void winMove()
{
    float spd = 6f;
    float angleSpd = 400f;

    Vector3 dp = new Vector3(transform.position.x, 0f, 1000f);
    Vector3 currentPath = dp - transform.position;
    currentPath.y = 0;
    Vector3 direction = currentPath.normalized;

    currentVelocity = direction * spd * Time.deltaTime;
    if (currentVelocity.magnitude > currentPath.magnitude)
    {
        //if destination is about to be overshot
        //set to remaining distance
        currentVelocity = currentPath;
    }


    transform.position += currentVelocity;

    float turn = angleSpd * Time.deltaTime;
    // Multiplies onto the current rotation, so the roll accumulates at 400 degrees per second,
    // whereas tilt sets an absolute rotation.
    transform.rotation *= Quaternion.Euler(0f, 0f, -turn);

}

/// <summary>
/// Writes Time.timeScale only when the requested state differs from the cached flag, so calling
/// this every frame is cheap.
/// </summary>
private void setTimeScale(bool run)
{
    if (timeScaleRunning == run) return;
    timeScaleRunning = run;
    if (run) Time.timeScale = 1f;
    else Time.timeScale = 0f;
}

private void boundaryFromFrustrum()
{
    // Unity's screen origin is bottom-left, so pixel (0, 0) gives the minimum x and z of the view
    // on the plane, and (width, height) gives the maximum.
    Vector3 tl = new Vector3(0f, 0f, 0f);
    Vector3 br = new Vector3(cam.camera.pixelWidth, cam.camera.pixelHeight, 0f);
    Ray rayTL = Camera.main.ScreenPointToRay(tl);
    Ray rayBR = Camera.main.ScreenPointToRay(br);
    float rayDistance;

    // If a corner ray misses the plane, that side keeps its previous boundary values.
    if (rayHitPlane.Raycast(rayTL, out rayDistance))
    {
        boundary.xMin = rayTL.GetPoint(rayDistance).x;
        boundary.zMin = rayTL.GetPoint(rayDistance).z;
    }

    if (rayHitPlane.Raycast(rayBR, out rayDistance))
    {
        boundary.xMax = rayBR.GetPoint(rayDistance).x;
        boundary.zMax = rayBR.GetPoint(rayDistance).z;
    }

    Debug.Log("Boundary: " + boundary.xMin + "'" + boundary.xMax + " / " + boundary.zMin + "'" + boundary.zMax);
}

//-------------------------INPUT METHODS--------------------

public void ShootBolt()
{

    if (Time.time > nextFireBolt)
    {
        // E.g. fireRateBolt = 4 schedules the next volley 0.25 s later.
        nextFireBolt = Time.time + 1 / fireRateBolt;
        Quaternion rot = Quaternion.identity * Quaternion.Euler(90, 0, 0);
        int bn = GameValues.gv.getBoltNumber();

        // Each bolt level adds a mirrored pair. With a left spawn at x = -1, z = 0, level 1 is at
        // (-0.7, 0.2), level 2 at (-1, 0) and level 3 at (-1.3, -0.2).
        if (bn >= 1)
        {
            ss0l = new Vector3(shotSpawn1left.position.x + shotDist, shotSpawn1left.position.y, shotSpawn1left.position.z + shotDrag);
            ss0r = new Vector3(shotSpawn1right.position.x - shotDist, shotSpawn1right.position.y, shotSpawn1right.position.z + shotDrag);
            Instantiate(shotBolt, ss0l, rot);
            Instantiate(shotBolt, ss0r, rot);
        }

        if (bn >= 2)
        {
            Instantiate(shotBolt, shotSpawn1left.position, rot);
            Instantiate(shotBolt, shotSpawn1right.position, rot);
        }

        if (bn >= 3)
        {
            ss2l = new Vector3(shotSpawn1left.position.x - shotDist, shotSpawn1left.position.y, shotSpawn1left.position.z - shotDrag);
            ss2r = new Vector3(shotSpawn1right.position.x + shotDist, shotSpawn1right.position.y, shotSpawn1right.position.z - shotDrag);
            Instantiate(shotBolt, ss2l, rot);
            Instantiate(shotBolt, ss2r, rot);
        }
    }
}

public void shootDiagonal()
{
    if (Time.time > nextFireDiagonal)
    {
        nextFireDiagonal = Time.time + 1 / fireRateDiagonal;
        // The sweep angle comes from saved settings; anything outside 0 to 90 degrees falls back
        // to 45. The left shot is yawed by -sweep and the right by +sweep.
        float d_sweep = SavedValues.sv.cp_ssAngle;
        if (d_sweep < 0 || d_sweep > 90) d_sweep = 45;

        Quaternion rotl = Quaternion.identity * Quaternion.Euler(90, -d_sweep, 0);
        Quaternion rotr = Quaternion.identity * Quaternion.Euler(90, d_sweep, 0);
        if (GameValues.gv.getDiagonalNumber() >= 1)
        {
            Instantiate(shotDL, diagonalSpawn1left.position, rotl);
            Instantiate(shotDL, diagonalSpawn1right.position, rotr);
        }
        if (GameValues.gv.getDiagonalNumber() >= 2)
        {
            // Level 2 adds a pair shifted outward and back by shotDist, and level 3 adds one
            // shifted inward and forward.
            ds2l = new Vector3(diagonalSpawn1left.position.x - shotDist, diagonalSpawn1left.position.y, diagonalSpawn1left.position.z - shotDist);
            ds2r = new Vector3(diagonalSpawn1right.position.x + shotDist, diagonalSpawn1right.position.y, diagonalSpawn1right.position.z - shotDist);
            Instantiate(shotDL, ds2l, rotl);
            Instantiate(shotDL, ds2r, rotr);
        }
        if (GameValues.gv.getDiagonalNumber() >= 3)
        {
            ds0l = new Vector3(diagonalSpawn1left.position.x + shotDist, diagonalSpawn1left.position.y, diagonalSpawn1left.position.z + shotDist);
            ds0r = new Vector3(diagonalSpawn1right.position.x - shotDist, diagonalSpawn1right.position.y, diagonalSpawn1right.position.z + shotDist);
            Instantiate(shotDL, ds0l, rotl);
            Instantiate(shotDL, ds0r, rotr);
        }
    }
}

/// <summary>
/// Runs only when fireRateCharge is positive, so the 1/fireRateCharge terms below never divide by
/// zero. A saved setting picks tap mode or automatic firing.
/// </summary>
void shootCharge()
{
    if (chargeActive)
    {
        if (SavedValues.sv.cp_chargeShotTap)
        {
            shootChargeTap();
        }
        else
        {
            shootChargeAF();
        }
    }
}

void shootChargeTap()
{
    // Fires on the frame a qualifying press begins, once the cooldown has passed.
    bool fire = (resume && !(resumeLast));
    bool peak = Time.time > nextFireCharge;
    float window = 0.25f;
    // The fade window is capped at half the firing period, then doubled. E.g. fireRateCharge = 4
    // gives a period of 0.25, so the window becomes 0.125 and then 0.25.
    if (window * 2 > 1 / fireRateCharge)
    {
        Debug.Log("Laser window too big! adjusting...");
        window = (1 / fireRateCharge) * 0.5f;
    }
    window *= 2;
    float power = 0.0f;

    bool nsPeak = false;

    if (peak && fire)
    {
        nsPeak = true;
        gameOverlay.updateCharge(0.0f);
        nextFireCharge = Time.time + 1 / fireRateCharge;
        lastChargeShot = Time.time;
    }
    else
    {
        // Charge bar fill is 1 - remaining × rate, e.g. rate 2 with 0.25 s remaining gives 0.5. It
        // is pinned to 1 once the cooldown has expired.
        float cdr = nextFireCharge - Time.time; //cooldown remaining
        float adv = 1f - cdr * fireRateCharge;
        if (cdr < 0) adv = 1.0f;
        gameOverlay.updateCharge(adv);
    }

    // After a shot, power falls linearly from 1 to 0 across the window, and width is power
    // squared. E.g. 0.125 s into a 0.25 window gives power 0.5 and width 0.25.
    float chargeDt = Time.time - lastChargeShot;
    if (chargeDt > 0 && chargeDt < window)
    {
        power = (window - chargeDt) / window;
    }
    float lWidth = (power * power);
    // On the firing frame chargeDt is 0, so power is 0. This also holds while the cooldown is
    // ready and nothing fires. In both cases a thin 0.3 beam is drawn.
    if (power == 0 && peak) lWidth = 0.3f;

    if (lWidth > 0 || nsPeak)
    {
        //render laser
        enableLineRenderer(true);
        lineRenderer.SetWidth(laserWidth * lWidth, laserWidth * lWidth);
        RenderLaser(lWidth, nsPeak);
    }
    else enableLineRenderer(false);
}

/// <summary>
/// Automatic mode: power peaks at 1 exactly at nextFireCharge and falls linearly to 0 a window's
/// length either side, so the beam swells and fades around each peak. The half-period cap keeps the
/// ramps of neighbouring peaks from overlapping.
/// </summary>
void shootChargeAF()
{
    float window = 0.25f;
    if (window * 2 > 1 / fireRateCharge)
    {
        Debug.Log("Laser window too big! adjusting...");
        window = (1 / fireRateCharge) * 0.5f;
    }
    float power = 0.0f;

    bool nsPeak = false;

    float dt = Mathf.Abs(Time.time - nextFireCharge);
    if (dt < window)
    {
        power = (window - dt) / window;
    }

    // peakLock lets the hit-dealing peak happen once per cycle. It is released, and nextFireCharge
    // advanced by one period, only after the trailing half of the window has passed.
    if (Time.time > nextFireCharge && !peakLock)
    {
        nsPeak = true;
        peakLock = true;
        gameOverlay.updateCharge(0);
    }
    else
    {
        float cdr = nextFireCharge - Time.time; //cooldown remaining
        // Past the peak, the remaining time is negative, so one period is added to measure toward
        // the next peak. E.g. rate 2, 0.1 s after a peak: -0.1 + 0.5 = 0.4, fill 0.2.
        if (cdr < 0) cdr += (1 / fireRateCharge);
        float adv = 1.0f - cdr * fireRateCharge;//progress (0.0 - 1.0f)
        gameOverlay.updateCharge(adv);
    }

    if (Time.time > nextFireCharge + window)
    {
        nextFireCharge += (1 / fireRateCharge);
        peakLock = false;
    }

    //make preak smoother
    float lWidth = (power * power);

    if (lWidth > 0)
    {
        //render laser
        enableLineRenderer(true);
        lineRenderer.SetWidth(laserWidth * lWidth, laserWidth * lWidth);
        RenderLaser(lWidth, nsPeak);
    }
    else enableLineRenderer(false);
} 

//-------------------------OBJECT BEHAVIOR--------------------

void enableLineRenderer(bool e)
{
    // Touches lineRenderer.enabled only on a change, tracked by the cached flag.
    if (lineRendererEnabled == e) return;
    lineRendererEnabled = e;
    lineRenderer.enabled = e;
}

/// <summary>
/// Colour is grey at the given power, so weaker beams are darker. UpdateLength runs first because
/// it sizes laserPosition and the vertex count that the loop fills.
/// </summary>
void RenderLaser(float power, bool peak)
{
    color.r = power;
    color.g = power;
    color.b = power;
    UpdateLength(peak);
    lineRenderer.SetColors(color, color);
    for (int i = 0; i < laserLength; i++)
    {
        // Vertex i lies i units along the cannon's forward direction, jittered by up to ±noise in
        // x and z. y stays at offset.y, which is 0.
        offset.x = myTransform.position.x + i * myTransform.forward.x + Random.Range(-noise, noise);
        offset.z = i * myTransform.forward.z + Random.Range(-noise, noise) + myTransform.position.z;
        laserPosition[i] = offset;
        // Vertex 0 is pinned to the cannon, so the beam starts there without jitter.
        laserPosition[0] = myTransform.position; //get the right position on the parent
        lineRenderer.SetPosition(i, laserPosition[i]);
    }
}

/// <summary>
/// Plays the charge sound on a peak, then sizes the beam. The beam stops at the nearest trigger
/// collider tagged Enemy..., Boss... or SuicideBot; enemy bolts are excluded. Otherwise it runs to
/// maxLength.
/// </summary>
void UpdateLength(bool peak)
{
    if (peak) ac.playCharge();
    RaycastHit[] hits = Physics.RaycastAll(myTransform.position, myTransform.forward, maxLength);
    // RaycastAll returns hits in no set order; nearest first, so the beam stops at the first enemy.
    System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
    for (int i = 0; i < hits.Length; i++)
    {
        bool re = hits[i].collider.tag.StartsWith("Enemy") && hits[i].collider.tag != "EnemyShot_Bolt";
        if (hits[i].collider.isTrigger && (re || hits[i].collider.tag.StartsWith("Boss") || hits[i].collider.tag == "SuicideBot"))
        {
            // Rounded hit distance plus 2 vertices, e.g. a hit at 7.4 gives 9 vertices reaching
            // about 8 units, just past the target.
            laserLength = (int)Mathf.Round(hits[i].distance) + 2;
            laserPosition = new Vector3[laserLength];
            // Only a peak frame damages what it hits: rockets through Mover_Rocket_Enemy,
            // everything else through CommonBehavior.
            if (peak)
            {
                if (hits[i].collider.gameObject != null)
                {
                    if (hits[i].collider.tag == "EnemyShot_Rocket")
                    {
                        Mover_Rocket_Enemy rm = hits[i].collider.gameObject.GetComponent<Mover_Rocket_Enemy>();
                        if (rm != null) rm.laserHit(hits[i].point);
                    }
                    else
                    {
                        CommonBehavior cb = hits[i].collider.gameObject.GetComponent<CommonBehavior>();
                        if (cb != null) cb.laserHit(hits[i].point);
                    }
                }
            }
            lineRenderer.SetVertexCount(laserLength);
            return;
        }
        
    }
    
    // No blocking hit: the full maxLength vertices are used, e.g. 50.
    laserLength = (int)maxLength;
    laserPosition = new Vector3[laserLength];
    lineRenderer.SetVertexCount(laserLength);


}


public void ShootRocket()
{
    // Fires one rocket from each side spawn with identity rotation.
    if (rocketActive && Time.time > nextFireRocket)
    {
        nextFireRocket = Time.time + 1 / fireRateRocket;
        Quaternion rot = Quaternion.Euler(0f, 0f, 0f);
        Instantiate(shotRocket, rocketSpawn1left.position, rot);
        Instantiate(shotRocket, rocketSpawn1right.position, rot);
    }
}

/// <summary>
/// While the left button is held, projects the cursor onto the plane, flattens it to y = 0, then
/// shifts it forward. E.g. upFromPointer = 2 adds 1.4 to z.
/// </summary>
private void MovementFromMouse()
{
    if (Input.GetMouseButton(0))
    {
        float rayDistance;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (rayHitPlane.Raycast(ray, out rayDistance))
        {
            desiredPoint = ray.GetPoint(rayDistance);
            desiredPoint.y = 0;
            desiredPoint.z += upFromPointer * ufpFactor;

        }
    }
}

private void MovementFromTouch()
{

    if (Input.touchCount > 0)
    {
        float rayDistance;
        Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
        if (rayHitPlane.Raycast(ray, out rayDistance))
        {
            desiredPoint = ray.GetPoint(rayDistance);
            desiredPoint.y = 0f;
            desiredPoint.z += upFromPointer * ufpFactor;
        }
    }
}


/// <summary>
/// Scales upFromPointer for both mouse and touch targets.
/// </summary>
private float ufpFactor = 0.7f;

private void Move()
{
    //Limit ship to boundaries
    float boundaryRight = boundary.xMax + 0.12f * (desiredPoint.z - boundary.zMin);
    Vector3 destination = new Vector3(Mathf.Clamp(desiredPoint.x, -boundaryRight, boundaryRight), 0, Mathf.Clamp(desiredPoint.z, boundary.zMin, boundary.zMax));
    Vector3 currentPath = destination - transform.position;
    currentPath.y = 0;
    Vector3 direction = currentPath.normalized;

    // Steps at speed units per second. The clamp below lands the ship exactly on the destination
    // instead of overshooting it.
    currentVelocity = direction * speed * Time.deltaTime;
    if (currentVelocity.magnitude > currentPath.magnitude)
    {
        //if destination is about to be overshot
        //set to remaining distance
        currentVelocity = currentPath;
    }


    transform.position += currentVelocity;
}

/// <summary>
/// Banks the ship from its last frame's x movement.
/// </summary>
private void tilt()
{
    float newTiltLR = 0f;
    float intrapolation = 0.05f;

    float xVel = currentVelocity.x;
    // Above tiltLRmax × 0.001 units per frame, it leans toward xVel × 1000 slowly, at 0.012 per
    // frame. Otherwise it relaxes toward level at 0.05 per frame. E.g. tiltLRmax 30, xVel 0.05:
    // the target is 50, but the stored tilt is capped at 30.
    if (Mathf.Abs(xVel) > tiltLRmax * 0.001f)
    {
        newTiltLR = xVel * 1000;
        intrapolation = 0.012f;
    }

    tiltLR = Mathf.Lerp(tiltLR, newTiltLR, intrapolation);
    tiltLR = Mathf.Clamp(tiltLR, -tiltLRmax, tiltLRmax);
    transform.rotation = Quaternion.Euler(0, 0, -tiltLR);
}

//Camera must track ship center as it moves
private void adjustCamera()
{
    Vector3 pos = cam.transform.position;
    // Closes 10% of the gap per frame toward 0.3 × ship x; y and z stay unchanged.
    float cmx = camMoveRatio * transform.position.x;
    pos.x = Mathf.Lerp(pos.x, cmx, 0.1f);
    cam.transform.position = new Vector3(pos.x, pos.y, pos.z);
}

/// <summary>
/// Orbits the camera around the ship about world up until their yaw matches, and refreshes the
/// boundary when AUTO_BOUNDARY is set.
/// </summary>
private void rotateCamera()
{
    float newYAngle = transform.eulerAngles.y - cam.transform.eulerAngles.y;
    if (newYAngle != 0)
    {
        cam.transform.RotateAround(transform.position, Vector3.up, newYAngle);
        if (AUTO_BOUNDARY)
        {
            boundaryFromFrustrum();
        }
    }
}

private void adustDamageVisuals()
{
    // Integer division maps lost health to fifths. E.g. max 100, health 55: 45 × 5 / 100 = 2,
    // lighting two torches. The torches are switched only when the stage changes.
    int newDamageLevel = ((maxHealth - health) * 5) / maxHealth;
    if (newDamageLevel != damageLevel)
    {
        damageLevel = newDamageLevel;
        if (damageLevel == 0)
        {
            torch1.SetActive(false);
            torch2.SetActive(false);
            torch3.SetActive(false);
            torch4.SetActive(false);
        }
        else if (damageLevel == 1)
        {
            torch1.SetActive(true);
            torch2.SetActive(false);
            torch3.SetActive(false);
            torch4.SetActive(false);
        }
        else if (damageLevel == 2)
        {
            torch1.SetActive(true);
            torch2.SetActive(true);
            torch3.SetActive(false);
            torch4.SetActive(false);
        }
        else if (damageLevel == 3)
        {
            torch1.SetActive(true);
            torch2.SetActive(true);
            torch3.SetActive(true);
            torch4.SetActive(false);
        }
        else if (damageLevel == 4)
        {
            torch1.SetActive(true);
            torch2.SetActive(true);
            torch3.SetActive(true);
            torch4.SetActive(true);
        }

    }
}


/// <summary>
/// Ignored during the win sequence. Enemy bolts and rammed enemies are destroyed and deal their
/// configured damage. The crash sounds play once after all checks.
/// </summary>
private void OnTriggerEnter(Collider other)
{
    bool playCrash = false;
    if (GameValues.gv.levelStage != -2)
    {
        if (other.tag == "EnemyShot_Bolt")
        {
            ac.playPlayerHit();
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.sd_boltNormal);
        }
        if (other.tag == "EnemyShot_Rocket")
        {
            ac.playPlayerHit();

            Instantiate(explosionHit, other.transform.position, other.transform.rotation);

            Mover_Rocket_Enemy rocket = other.GetComponent<Mover_Rocket_Enemy>();

            // A rocket already marked dead still shows an explosion but deals no damage.
            if (!rocket.dead)
            {
                rocket.destroyRocket();
                lessHealth(GameValues.gv.sd_Rocket);
            }

        }
        if (other.tag == "SuicideBot")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_suicideBot_collisionDamage);
        }
        if (other.tag == "EnemyTriangle")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_enemyTriangle_collisionDamage);
        }

        if (other.tag == "EnemyGreen")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_EnemyGreen_collisionDamage);
        }

        if (other.tag == "EnemyHelidrone")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_EnemyHelidrone_collisionDamage);
        }

        if (other.tag == "EnemyClamp")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_EnemyClamp_collisionDamage);
        }

        if (other.tag == "EnemyRocketdrone")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_EnemyRocketDrone_collisionDamage);
        }

        if (other.tag == "EnemyFrigate")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_EnemyFrigate_collisionDamage);
        }

        if (other.tag == "EnemyGunship")
        {
            playCrash = true;
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            Destroy(other.gameObject);
            lessHealth(GameValues.gv.e_EnemyGunship_collisionDamage);
        }

        // Bosses are not destroyed: 10 damage on entry, then OnTriggerStay keeps draining health.
        if (other.tag.StartsWith("Boss"))
        {
            Instantiate(explosionHit, other.transform.position, other.transform.rotation);
            lessHealth(10);
        }
        if (playCrash)
        {
            ac.playPlayerHit();
            ac.playEnemyExplosion();
        }
        // Death is checked after all damage is applied. It spawns the death explosion at the other
        // collider, sets stage -1, notifies the overlay and destroys the ship.
        if (health <= 0)
        {
            Instantiate(explosionDeath, other.transform.position, other.transform.rotation);
            GameValues.gv.levelStage = -1;
            GameOverlay.go.playerDeath();
            Destroy(gameObject);
        }
    }
}

private void OnTriggerStay(Collider other)
{
    // As on entry: no hits during the win sequence, and the ship dies at 0.
    if (GameValues.gv.levelStage != -2 && other.tag.StartsWith("Boss"))
    {
        // Applied on each physics step while the ship overlaps a boss.
        lessHealth(3);
        if (health <= 0)
        {
            Instantiate(explosionDeath, other.transform.position, other.transform.rotation);
            GameValues.gv.levelStage = -1;
            GameOverlay.go.playerDeath();
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// No lower clamp, so health can go below zero. Each hit restarts the recharge delay.
/// </summary>
private void lessHealth(int change)
{
    health -= change;
    lastHitTime = Time.time;
}

private void moreHealth(int change)
{
    health += change;
}

/// <summary>
/// After healthRechargeFloor seconds without a hit, regains healthRechargeRate × configured health
/// per second. E.g. rate 0.05 and 100 health give 5 per second, about one point every 12 frames at
/// 60 fps.
/// </summary>
private void rechargeHealth()
{
    if (health < GameValues.gv.getPlayerHealth() && Time.time - lastHitTime > GameValues.gv.healthRechargeFloor)
    {
        healthRechargeBuffer += GameValues.gv.healthRechargeRate * GameValues.gv.getPlayerHealth() * Time.deltaTime;
        if (healthRechargeBuffer >= 1)
        {
            // Moves the whole points into health and keeps the fraction for later frames.
            float fl = Mathf.Floor(healthRechargeBuffer);
            int change = Mathf.FloorToInt(healthRechargeBuffer);
            moreHealth(change);
            healthRechargeBuffer -= fl;
        }
    }
}


//--------LASER CONFIG---------
bool timeScaleRunning = true;
/// <summary>
/// Origin and direction of the beam's raycast and vertices; set to the center bolt spawn.
/// </summary>
Transform myTransform; //the cannon
public float laserWidth = 1.0f; //this float is used to index the width of the laser.
public float maxLength = 50.0f; //this flaot is used to index on the maximum length the laser can reach
/// <summary>
/// Vertex count, set by UpdateLength.
/// </summary>
private int laserLength; //the length of the laser, should be lower than maxLength
public float noise = 1f; //the bigger the noise float is, the crazier your laser will behave
/// <summary>
/// Reallocated by UpdateLength to match laserLength on every call.
/// </summary>
private Vector3[] laserPosition; //The position of the laser, filled by the script
[HideInInspector]
private LineRenderer lineRenderer; //The reference to the linerenderer
public Color color = Color.red;
/// <summary>
/// Last frame's displacement, written by Move and winMove, read by tilt.
/// </summary>
private Vector3 currentVelocity;

bool lineRendererEnabled = false;
bool resume = false;
bool resumeLast = false;

private Vector3 offset;
/// <summary>
/// Top-origin position of the last press outside the overlay, passed to setPause.
/// </summary>
Vector2 lastTouch = new Vector2(0f, 1000000000f);
float pauseCountDown = 0.3f;
/// <summary>
/// Starts at 1, so play runs for about a second before the first pause if nothing is pressed.
/// </summary>
float pauseTimeLeft = 1f;
/// <summary>
/// Time of the last tap-mode shot; its fade is measured from here.
/// </summary>
float lastChargeShot = 0f;
bool winAtCenter = false;
bool introAtStart = false;
bool mainGameValuesSet = false;
bool rocketActive = false;
bool chargeActive = false;

private float prevP = -1f;
/// <summary>
/// Starts locked, and is first released once Time.time passes nextFireCharge + window.
/// </summary>
private bool peakLock = true;
}
