using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the level flow. After the intro it spawns weighted random waves, then either calls a win
/// or runs the boss intro and the boss. Survival never leaves the spawning stage on a timer.
/// </summary>
public class SpawnController : MonoBehaviour {

    //inspector
    public GameObject enemySuicideBot;
    public GameObject enemyTriangle;
    public GameObject enemyGreen;
    public GameObject enemyHelidrone;
    public GameObject enemyClamp;
    public GameObject enemyRocketdrone;
    public GameObject enemyFrigate;
    public GameObject enemyGunship;
    public GameObject bossGunship;
    public GameObject bossJet;
    public GameObject BossAK5;
    public float introTime;
    public float levelTime;
    public float bossIntroTime;
    public float spawnXRange;
    public float spawnZ;
    public float spawnWaitEnemyTriangle;
    public float spawnWaitSuicideBot;
    public float spawnWaitEnemyFrigate;
    public float spawnWaitEnemyGreen;
    public float spawnWaitEnemyHelidrone;
    public float spawnWaitEnemyClamp;
    public float spawnWaitEnemyRocketdrone;
    public float spawnWaitEnemyGunship;
    public float waveWaitMax;
    public float waveWaitMin;

    /// <summary>
    /// Which slot of lastSpawn the next pick is written to. It flips between 0 and 1.
    /// </summary>
    int lastSpawnSlot;
    private GameValues gv;
    private AudioController ac;
    private float startTime;
    private bool bossLevel;
    private bool survival;

    public static SpawnController sc;
    /// <summary>
    /// Used as the Lerp factor every 10 s, so waveWait is multiplied by (1 - survivalT) each step.
    /// For example, 0.1 gives 1.0, 0.9, 0.81 and so on. Lerp clamps it to 0..1.
    /// </summary>
    public float survivalT; //controls how the wws is derivated during a survival run
    //config. ec probability. increment to update
    float[,] enemyWeightings = {// enemies 0..7
                { 10f,  7f,  5f,  0f,  0f,  0f,  0f,  0f}, //1
                { 10f,  9f,  6f,  2f,  0f,  0f,  0f,  0f}, //2
                { 10f, 10f,  7f,  3f,  2f,  0f,  0f,  0f}, //3
                { 10f, 10f,  7f,  4f,  3f,  2f,  0f,  0f}, //4
                {  8f,  9f,  7f,  4f,  4f,  3f,  0f,  0f}, //5
                {  6f,  8f,  7f,  4f,  5f,  4f,  2f,  0f}, //6
                {  6f,  7f,  7f,  4f,  5f,  5f,  3f,  0f}, //7
                {  5f,  6f,  7f,  3f,  6f,  6f,  4f,  0f}, //8
                {  5f,  6f,  7f,  3f,  6f,  6f,  5f,  2f}, //9
                {  4f,  6f,  7f,  2f,  7f,  6f,  6f,  4f}, //10
                {  4f,  6f,  6f,  2f,  7f,  7f,  7f,  6f}, //11
                {  4f,  6f,  6f,  2f,  7f,  8f,  8f,  8f}  //12
                
                
        };
    /// <summary>
    /// Must match the column count of enemyWeightings and the ne branches in spawnGenerated. Rows
    /// are selectedLevel - 1. Columns are 0 triangle, 1 suicide bot, 2 frigate, 3 green, 4
    /// helidrone, 5 clamp, 6 rocketdrone, 7 gunship.
    /// </summary>
    private int n_enemies = 8; //enemy index: 0,1,2,3,4,5,6,7

    //config. enemy wave quantity (min, max). increment to update
    int[] wq_enemyTriangle = { 1, 5 };
    /// <summary>
    /// Each pair is a min and max wave size in either order. selectQuantity sorts them and scales
    /// the max by level.
    /// </summary>
    int[] wq_suicideBot = { 1, 6 };
    int[] wq_enemyFrigate = { 1, 4 };
    int[] wq_enemyGreen = { 1, 1 };
    int[] wq_enemyHelidrone = { 1, 1 };
    int[] wq_enemyClamp = { 1, 2 };
    int[] wq_enemyRocketdrone = { 1, 2 };
    int[] wq_enemyGunship = { 1, 1 };

