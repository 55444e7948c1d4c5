// Stands in for the Unity engine: the frame loop, life cycle, scenes and cloning.
// Engine is the stand-in's own host-facing part (not a Unity API): a host registers scene builders,
// loads a scene, makes prefabs and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<GameObject> built;
		static float fixedAccumulator;
		internal static int pendingLoad = -1;

		/// <summary>Exceptions thrown by scripts; they are logged and the frame goes on, as in Unity.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static int LoadedLevel { get; private set; } = -1;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public float wakeTime;
			public int frame;
		}

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		/// <summary>Removes every object, kept ones too, and sets time, screen, input and GUI back.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			Errors.Clear();
			Physics.Clear();
			pendingLoad = -1;
			LoadedLevel = -1;
			fixedAccumulator = 0;
			Time.time = Time.unscaledTime = Time.deltaTime = 0;
			Time.unscaledDeltaTime = FixedStep;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Screen.width = 720;
			Screen.height = 1280;
			Input.SetFinger(null);
			GUI.Clear();
			AudioSource.History.Clear();
			AudioListener.volume = 1;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
		}

		/// <summary>Loads a scene at once: what is not kept is removed, the builder runs, then Awake.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			Physics.Clear();
			built = new List<GameObject>();
			scenes[index]();
			List<GameObject> made = built;
			built = null;
			LoadedLevel = index;
			foreach (GameObject go in made) AwakePending(go, false);
		}

		/// <summary>Takes an object and its children out of the scene: only its clones live.</summary>
		public static void MakePrefab(GameObject root)
		{
			root.isPrefab = true;
			objects.Remove(root);
			foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
		}

		public static void Step(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= FixedStep - 1e-5f)
			{
				fixedAccumulator -= FixedStep;
				float frameDelta = Time.deltaTime;
				Time.deltaTime = FixedStep;
				Broadcast("FixedUpdate");
				Physics.Step(FixedStep);
				Time.deltaTime = frameDelta;
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			Animation.StepAll();
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame();
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value < 0 || Time.time >= d.Value)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (pendingLoad >= 0)
			{
				int level = pendingLoad;
				pendingLoad = -1;
				LoadScene(level);
			}
		}

		internal static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) yield return go;
		}

		/// <summary>Components of one type on every active scene object.</summary>
		public static List<T> FindAll<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && !c.destroyed) found.Add(t);
			return found;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			built?.Add(go);
		}

		static bool IsLive(GameObject go) { return !go.isPrefab && !go.destroyed && built == null; }

		internal static void AwakeAdded(Component c)
		{
			// While a scene builder runs, built is set and IsLive is false, so Awake waits until
			// LoadScene calls it after the builder; Unity runs Awake inside AddComponent on an
			// active object.
			if (c is MonoBehaviour b && IsLive(c.gameObject) && c.gameObject.activeInHierarchy) Awake(b);
		}

		internal static void AwakePending(GameObject go) { AwakePending(go, true); }

		static void AwakePending(GameObject go, bool withChildren)
		{
			if (!IsLive(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken) Awake(b);
			if (withChildren)
				foreach (Transform child in go.transform.children.ToArray()) AwakePending(child.gameObject, true);
		}

		static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			// Only Awake is sent here; in Unity, OnEnable follows Awake on an enabled script, and
			// this method sends no OnEnable.
			Send(b, "Awake");
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && b.enabled)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour b && b.awoken && !b.destroyed) list.Add(b);
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					if (message == "OnGUI") GUI.ResetState();
					Send(b, message);
				}
			}
		}

		/// <summary>Calls a method by name, private ones too, on every script of an object.</summary>
		internal static void SendMessage(GameObject go, string message, params object[] args)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, message, args);
		}

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message, args.Length);
			// A missing method is skipped silently. For SendMessage this differs from Unity, whose
			// default option logs an error when no script receives the message.
			if (m == null) return;
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				string text = b.GetType().Name + "." + message + ": " + e.InnerException;
				Errors.Add(text);
				Console.Error.WriteLine(text);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + "." + name + "/" + argCount;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		// ---------------- coroutines ----------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator it)
		{
			Routine r = new Routine { owner = owner, it = it };
			if (Advance(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Advance(Routine r)
		{
			if (!r.it.MoveNext()) return false;
			// Anything yielded other than WaitForSeconds, a Coroutine included, resumes on the
			// next frame; in Unity, yielding a Coroutine waits until that coroutine has finished.
			WaitForSeconds wait = r.it.Current as WaitForSeconds;
			r.wakeTime = wait != null ? Time.time + wait.seconds : -1;
			r.frame = Time.frameCount;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(r);
					continue;
				}
				bool due = r.wakeTime < 0 ? Time.frameCount > r.frame : Time.time >= r.wakeTime;
				if (due && !Advance(r)) routines.Remove(r);
			}
		}

		// ---------------- destroy ----------------

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : -1));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				// No OnDisable or OnDestroy message is sent when an object is removed, unlike in
				// Unity.
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		// ---------------- instantiate ----------------

		/// <summary>
		/// Clones a hierarchy: new script instances start from their initialisers, public fields are
		/// copied, and references into the original hierarchy point at the clone's counterparts.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(original, null, map, pairs);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			root.transform.position = position ?? original.transform.position;
			root.transform.rotation = rotation ?? original.transform.rotation;
			AwakePending(root, true);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParentLocal(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields of game scripts are not copied, even with SerializeField, so
					// they restart from their initialisers; Unity's Instantiate copies serialized
					// private fields.
					if (f.IsPublic || engineType) f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type type = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
