/*
 * Drives the engine from typed commands. Construction resets the engine, registers both scene
 * builders, loads scene 0 and steps one frame so the first screen is drawn. Execute splits the
 * first word off a line and dispatches on it. Buttons and sliders are located in GUI.Drawn by text
 * or number, and every command that acts steps frames so that the next screen reflects it. The
 * screen and objects commands only read what the last frame drew, the tagged objects and the
 * sounds playing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The player's side of the host: typed commands press buttons, drag sliders, hold the finger,
	/// let time pass and print what the screen shows.
	/// </summary>
	public sealed class Session
	{
		public Session()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadScene(0);
			Engine.Step(Engine.FixedStep);
		}

		public string Execute(string line)
		{
			// Only the first space splits, so the text after click keeps its inner spaces; an
			// empty line gives the empty command.
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
				case "click": return Click(rest);
				case "slide": return Slide(rest);
				case "touch":
					string[] xy = rest.Split(' ');
					Input.SetFinger(new Vector2(Number(xy[0]), Number(xy[1])));
					return string.Empty;
				case "release":
					Input.SetFinger(null);
					return string.Empty;
				case "wait":
					Wait(Number(rest));
					return string.Empty;
				case "screen": return Screen();
				case "objects": return Objects();
				case "": return string.Empty;
				default: return "commands: click <text>|<n>, slide <n> <value>, touch <x> <y>, release, wait <seconds>, screen, objects";
			}
		}

		public void Wait(float seconds)
		{
			// The time is rounded to whole fixed steps: wait 1 runs 50 frames, and wait 0.005 runs
			// none.
			for (int i = Mathf.RoundToInt(seconds / Engine.FixedStep); i > 0; i--) Engine.Step(Engine.FixedStep);
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static Drawn Find(string kind, string what)
		{
			// A numeric argument matches an element's number, anything else its exact text;
			// disabled buttons are skipped, but disabled sliders are still found.
			bool numbered = int.TryParse(what, out int n);
			foreach (Drawn d in GUI.Drawn)
				if (d.kind == kind && (numbered ? d.number == n : d.text == what) && (d.enabled || kind == "slider")) return d;
			return null;
		}

		string Click(string what)
		{
			Drawn button = Find("button", what);
			if (button == null) return "no enabled button " + what;
			GUI.PressButton(button.number);
			Engine.Step(Engine.FixedStep);
			// One more frame draws the screen that the press opened.
			Engine.Step(Engine.FixedStep);
			return string.Empty;
		}

		/// <summary>The finger goes down on the slider in one frame and up in the next; one more frame redraws.</summary>
		string Slide(string what)
		{
			string[] args = what.Split(' ');
			Drawn slider = args.Length == 2 ? Find("slider", args[0]) : null;
			if (slider == null) return "no slider " + what;
			Vector2 c = slider.rect.center;
			// GUI rects count y from the top and the finger counts from the bottom, so on a
			// 1280-high screen a slider centred at y = 100 is touched at y = 1180.
			Input.SetFinger(new Vector2(c.x, UnityEngine.Screen.height - c.y));
			GUI.SetSlider(slider.number, Number(args[1]));
			Engine.Step(Engine.FixedStep);
			Input.SetFinger(null);
			Engine.Step(Engine.FixedStep);
			Engine.Step(Engine.FixedStep);
			return string.Empty;
		}

		static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Drawn d in GUI.Drawn)
			{
				sb.Append(d.kind);
				if (d.number > 0) sb.Append(' ').Append(d.number);
				if (d.kind == "slider") sb.Append(" = ").Append(d.value.ToString("0.###", CultureInfo.InvariantCulture));
				if (!string.IsNullOrEmpty(d.text)) sb.Append(" \"").Append(d.text.Replace("\n", "\\n")).Append('"');
				sb.Append(" at ").Append(d.rect);
				if (!d.enabled) sb.Append(" disabled");
				if (d.color.r != 1 || d.color.g != 1 || d.color.b != 1) sb.Append(' ').Append(d.color);
				sb.AppendLine();
			}
			return sb.ToString().TrimEnd();
		}

		static string Objects()
		{
			List<string> lines = new List<string>();
			foreach (Transform t in Engine.FindAll<Transform>())
				if (t.tag != "Untagged") lines.Add(t.gameObject.name + " [" + t.tag + "] " + t.position);
			foreach (AudioSource a in Engine.FindAll<AudioSource>())
				if (a.isPlaying) lines.Add("sound " + (a.clip != null ? a.clip.name : "-") + " volume " + a.volume.ToString("0.00", CultureInfo.InvariantCulture));
			return string.Join("\n", lines);
		}
	}
}
