using UnityEngine;

public class ScenePersistence : MonoBehaviour {

    public static ScenePersistence sp;
    /// <summary>
    /// Values 1 to 12 are normal levels. 100 and above select survival.
    /// </summary>
    public int selectedLevel;

    // Use this for initialization
    void Awake () {
        if (sp == null)
            sp = this;
        else if (sp != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);

        // persistent until app fully closes
    }

    public void kill () { 
        Destroy(gameObject);
    }

}
