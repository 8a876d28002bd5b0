// Stand-in for Unity's scene graph: Object, Component, MonoBehaviour, GameObject and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : _name; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else _name = value; }
		}
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original is GameObject || original is Component) return Host.Clone(original, position, rotation);
			return (Object)original.MemberwiseClone();
		}
		public static void Destroy(Object obj) { if (obj != null && !Host.destroyQueue.Contains(obj)) Host.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
			if (g != null) g.transform.root.go.keep = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public AudioSource audio { get { return go.audio; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return Search(go, type); }
		internal Component ShallowCopy() { return (Component)MemberwiseClone(); }
		static Component Search(GameObject g, Type type)
		{
			if (!g.activeInHierarchy) return null;
			Component c = g.GetComponent(type);
			if (c != null) return c;
			foreach (Transform t in g.transform.children.ToArray())
				if ((c = Search(t.go, type)) != null) return c;
			return null;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartRoutine(this, routine); }
		/// <summary>
		/// This writes to standard output through Console; Unity's print sends the message to the
		/// log as Debug.Log does.
		/// </summary>
		public static void print(object message) { Console.WriteLine(message); }
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal object wait;
		internal double until;
		internal int frame;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf = true, prefab, keep;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			comps.Add(_transform);
			Host.all.Add(this);
		}
		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool active { get { return activeSelf; } set { activeSelf = value; } }
		/// <summary>
		/// This only sets the flag; Unity's SetActive also sends OnEnable or OnDisable to the
		/// object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		internal bool inScene { get { return !destroyed && !transform.root.go.prefab; } }
		internal bool activeInHierarchy
		{
			get { for (Transform t = transform; t != null; t = t.parent) if (!t.go.activeSelf) return false; return true; }
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				for (Type t = c.GetType(); t != null && !c.destroyed; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && Host.running && !Host.building && inScene && activeInHierarchy) Host.Awake(mb);
			return c;
		}

		/// <summary>
		/// This compares the whole name, so a name containing '/' is not read as a path, unlike
		/// Unity's GameObject.Find.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.Live()) if (g.name == name) return g;
			return null;
		}
		/// <summary>
		/// A tag that matches nothing gives null, with no check that the tag is defined; Unity
		/// throws for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Host.Live()) if (g.tag == tag) return g;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in Host.Live()) if (g.tag == tag) found.Add(g);
			return found.ToArray();
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = new Vector3(1, 1, 1);
		internal Quaternion lr = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Quaternion.Norm(value); } }
		public Vector3 localEulerAngles { get { return lr.euler; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return _parent == null ? lp : _parent.Point(lp); }
			set { lp = _parent == null ? value : _parent.InversePoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? lr : Quaternion.Mul(_parent.rotation, lr); }
			set { lr = Quaternion.Norm(_parent == null ? value : Quaternion.Mul(Quaternion.Inverse(_parent.rotation), Quaternion.Norm(value))); }
		}
		internal Vector3 lossyScale { get { return _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls); } }
		public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.forward); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }

		// local point of this transform -> world
		internal Vector3 Point(Vector3 p)
		{
			Vector3 q = lp + Quaternion.Rotate(lr, Vector3.Scale(ls, p));
			return _parent == null ? q : _parent.Point(q);
		}
		internal Vector3 InversePoint(Vector3 w)
		{
			Vector3 q = Quaternion.Rotate(Quaternion.Inverse(lr), (_parent == null ? w : _parent.InversePoint(w)) - lp);
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}
		// world axis-aligned box around a box of this size in local space
		internal Bounds WorldBox(Vector3 size)
		{
			Vector3 s = Vector3.Scale(size, lossyScale), e = Vector3.zero;
			Quaternion r = rotation;
			Vector3[] axes = { Quaternion.Rotate(r, new Vector3(s.x, 0, 0)), Quaternion.Rotate(r, new Vector3(0, s.y, 0)), Quaternion.Rotate(r, new Vector3(0, 0, s.z)) };
			foreach (Vector3 a in axes) e = e + new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
			return new Bounds(position, e);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				ls = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
			}
		}
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
				if ((t = next) == null) return null;
			}
			return t;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		void LookAt(Vector3 p, Vector3 up)
		{
			Vector3 d = p - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, up);
		}
		public void Translate(Vector3 translation) { position = position + Quaternion.Rotate(rotation, translation); }
		public void Rotate(Vector3 eulerAngles) { lr = Quaternion.Norm(Quaternion.Mul(lr, Quaternion.Euler(eulerAngles))); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