    /// <summary>
    /// Holds the last two picks. selectEnemyNoRepeat compares against these.
    /// </summary>
    int[] lastSpawn = { -1, -1 }; //index of last spawned enemies
    float waveWait = 2.0f;
    float followBossTime = 4.0f; //boss stays visible for this time after killing last enemy

    /// <summary>
    /// Destroy is deferred, so a duplicate still runs the lookups below in this frame.
    /// </summary>
    private void Awake () {
        // if already has instance  and is not this, kill. else assign values
        if (sc == null)
            sc = this;
        else if (sc != this)
            Destroy(gameObject);

        // Both tagged objects must exist in the scene, or the GetComponent calls throw.
        this.ac = GameObject.FindGameObjectWithTag("AudioController").GetComponent<AudioController>();
        this.gv = GameObject.FindGameObjectWithTag("GameValues").GetComponent<GameValues>();
        // Every stage deadline in Update is measured from this time.
        startTime = Time.time;
    }

    void Start () {
        // Without ScenePersistence, no music starts and waveWait keeps its 2 s default.
        if (ScenePersistence.sp != null) {
            if (ScenePersistence.sp.selectedLevel < 100) {//normal level
                // lsw0 is zero-based and the integer division groups three levels per world. Every
                // third level is a boss level. For example, level 9 gives lsw0 8, world 2, and 8 %
                // 3 == 2, so it has a boss.
                int lsw0 = ScenePersistence.sp.selectedLevel - 1;
                int world = Mathf.FloorToInt(lsw0 / 3);
                this.bossLevel = (lsw0 % 3) == 2;
                setWaveWait(lsw0);
                ac.playMusicLevel(world + 1);
                
            } else {//survival level
                this.survival = true;
                this.bossLevel = false;
                // Survival levels start at 100, so 100 plays music 1, 101 plays music 2, and so
                // on.
                ac.playMusicLevel(ScenePersistence.sp.selectedLevel - 99);
                waveWait = 1.0f;
                StartCoroutine(adjustWaveWaitSurvival());
            }
        }
    }

    /// <summary>
    /// Maps levels 1..12 onto 0..1 and eases waveWait from waveWaitMax down to waveWaitMin. Level 6
    /// gives x = 5/11 ≈ 0.455 and wws ≈ 0.73, so it sits 73% of the way toward the minimum.
    /// </summary>
    private void setWaveWait(int lsw0) {
        float stage = lsw0 * 1.0f;
        float stage_norm = stage / 11.0f;
        float wws = calculateWws(stage_norm);
        float wwrange = waveWaitMax - waveWaitMin;
        waveWait = waveWaitMax - (wws * wwrange);
    }

    /// <summary>
    /// waveWait only ever shrinks here and tends toward 0. Waves come closer together for as long
    /// as the run lasts.
    /// </summary>
    private IEnumerator adjustWaveWaitSurvival() {
        // delay after which it is assumed that the intro has finished
        yield return new WaitForSeconds(10.0f);
        while (true) {
            waveWait = Mathf.Lerp(waveWait, 0.0f, survivalT);
            yield return new WaitForSeconds(10.0f);
        }
    }

    // use to print the factor of wws decrement by stage for survival level
    private void testWWSurvival() {
        Debug.Log("WWS Survival test");
        float temp = 1;
        for (int i = 0; i < 30; i++) {
            Debug.Log("wws stage " + i + ": " + temp);
            temp = Mathf.Lerp(temp, 0.0f, survivalT);
        }
    }

    //to emulate a cubic function where 
    //wws(0) = 0
    //wws(1) = 1
    private float calculateWws(float x) {
        // The coefficients sum to about 1 (0.580808 - 1.94697 + 2.36616 ≈ 1.0), so level 12 lands
        // on waveWaitMin.
        return 0.580808f * Mathf.Pow(x, 3) - 1.94697f * Mathf.Pow(x, 2) + 2.36616f * x;
    }

