using System.Collections;
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]
public class ShowFPS : MonoBehaviour {
    public static ShowFPS sf; //static for class control
    public Rect startRect = new Rect(10, 10, 75, 50); // The rect the window is initially displayed at.
    public bool updateColor = true; // Do you want the color to change if the FPS gets low
    public bool allowDrag = false; // Do you want to allow the dragging of the FPS window
    public float frequency = 0.05f; //The update frequency of the fps
    public int nbDecimal = 1; // How many decimal do you want to display

    private float accum; // FPS accumulated over the interval
    private int frames; // Frames drawn over the interval
    private Color color = Color.white; // The color of the GUI, depending of the FPS ( lower < 10, <30 )
    private string sFPS = string.Empty; // The fps formatted into a string.
    private GUIStyle style; // The style the text will be displayed at, based en defaultSkin.label.
    private GameValues gv;

    private int w, h;
    private RectOffset padding;
    public float rel_padding; //padding in relation to width
    public bool hangar; //define posiionamento do fps
    private bool show = false;

    private void Awake () {
        if (sf == null)
            sf = this;
        else if (sf != this)
            Destroy(gameObject);
    }

    private void Start () {
        resolutionChanged();
        StartCoroutine(FPS());
    }

    /// <summary>
    /// Layout scales with screen width: 30% wide, 10% of width tall, right-aligned. The top offset
    /// is 3.5% of height, or 0.6% in the hangar. At w = 1000 the box starts at x = 700.
    /// </summary>
    private void resolutionChanged () {
        w = Mathf.RoundToInt(Screen.width);
        h = Mathf.RoundToInt(Screen.height);
        float topPad = 0.035f;
        if (hangar)
            topPad = 0.006f;
        startRect = new Rect(w - mif(w, 0.3f), mif(h, topPad), mif(w, 0.3f), mif(w, 0.1f));
        padding = new RectOffset(mif(w, rel_padding), mif(w, rel_padding), mif(w, rel_padding), mif(w, rel_padding));
        if (style != null) {
            style.fontSize = mif(w, 0.04f);
            style.padding = padding;
        }
    }

    private void Update () {
        // Adds each frame's instantaneous fps. FPS() divides by frames to get the mean. Frames of
        // 0.02 s and 0.04 s give (50 + 25) / 2 = 37.5.
        accum += 1 / Time.unscaledDeltaTime;
        ++frames;
        // Recomputed every frame so resolution or orientation changes apply immediately.
        resolutionChanged();
    }

    private IEnumerator FPS () {
        // Infinite loop executed every "frequency" secondes.
        while (true) {
            // Update the FPS
            float fps = accum / frames;
            // With zero frames, fps is NaN and fails both tests, so it shows "?".
            if (fps > 0 && fps < 2000)
                sFPS = Mathf.RoundToInt(fps).ToString();
            else
                sFPS = "?";

            // 30 and above shows green, above 10 shows red, and 10 or below shows yellow.
            color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.red : Color.yellow);

            //Reset the accumulation
            accum = 0;
            frames = 0;

            yield return new WaitForSeconds(frequency);
        }
    }

    private void OnGUI () {
        // Create the style the text will be -displayed at
        if (style == null) {
            // GUI.skin is only usable inside OnGUI, so the style is built here lazily. Until then,
            // resolutionChanged skips it.
            style = new GUIStyle(GUI.skin.label);
            style.normal.textColor = Color.white;
            style.alignment = TextAnchor.UpperRight;
            style.padding = padding;
            // 0 uses the skin's default size until the next Update sets it from the width.
            style.fontSize = 0;
        }

        // Hidden until setOn(true) is called.
        if (show) {
            // Set the color of the text
            GUI.color = updateColor ? color : Color.white;
            GUI.Label(startRect, sFPS + " fps", style);
        }
    }

    /// <summary>
    /// Rounds a fraction of a pixel size. For example, mif(1000, 0.04) = 40.
    /// </summary>
    private int mif(int i, float f) {
        return Mathf.RoundToInt(i * f);
    }

    public void setOn (bool o) {
        show = o;
    }
}
