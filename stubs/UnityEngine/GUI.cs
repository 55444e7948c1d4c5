// Stands in for the Unity engine: immediate mode GUI. Nothing is rendered; each frame records what
// was drawn, and a host can queue a button press or a slider value for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Font : Object
	{
	}

	public class Texture : Object
	{
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			font = other.font;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			normal.textColor = other.normal.textColor;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();
	}

	/// <summary>One thing a frame drew: the stand-in's own record for the host.</summary>
	public sealed class Drawn
	{
		public string kind, text;
		public Rect rect;
		public bool enabled;
		public float value;
		public int number;
		public Color color;
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current;
		static List<Drawn> frame = new List<Drawn>();
		static int buttons, sliders, pressButton, slideNumber;
		static float slideValue;

		public static bool enabled = true;
		public static Color color = Color.white;

		/// <summary>What the last frame drew, in draw order.</summary>
		public static List<Drawn> Drawn { get; private set; } = new List<Drawn>();

		/// <summary>Setting null gives back the default skin.</summary>
		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

		/// <summary>Presses the button with this number (from 1, in draw order) in the next frame.</summary>
		public static void PressButton(int number) { pressButton = number; }

		/// <summary>Sets the slider with this number (from 1, in draw order) to a value in the next frame.</summary>
		public static void SetSlider(int number, float value)
		{
			slideNumber = number;
			slideValue = value;
		}

		internal static void Clear()
		{
			Drawn = new List<Drawn>();
			pressButton = slideNumber = 0;
			ResetState();
		}

		internal static void ResetState()
		{
			enabled = true;
			color = Color.white;
			current = null;
		}

		internal static void BeginFrame()
		{
			frame = new List<Drawn>();
			buttons = sliders = 0;
		}

		internal static void EndFrame()
		{
			Drawn = frame;
			pressButton = slideNumber = 0;
		}

		static Drawn Add(string kind, Rect rect, string text)
		{
			Drawn d = new Drawn { kind = kind, rect = rect, text = text, enabled = enabled, color = color };
			frame.Add(d);
			return d;
		}

		public static void Label(Rect position, string text) { Add("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Add("label", position, text); }
		public static void Box(Rect position, string text) { Add("box", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Add("texture", position, image != null ? image.name : null); }

		public static bool Button(Rect position, string text)
		{
			Drawn d = Add("button", position, text);
			d.number = ++buttons;
			return enabled && pressButton == d.number;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Drawn d = Add("slider", position, null);
			d.number = ++sliders;
			if (enabled && slideNumber == d.number) value = Mathf.Clamp(slideValue, leftValue, rightValue);
			d.value = value;
			return value;
		}
	}
}