    // uses the same function from setWaveWait to print values to test it
    private void testWws() {
        Debug.Log("WWS test (max: " + this.waveWaitMax + ", min: " + this.waveWaitMin + ")");
        for (int lsw0 = 0; lsw0 < 12; lsw0++) {
            float stage = lsw0 * 1.0f;
            float stage_norm = stage / 11.0f;
            float wws = calculateWws(stage_norm);
            float wwrange = waveWaitMax - waveWaitMin;
            float wwm = waveWaitMax - (wws * wwrange);
            int test_stage = lsw0 + 1;
            Debug.Log("wwm for level " + test_stage + ": " + wwm);
        }

    }

    /// <summary>
    /// Stages go 0 intro, 1 spawning, 2 boss intro, 3 boss fight. Each deadline adds onto the
    /// previous ones.
    /// </summary>
    private void Update () {
        //check intro time
        if (gv.levelStage == 0 && Time.time > startTime + introTime) {
            gv.levelStage = 1;
            // spawnGenerated stops issuing waves once levelStage leaves 1. Waves already started
            // keep spawning.
            StartCoroutine(spawnGenerated());
            //change state
            //start spawn

        } else if (gv.levelStage == 1 && Time.time > startTime + introTime + levelTime && !survival) {
            //finish spawn
            if (bossLevel) {
                ac.switchMusicBoss();
                gv.levelStage = 2;
            } else {
                GameOverlay.go.win();
            }

        } else if (gv.levelStage == 2 && Time.time > startTime + introTime + levelTime + bossIntroTime && !survival) {
            //change state
            gv.levelStage = 3;
            //spawn boss
            spawnBoss();

        }
    }

    /// <summary>
    /// Level 12 chains three bosses: 0 leads to the jet, 1 leads to AK5, and any other number wins.
    /// On every other level, the first boss death wins.
    /// </summary>
    public void bossDied(int bossNumber) {
        GameOverlay.go.bossDied();
        if (ScenePersistence.sp.selectedLevel == 12) {
            if (bossNumber == 0) {
                spawnBossB();
            } else {
                if (bossNumber == 1) {
                    spawnBossC();
                } else {
                    GameOverlay.go.win();
                }
            }
        } else {
            GameOverlay.go.win();
        }

    }

    IEnumerator spawnGenerated () {
        int n = 0;
        while (gv.levelStage == 1) {
            // With true, one type may appear twice in a row but not three times. Types 5..7 may
            // not repeat at all.
            int ne = selectEnemyNoRepeat(true);
            if (ne == 0) {
                n = selectQuantity(wq_enemyTriangle);
                StartCoroutine(spawnEnemyTriangle(n));
            } else if (ne == 1) {
                n = selectQuantity(wq_suicideBot);
                StartCoroutine(spawnSuicideBots(n));
            } else if (ne == 2) {
                n = selectQuantity(wq_enemyFrigate);
                StartCoroutine(spawnEnemyFrigate(n));
            } else if (ne == 3) {
                n = selectQuantity(wq_enemyGreen);
                StartCoroutine(spawnEnemyGreen(n));
            } else if (ne == 4) {
                n = selectQuantity(wq_enemyHelidrone);
                StartCoroutine(spawnEnemyHelidrone(n));
            } else if (ne == 5) {
                n = selectQuantity(wq_enemyClamp);
                StartCoroutine(spawnEnemyClamp(n));
            } else if (ne == 6) {
                n = selectQuantity(wq_enemyRocketdrone);
                StartCoroutine(spawnEnemyRocketdrone(n));
            } else if (ne == 7) {
                n = selectQuantity(wq_enemyGunship);
                StartCoroutine(spawnEnemyGunship(n));
            }
            // waveWait is reread on every loop, so survival speed-ups apply from the next wave.
            yield return new WaitForSeconds(waveWait);

        }
    }

