// Stands in for the Unity engine: time, screen, input, camera, scenes, sound (recorded, never heard),
// animation events, renderers, meshes, JSON and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>0 stops game time, FixedUpdate and WaitForSeconds.</summary>
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static Vector2? finger;

		/// <summary>The stand-in's own: holds one finger (a touch and mouse button 0) at a pixel, y from the bottom; null lifts it.</summary>
		public static void SetFinger(Vector2? position) { finger = position; }

		public static int touchCount { get { return finger.HasValue ? 1 : 0; } }
		public static Touch GetTouch(int index) { return new Touch { position = finger.Value }; }
		public static bool GetMouseButton(int button) { return button == 0 && finger.HasValue; }
		public static Vector3 mousePosition { get { return finger ?? new Vector2(0, 0); } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.FindAll<Camera>())
					if (c.tag == "MainCamera" && c.enabled) return c;
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>Perspective projection through the camera's transform; screen y counts from the bottom.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = pixelWidth / (float)pixelHeight;
			Vector3 local = new Vector3((2f * position.x / pixelWidth - 1f) * tan * aspect, (2f * position.y / pixelHeight - 1f) * tan, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public static class Application
	{
		/// <summary>Environment variable that names the save folder.</summary>
		public const string DataPathVariable = "GAME_DATA_PATH";

		public static void LoadLevel(int index) { Engine.pendingLoad = index; }

		/// <summary>GAME_DATA_PATH, else a folder in the user's local application data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(DataPathVariable);
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "shmup-scripts");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	/// <summary>Plays nothing: it keeps its state and records each Play for the host.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		bool playing;
		float startedAt;

		/// <summary>The stand-in's own: the clip names played, in order.</summary>
		public static readonly List<string> History = new List<string>();

		public void Play()
		{
			playing = true;
			startedAt = Time.unscaledTime;
			History.Add(clip != null ? clip.name : null);
		}

		public void Stop() { playing = false; }

		public bool isPlaying
		{
			get { return playing && (loop || clip == null || Time.unscaledTime - startedAt < clip.length * (pitch > 0 ? 1f / pitch : 1f)); }
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	/// <summary>Plays its clip's events: each calls its method on the object's scripts as game time passes.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		bool playing;
		float elapsed;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = clip != null;
			elapsed = 0;
		}

		internal static void StepAll()
		{
			foreach (Animation a in Engine.FindAll<Animation>())
			{
				if (!a.playing || !a.enabled) continue;
				float from = a.elapsed;
				a.elapsed += Time.deltaTime;
				foreach (AnimationEvent e in a.clip.events.ToArray())
					if (e.time >= from && e.time < a.elapsed && a.gameObject.activeInHierarchy)
						Engine.SendMessage(a.gameObject, e.functionName);
				if (a.elapsed >= a.clip.length) a.playing = false;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
	}

	/// <summary>Each renderer makes its own copies of the shared materials when they are first asked for.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		Material[] own;

		public Material material { get { return materials.Length > 0 ? materials[0] : null; } }

		public Material[] materials
		{
			get
			{
				if (own == null) own = Array.ConvertAll(sharedMaterials, m => new Material(m));
				return own;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		public Color startColor, endColor;
		public Vector3[] positions = new Vector3[0];

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		public Mesh() { }
		public Mesh(Mesh source) { name = source.name; verts = source.vertices; }

		/// <summary>Gets and sets a copy.</summary>
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }

		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	/// <summary>Each filter makes its own copy of the shared mesh when it is first asked for.</summary>
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		Mesh own;

		public Mesh mesh { get { return own ?? (own = new Mesh(sharedMesh)); } }
	}

	/// <summary>Public fields of plain classes to and from JSON.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		public static string ToJson(object obj)
		{
			StringBuilder sb = new StringBuilder("{");
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (sb.Length > 1) sb.Append(',');
				sb.Append(JsonSerializer.Serialize(f.Name)).Append(':').Append(JsonSerializer.Serialize(f.GetValue(obj), f.FieldType, options));
			}
			return sb.Append('}').ToString();
		}

		/// <summary>A key the JSON lacks keeps the field's initial value; malformed JSON throws ArgumentException.</summary>
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return default(T);
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
					T obj = (T)Activator.CreateInstance(typeof(T), true);
					foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (doc.RootElement.TryGetProperty(f.Name, out JsonElement v))
							f.SetValue(obj, v.Deserialize(f.FieldType, options));
					return obj;
				}
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}
	}
}
