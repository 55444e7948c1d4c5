/*
 * Saves player progress, options and control-panel settings to one JSON file, savegame.dat, under
 * Application.persistentDataPath. One instance survives scene loads and is reached through the
 * static sv. It loads the file during Awake, fills in the screen size when none was stored, and
 * exposes public fields that other scripts read and change. save() copies those fields into a
 * fresh SaveData through assignValuesForSave and writes its JSON, while load() reads the file back
 * through assignValuesForLoad. upgrade and maxUpgrades call save() right after changing values, so
 * those changes reach the file at once.
 */
using System.IO; // required for save/load (file operations)
using UnityEngine;

// register to save
[System.Serializable]
class SaveData {
    /// <summary>
    /// Field names are the JSON keys in the file, so renaming one makes an existing file leave that
    /// field at its default on load.
    /// </summary>
    public int ow; // original width
    public int oh; // original height

    public float o_up; // upFromTopPointer option
    public float o_rf; // resolution factor
    public bool o_sf; // show fps

    public int p_m; // money
    public int p_ul; // unlocked level
    public int p_mst; // mas survival time

    /// <summary>
    /// This initializer is replaced on every save, because assignValuesForSave always copies
    /// upgrade_frontShot into it.
    /// </summary>
    public int u_fs=1; // upgrade lvl. front shot
    public int u_ss; // upgrade lvl. side shot
    public int u_cs; // upgrade lvl. charge shot
    public int u_mi; // upgrade lvl. missiles
    public int u_sh; // upgrade lvl. shield

    public float cp_ssa; // control planel side shot angle
    public int cp_mt; // missile target
    public bool cp_cst; // charge shot tap

    public int a; // advertising
}

public class SavedValues : MonoBehaviour {

    // access static var
    public static SavedValues sv;

    // saving and loading
    public bool loadFinished;
    public bool saveFinished;

    // resize values
    public int originalWidth;
    public int originalHeight;

    // option
    public float upFromPointer = 5f;
    public float resolutionFactor = 1.0f; // base, full quality
    public bool showFps;

    // player stats
    public int money;
    public int unlockedLevel = 1;
    public int maxSurvivalTime;

    // upgradeValues
    public int upgrade_frontShot;
    public int upgrade_sideShot;
    public int upgrade_chargeShot;
    public int upgrade_missiles;
    public int upgrade_shield;

    // control planel config
    public float cp_ssAngle = 45;
    public int cp_missileTarget;
    public bool cp_chargeShotTap;

    /// <summary>
    /// Kept private, so within this class only load changes it; save writes back whatever value was
    /// loaded.
    /// </summary>
    private int a;
    private bool saveLock;

    /// <summary>
    /// Mirror of assignValuesForLoad: a new persisted value needs a SaveData field and one line in
    /// each of the two methods.
    /// </summary>
    private void assignValuesForSave(SaveData data) {
        data.o_rf = this.resolutionFactor;
        data.o_up = this.upFromPointer;
        data.o_sf = this.showFps;

        data.p_m = this.money;
        data.p_ul = this.unlockedLevel;
        data.p_mst = this.maxSurvivalTime;

        data.u_fs = this.upgrade_frontShot;
        data.u_ss = this.upgrade_sideShot;
        data.u_cs = this.upgrade_chargeShot;
        data.u_mi = this.upgrade_missiles;
        data.u_sh = this.upgrade_shield;

        data.cp_ssa = this.cp_ssAngle;
        data.cp_mt = this.cp_missileTarget;
        data.cp_cst = this.cp_chargeShotTap;

        data.ow = this.originalWidth;
        data.oh = this.originalHeight;

        data.a = this.a;
    }