    /// <summary>
    /// Only levels 3, 6, 9 and 12 get a boss. Any other level reaching stage 3 spawns nothing.
    /// </summary>
    private void spawnBoss() {
        if (ScenePersistence.sp.selectedLevel == 3 || ScenePersistence.sp.selectedLevel == 12) {
            Vector3 spawnPos = new Vector3(0, 0, spawnZ + 2);
            Quaternion spawnRot = Quaternion.identity;
            spawnRot.y += 180;
            inst2(bossGunship, spawnPos, spawnRot);
        } else {
            if (ScenePersistence.sp.selectedLevel == 6) {
                Vector3 spawnPos = new Vector3(0, -2f, spawnZ + 2);
                Quaternion spawnRot = Quaternion.identity;
                spawnRot.y += 180;
                inst2(bossJet, spawnPos, spawnRot);
            } else if (ScenePersistence.sp.selectedLevel == 9) {
                Vector3 spawnPos = new Vector3(0, 0, spawnZ + 2);
                Quaternion spawnRot = Quaternion.identity;
                spawnRot.y += 180;
                inst2(BossAK5, spawnPos, spawnRot);
            }
        }
    }

    private void spawnBossB() {
        Vector3 spawnPos = new Vector3(0, -2f, spawnZ + 2);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        instDelayed(this.bossJet, spawnPos, spawnRot);
    }

    private void spawnBossC() {
        Vector3 spawnPos = new Vector3(0, 0, spawnZ + 2);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        instDelayed(this.BossAK5, spawnPos, spawnRot);
    }

    private void instDelayed(GameObject boss, Vector3 spawnPos, Quaternion spawnRot) {
        // Leaves the dead boss visible for followBossTime before the next one appears.
        StartCoroutine(spawnBossDelayed(boss, spawnPos, spawnRot, Time.time + followBossTime));
    }

    private IEnumerator spawnBossDelayed(GameObject boss, Vector3 spawnPos, Quaternion spawnRot, float spawnTime) {
        while (Time.time < spawnTime) {
            // Polling in 0.2 s steps means the spawn can come up to 0.2 s after spawnTime.
            yield return new WaitForSeconds(0.2f);
        }
        inst2(boss, spawnPos, spawnRot);
    }

