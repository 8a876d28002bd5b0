// Stand-in for the Unity player loop: scenes, prefabs, frames, messages, coroutines, cloning and destroys; also Time,
// Application, Screen and SystemInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string pendingLoad;
		internal static bool running, building, quitRequested;
		static bool quit;
		internal static double time, fixedTime;
		internal static float deltaTime = Physics.step, timeScale = 1;
		internal static int frame;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }
		public static void LoadScene(string name)
		{
			pendingLoad = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Console.WriteLine("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && !g.transform.root.go.prefab && !g.transform.root.go.keep) Kill(g);
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (MonoBehaviour mb in Scripts()) if (!mb.awoken) Awake(mb);
		}
		public static GameObject MakePrefab(string name) { GameObject g = new GameObject(name); g.prefab = true; return g; }
		public static bool Quit { get { return quit; } }

		public static void Frames(int n)
		{
			for (int i = 0; i < n && !quit; i++) Frame();
		}
		static void Frame()
		{
			running = true;
			try
			{
				if (pendingLoad != null) LoadScene(pendingLoad);
				Input.BeginFrame();
				StartPass();
				for (fixedTime += Physics.step * timeScale; fixedTime >= Physics.step - 1e-6; fixedTime -= Physics.step)
				{
					deltaTime = Physics.step;
					Broadcast("FixedUpdate");
					KillQueued();
					Physics.Step();
					KillQueued();
					StartPass();
				}
				// Each frame advances by exactly one fixed step scaled by timeScale, unlike Unity,
				// where frame time follows the real clock.
				deltaTime = Physics.step * timeScale;
				time += deltaTime;
				Camera cam = Camera.main;
				RaycastHit hit;
				if (cam != null)
				{
					Ray ray = cam.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(ray.origin, ray.direction, out hit)) Send(hit.collider.go, "OnMouseOver", null, true);
				}
				StartPass();
				Broadcast("Update");
				Resume(false);
				GUI.BeginFrame();
				Broadcast("OnGUI");
				GUI.EndFrame();
				Resume(true);
				KillQueued();
				if (quitRequested)
				{
					foreach (MonoBehaviour mb in Scripts()) Call(mb, "OnApplicationQuit", null);
					quit = true;
				}
				if (pendingLoad != null) LoadScene(pendingLoad);
				Input.EndFrame();
			}
			finally { frame++; running = false; }
		}

		public static List<string> Objects()
		{
			List<string> lines = new List<string>();
			Camera cam = Camera.main;
			foreach (GameObject g in Live())
			{
				if (g.transform.parent != null) continue;
				string line = g.name + " [" + g.tag + "] at " + g.transform.position;
				if (cam != null)
				{
					Vector3 s = cam.WorldToScreenPoint(g.transform.position);
					line += string.Format(CultureInfo.InvariantCulture, " screen ({0:F0}, {1:F0})", s.x, s.y);
				}
				lines.Add(line);
			}
			return lines;
		}

		public static void Clear()
		{
			all.Clear(); destroyQueue.Clear(); routines.Clear(); scenes.Clear();
			Physics.ignored.Clear(); Physics.touching.Clear();
			pendingLoad = null; running = building = quitRequested = quit = false;
			time = fixedTime = 0; deltaTime = Physics.step; timeScale = 1; frame = 0;
			UnityEngine.Screen.showCursor = true; Application.runInBackground = false;
			Random.Reset(); Input.Reset(); GUI.Reset(); PlayerPrefs.Reset();
		}

		// scene objects that are active, in creation order
		internal static List<GameObject> Live()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in all) if (g.inScene && g.activeInHierarchy) list.Add(g);
			return list;
		}
		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				foreach (Component c in g.comps) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.go.inScene && mb.go.activeInHierarchy; }

		static void StartPass()
		{
			foreach (MonoBehaviour mb in Scripts()) if (!mb.awoken && Alive(mb)) Awake(mb);
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.started && Alive(mb))
				{
					mb.started = true;
					IEnumerator co = Call(mb, "Start", null) as IEnumerator;
					if (co != null) StartRoutine(mb, co);
				}
		}
		internal static void Awake(MonoBehaviour mb) { mb.awoken = true; Call(mb, "Awake", null); }
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Scripts()) if (mb.started && Alive(mb)) Call(mb, message, null);
		}
		internal static void Send(GameObject g, string message, object arg, bool startedOnly = false)
		{
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Alive(mb) && (mb.started || !startedOnly)) Call(mb, message, arg);
			}
		}
		// calls a message by name, public or not; passes arg when the method takes one
		static object Call(MonoBehaviour mb, string message, object arg)
		{
			Type type = mb.GetType();
			string key = type.FullName + ":" + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == message && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 1)) m = mi;
				methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return null; }
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = owner;
			routines.Add(c);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			c.frame = frame;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(e); more = false; }
			if (!more)
			{
				c.done = true;
				routines.Remove(c);
				foreach (Coroutine w in routines.ToArray()) if (w.wait == c && routines.Contains(w) && OwnerAlive(w)) Step(w);
				return;
			}
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds) c.until = time + ((WaitForSeconds)c.wait).seconds;
		}
		static bool OwnerAlive(Coroutine c) { return c.owner != null && c.owner.go.inScene && c.owner.go.activeInHierarchy; }
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (!routines.Contains(c)) continue;
				if (!OwnerAlive(c)) { routines.Remove(c); continue; }
				if ((c.wait is WaitForEndOfFrame) != endOfFrame || (c.frame == frame && !endOfFrame)) continue;
				if (c.wait is WaitForSeconds && time < c.until - 1e-6) continue;
				if (c.wait is Coroutine && !((Coroutine)c.wait).done) continue;
				Step(c);
			}
		}

		// what was destroyed in a fixed step takes no further step
		static void KillQueued()
		{
			foreach (Object o in destroyQueue.ToArray()) Kill(o);
			destroyQueue.Clear();
		}
		static void Kill(Object o)
		{
			// A Transform passed in is left alone without a message, whereas Unity logs an error
			// for an attempt to destroy one.
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
				g.transform._parent = null;
				KillTree(g);
			}
			else if (o is Transform) return;
			else if (o is Component)
			{
				o.destroyed = true;
				((Component)o).go.comps.Remove((Component)o);
			}
			else o.destroyed = true;
		}
		static void KillTree(GameObject g)
		{
			g.destroyed = true;
			all.Remove(g);
			foreach (Component c in g.comps) c.destroyed = true;
			foreach (Transform t in g.transform.children) KillTree(t.go);
		}

		// Instantiate: copies the whole hierarchy, fields that point inside the original point at the copies
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is MonoBehaviour) CopyFields(p.Key, p.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Unity runs Awake inside Instantiate; here a clone made while a scene is being built
			// waits for the Awake pass at the end of LoadScene.
			if (!building)
				foreach (MonoBehaviour mb in Scripts()) if (!mb.awoken && map.ContainsValue(mb)) Awake(mb);
			return map[original];
		}
		static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name);
			c.activeSelf = g.activeSelf; c.tag = g.tag; c.layer = g.layer;
			map[g] = c;
			map[g.transform] = c.transform;
			c.transform.lp = g.transform.lp; c.transform.lr = g.transform.lr; c.transform.ls = g.transform.ls;
			foreach (Component k in g.comps)
			{
				if (k is Transform || k.destroyed) continue;
				Component n = k is MonoBehaviour ? (Component)Activator.CreateInstance(k.GetType(), true) : (Component)k.ShallowCopy();
				n.go = c;
				c.comps.Add(n);
				map[k] = n;
			}
			foreach (Transform t in g.transform.children)
			{
				GameObject child = CopyTree(t.go, map);
				child.transform._parent = c.transform;
				c.transform.children.Add(child.transform);
			}
			return c;
		}
		// public fields as Unity serializes them; arrays and lists are copied, other collections keep the new script's own
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			// Private fields marked SerializeField are not copied here, though Unity copies them;
			// instances of serializable classes end up shared by reference, where Unity gives the
			// copy its own.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					object v = f.GetValue(from);
					if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
						v = a;
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(Remap(e, map));
						v = l;
					}
					else if (v is ICollection) continue;
					f.SetValue(to, Remap(v, map));
				}
		}
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object, n;
			return (object)o != null && map.TryGetValue(o, out n) ? n : v;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = value; } }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, LinuxPlayer }

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			if (Host.HasScene(name)) Host.pendingLoad = name;
			else Console.WriteLine("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}
		/// <summary>
		/// Only prints the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		/// <summary>
		/// Quits on the next frame end on every platform, even when platform reports a web player,
		/// where Unity ignores Application.Quit.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }
		public static bool isEditor { get { return false; } }
		// the machine's desktop player, or the platform that PLAYER_PLATFORM names (WindowsWebPlayer for the web player)
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform named;
				if (Enum.TryParse(Environment.GetEnvironmentVariable("PLAYER_PLATFORM"), out named)) return named;
				return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}
		public static bool runInBackground { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768, unlike Unity, where these follow the actual window or screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool showCursor { get; set; } = true;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
	}
}