    private void assignValuesForLoad(SaveData data) {
        this.resolutionFactor = data.o_rf;
        this.upFromPointer = data.o_up;
        this.showFps = data.o_sf;

        this.money = data.p_m;
        this.unlockedLevel = data.p_ul;
        this.maxSurvivalTime = data.p_mst;

        this.upgrade_frontShot = data.u_fs;
        this.upgrade_sideShot = data.u_ss;
        this.upgrade_chargeShot = data.u_cs;
        this.upgrade_missiles = data.u_mi;
        this.upgrade_shield = data.u_sh;

        this.cp_ssAngle = data.cp_ssa;
        this.cp_missileTarget = data.cp_mt;
        this.cp_chargeShotTap = data.cp_cst;

        this.originalWidth = data.ow;
        this.originalHeight = data.oh;

        this.a = data.a;
    }

    /// <summary>
    /// Index map shared with upgrade(): 0 front shot, 1 side shot, 2 missiles, 3 charge shot, 4
    /// shield; any other index returns 0.
    /// </summary>
    public int getUpgradeValue (int i) {
        int upgradeValue = 0;
        if (i == 0)
            upgradeValue = upgrade_frontShot;
        if (i == 1)
            upgradeValue = upgrade_sideShot;
        if (i == 2)
            upgradeValue = upgrade_missiles;
        if (i == 3)
            upgradeValue = upgrade_chargeShot;
        if (i == 4)
            upgradeValue = upgrade_shield;
        return upgradeValue;
    }

    // upgrades
    public void upgrade (int i) {
        // Same index map as getUpgradeValue; an unknown index changes no level but the file is
        // still written.
        if (i == 0)
            upgrade_frontShot++;
        if (i == 1)
            upgrade_sideShot++;
        if (i == 2)
            upgrade_missiles++;
        if (i == 3)
            upgrade_chargeShot++;
        if (i == 4)
            upgrade_shield++;
        save();
    }

    public void maxUpgrades () {
        // Sets all five upgrades to level 6 and clears money, then writes the file.
        upgrade_frontShot = 6;
        upgrade_sideShot = 6;
        upgrade_missiles = 6;
        upgrade_chargeShot = 6;
        upgrade_shield = 6;
        money = 0;
        save();
    }

    // access variables from anywhere. always sets itself as instance and destroys instance if it repeats
    void Awake () {

        // save instance as static var for variable access from other scripts
        if (sv == null)
            sv = this;
        else if (sv != this)
            Destroy(gameObject);

        // make the object persist between scenes
        DontDestroyOnLoad(gameObject);

        // load
        loadFinished = false;
        // With no file or unreadable JSON, the field initializers stay in place, e.g.
        // unlockedLevel 1 and cp_ssAngle 45.
        load();

        // load resolution values 
        while (!loadFinished) { }
        loadFinished = false;
        // A zero size means none was stored, so the current screen size is taken; it reaches the
        // file on the next save().
        if (originalWidth == 0 || originalHeight == 0) {
            originalWidth = Screen.width;
            originalHeight = Screen.height;
        }

        // If no GameMenu instance exists yet, no resolution is applied here.
        if (GameMenu.gm != null)
            GameMenu.gm.setResolution(resolutionFactor);
    }

    // save/load

    public void save () {
        saveFinished = false;
        // saveLock keeps a nested call from writing; a skipped call still sets saveFinished to
        // true.
        if (!saveLock) {
            saveLock = true;
            SaveData data = new SaveData();
            assignValuesForSave(data);
            // Replaces the whole file with the current values each time.
            File.WriteAllText(Application.persistentDataPath + "/savegame.dat", JsonUtility.ToJson(data));
            saveLock = false;
        }
        saveFinished = true;
    }

    public bool load () {
        loadFinished = false;
        bool loadSuccess = false;
        // Returns false and keeps the current field values when the file is missing, when
        // JsonUtility rejects the text with ArgumentException, or when parsing yields null.
        if (File.Exists(Application.persistentDataPath + "/savegame.dat")) {
            SaveData data = null;
            try {
                data = JsonUtility.FromJson<SaveData>(File.ReadAllText(Application.persistentDataPath + "/savegame.dat"));
            } catch (System.ArgumentException) {
                data = null;
            }
            if (data != null) {
                assignValuesForLoad(data);
                loadSuccess = true;
            }
        }
        loadFinished = true;
        return loadSuccess;
    }

}