    private IEnumerator spawnSuicideBots (int n) {
        //position enemies around x axis symmetrically
        float spwnX = randomRange(-spawnXRange, spawnXRange);
        Vector3 spawnPos = new Vector3(spwnX, 0, spawnZ);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemySuicideBot, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 2;
            } else {
                spawnPos.x -= 2;
            }
            yield return new WaitForSeconds(spawnWaitSuicideBot);
        }
    }

    private IEnumerator spawnEnemyTriangle (int n) {
        float shipDist = 1.6f;
        //case where the fleet has an odd number of ships 
        if (n > 2 && n % 2 == 1) {
            //pos "central" enemy
            float maxRight = spawnXRange - (n / 2 * shipDist); //the "centre" of the squadron workds as a middle point instead of left point
            float spwnX = randomRange(-maxRight, maxRight);
            Vector3 spawnPos = new Vector3(spwnX, -0.2f, spawnZ);
            Quaternion spawnRot = Quaternion.identity;
            spawnRot.y += 180;
            inst2(enemyTriangle, spawnPos, spawnRot);
            yield return new WaitForSeconds(spawnWaitEnemyTriangle);
            float bufferX = shipDist; //for left shift
            // Each step spawns one left and one right ship together, one shipDist further out.
            int remaining = (n - 1) / 2;
            for (int i = 0; i < remaining; i++) {
                Vector3 sp_l = new Vector3(spawnPos.x - bufferX, spawnPos.y, spawnPos.z);
                Vector3 sp_r = new Vector3(spawnPos.x + bufferX, spawnPos.y, spawnPos.z);

                inst2(enemyTriangle, sp_l, spawnRot);
                inst2(enemyTriangle, sp_r, spawnRot);
                bufferX += shipDist;
                yield return new WaitForSeconds(spawnWaitEnemyTriangle);
            }

        } else { // even number of ships in squadron
                 //position enemies around x axis symmetrically
            float spwnX = randomRange(-spawnXRange, spawnXRange);
            Vector3 spawnPos = new Vector3(spwnX, -0.2f, spawnZ);
            Quaternion spawnRot = Quaternion.identity;
            spawnRot.y += 180;
            for (int i = 0; i < n; i++) {
                inst2(enemyTriangle, spawnPos, spawnRot);
                if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                    spawnPos.x += shipDist;
                } else {
                    spawnPos.x -= shipDist;
                }
                yield return new WaitForSeconds(spawnWaitEnemyTriangle);
            }
        }
    }

    private IEnumerator spawnEnemyGreen (int n) {
        //position enemies around x axis symmetrically
        float spwnX = randomRange(-spawnXRange, spawnXRange);
        Vector3 spawnPos = new Vector3(spwnX, 0, spawnZ);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemyGreen, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 4;
            } else {
                spawnPos.x -= 4;
            }
            yield return new WaitForSeconds(spawnWaitEnemyGreen);
        }
    }

    private IEnumerator spawnEnemyHelidrone (int n) {
        //position enemies around x axis symmetrically
        float spwnShift = 2.5f;
        float spwnX = randomRange(-spawnXRange, spawnXRange);
        // Helidrones spawn spwnShift closer along z than the other enemies.
        Vector3 spawnPos = new Vector3(spwnX, 0, spawnZ - spwnShift);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemyHelidrone, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 4;
            } else {
                spawnPos.x -= 4;
            }
            yield return new WaitForSeconds(spawnWaitEnemyHelidrone);
        }
    }

    private IEnumerator spawnEnemyClamp (int n) {
        //position enemies around x axis symmetrically
        float spwnX = randomRange(-spawnXRange, spawnXRange);
        Vector3 spawnPos = new Vector3(spwnX, 0, spawnZ);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemyClamp, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 4;
            } else {
                spawnPos.x -= 4;
            }
            yield return new WaitForSeconds(spawnWaitEnemyClamp);
        }
    }

    private IEnumerator spawnEnemyRocketdrone (int n) {
        //position enemies around x axis symmetrically
        float spwnX = randomRange(-spawnXRange, spawnXRange);
        Vector3 spawnPos = new Vector3(spwnX, 0, spawnZ);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemyRocketdrone, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 4;
            } else {
                spawnPos.x -= 4;
            }
            yield return new WaitForSeconds(spawnWaitEnemyRocketdrone);
        }
    }

    private IEnumerator spawnEnemyFrigate (int n) {
        //cannot use full range 
        float limitedXRange = spawnXRange - 3;
        float spwnX = randomRange(-limitedXRange, limitedXRange);
        Vector3 spawnPos = new Vector3(spwnX, -0.2f, spawnZ);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemyFrigate, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 2;
            } else {
                spawnPos.x -= 2;
            }
            yield return new WaitForSeconds(spawnWaitEnemyFrigate);
        }
    }

    private IEnumerator spawnEnemyGunship (int n) {
        //position enemies around x axis symmetrically
        float spwnX = randomRange(-spawnXRange, spawnXRange);
        Vector3 spawnPos = new Vector3(spwnX, 0, spawnZ);
        Quaternion spawnRot = Quaternion.identity;
        spawnRot.y += 180;
        for (int i = 0; i < n; i++) {
            inst2(enemyGunship, spawnPos, spawnRot);
            if (spwnX < 0) { //enemy spawned on left part of the screen, so the next enemy goes on the right side
                spawnPos.x += 4;
            } else {
                spawnPos.x -= 4;
            }
            yield return new WaitForSeconds(spawnWaitEnemyGunship);
        }
    }

    /// <summary>
    /// Wave size always stays between the pair's min and max. On normal levels the max is scaled
    /// down at low levels.
    /// </summary>
    private int selectQuantity (int[] wq) {
        int n; //min
        int x; //max
        if (wq[0] < wq[1]) {
            n = wq[0];
            x = wq[1];
        } else {
            if (wq[0] > wq[1]) {
                n = wq[1];
                x = wq[0];
            } else {
                return wq[0];
            }
        }
        int rQuantity = 0;
        //math: relativeProbabilityBetweenNAndX = 0.5 + level * 0.5 / 12
        if (ScenePersistence.sp.selectedLevel < 100) {
            int diff = x - n;
            float level_norm = (ScenePersistence.sp.selectedLevel - 1) / 12.0f;
            float fixedImprovement = 0.5f;
            // The factor runs from 0.5 at level 1 to 0.958 at level 12. For suicide bots {1, 6},
            // level 1 gives round(2.5) = 2, so 1..3. Level 12 gives round(4.79) = 5, so 1..6.
            float relativeProbabilityBetweenNAndX = (1 - fixedImprovement) + level_norm * fixedImprovement; // (x-n) * (0.5 + (level * 0.5 /12
            int newDiff = Mathf.RoundToInt(diff * relativeProbabilityBetweenNAndX);
            int newX = n + newDiff;
            // The integer Random.Range excludes its upper bound, hence the + 1.
            rQuantity = Random.Range(n, newX + 1);
        } else {
            // Survival always uses the full min..max range.
            rQuantity = Random.Range(n, x + 1);
        }

        return rQuantity;
    }

    // used for squadrons of enemies that spawn too close apart. sets a "cooldown" for the specific enemy type (index)
    private int selectEnemyNoRepeat (bool allowTwo) {
        int enemyIndex = selectEnemy();
        if (!allowTwo) {
            while (enemyIndex == lastSpawn[0]) {
                enemyIndex = selectEnemy();
            }
            lastSpawn[0] = enemyIndex;
        } else {
            if (lastSpawn[0] == lastSpawn[1]) { //problem: may enter infinite loop if there are less enemies than necessary
                while (enemyIndex == lastSpawn[0]) {
                    enemyIndex = selectEnemy();
                }
            }
            // Writes the pick into the current slot, then flips. When both slots hold the same
            // type, the next call must pick another.
            lastSpawn[lastSpawnSlot] = enemyIndex;
            if (lastSpawnSlot == 0)
                lastSpawnSlot = 1;
            else if (lastSpawnSlot == 1)
                lastSpawnSlot = 0;
            // Types 5 and up also fill the other slot, which forces a different type on the very
            // next wave.
            if (enemyIndex >= 5) //some "equal surviving" for enemies othen than small triangle and suicide bot
                lastSpawn[lastSpawnSlot] = enemyIndex;
        }
        return enemyIndex;
    }

    //selects a random enemy
    private int selectEnemy () {
        int level = ScenePersistence.sp.selectedLevel - 1;
        // Survival levels (100+) clamp to row 11, the last row of enemyWeightings.
        if (level > 11) //survival mode begins right after level 12 ends
            level = 11; //survival mode assumes the spawn configuration of level 12
        float total = 0.0f;
        //join total weighting
        for (int i = 0; i < n_enemies; i++) {
            total += enemyWeightings[level, i];
        }
        // Random.value can be exactly 1, making rnd equal total. Then no slot matches and -1 comes
        // back, which spawnGenerated treats as a wave with no enemies.
        float rnd = Random.value * total;
        for (int i = 0; i < n_enemies; i++) {
            float acm = 0f; //used to check the correct slot of probability
            // Cumulative weight up to i. A zero-weight type never wins because its sum equals the
            // previous one. For row 1, weights 10, 7, 5 with rnd 12 pick index 1.
            for (int t = i; t >= 0; t--) {
                acm += enemyWeightings[level, t];
            }
            if (rnd < acm)
                return i;
        }

        //fallback
        return -1;
    }

    // wrapper for Instantiate(). allows to add more functions
    private void inst2 (GameObject enemy, Vector3 spawnPos, Quaternion spawnRot) {
        Instantiate(enemy, spawnPos, spawnRot);
    }

    // equivalent to UnityEngine.Random.Range, but for floats
    private float randomRange (float min, float max) {
        float r = min;
        if (max > min) {
            r = Random.value * (max - min);
            r += min;
        } else if (max < min) {
            r = Random.value * (min - max);
            r += max;
        }
        return r;
    }

}
