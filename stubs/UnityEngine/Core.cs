// Stand-in for Unity: object model, GameObject/Component/Transform, Time and a frame loop (Player). Not the real host.
// It lets the code run; it does not render.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object o) { if (!ReferenceEquals(o, null)) Player.pending.Add(o); }

		/// <summary>
		/// Only live components are searched, so asking for GameObject gives an empty array in this
		/// stub, while Unity's FindObjectsOfType also finds active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object { return Player.live.OfType<T>().Where(o => !o.destroyed).ToArray(); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			Player.live.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		static Dictionary<string, Type> byName = new Dictionary<string, Type>();
		public Component AddComponent(string typeName)
		{
			Type found;
			if (!byName.TryGetValue(typeName, out found))
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
					found = found ?? types.FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
				}
			if (found == null) { MonoBehaviour.print("AddComponent: no component type named " + typeName); return null; }
			byName[typeName] = found;
			return AddComponent(found);
		}
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			// Only Awake is called on attach in this stub; Unity also calls OnEnable right after
			// Awake on an active, enabled behaviour.
			Player.Call(c, "Awake");
			return c;
		}

		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
		public override string name
		{
			get { return gameObject == null ? base.name : gameObject.name; }
			set { if (gameObject == null) base.name = value; else gameObject.name = value; }
		}

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain flag in this stub: turning it off or on only makes Player skip or resume the
		/// behaviour's calls, and no OnEnable or OnDisable is fired, unlike Unity, which fires
		/// them.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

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
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var n in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == n);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? q : _parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s and never changed, so each Frame is exactly one fixed step and time and
		/// fixedTime both equal frameCount × 0.02, e.g. 0.5 after 25 frames; Unity's deltaTime
		/// varies from frame to frame and it may run several or no FixedUpdates in one frame.
		/// </summary>
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Player
	{
		internal static List<Component> live = new List<Component>();
		internal static List<Object> pending = new List<Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<MonoBehaviour> Objects { get { return live.OfType<MonoBehaviour>().Where(b => !b.destroyed); } }

		internal static void Call(Component c, string name)
		{
			var t = c.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((t, name), out m))
			{
				for (var k = t; k != null && m == null; k = k.BaseType)
					m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(t, name)] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { MonoBehaviour.print("Exception in " + t.Name + "." + name + ": " + e.InnerException); }
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled; }

		static void Each(MonoBehaviour[] all, string name)
		{
			foreach (var b in all) if (Runs(b)) Call(b, name);
		}

		public static void Frame()
		{
			var all = Objects.ToArray();
			foreach (var b in all)
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			Each(all, "FixedUpdate");
			Each(all, "Update");
			Each(all, "LateUpdate");
			UserInput.BeginPass(EventType.Layout);
			Each(all, "OnGUI");
			UserInput.BeginPass(EventType.Repaint);
			Each(all, "OnGUI");
			UserInput.EndFrame();
			while (pending.Count > 0)
			{
				var p = pending.ToArray();
				pending.Clear();
				foreach (var o in p) DestroyNow(o);
			}
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			Time.fixedTime = Time.time;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var g = o as GameObject;
			if (g != null)
			{
				foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (var c in g.components.ToArray()) DestroyNow(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			var comp = o as Component;
			if (comp is MonoBehaviour) Call(comp, "OnDestroy");
			o.destroyed = true;
			if (comp != null)
			{
				live.Remove(comp);
				if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
			}
		}

		public static void Reset()
		{
			foreach (var o in live.Select(c => c.gameObject).Where(g => g != null).Distinct().ToArray()) DestroyNow(o);
			live.Clear();
			pending.Clear();
			RenderTexture.active = null;
			Time.frameCount = 0;
			Time.time = Time.fixedTime = 0;
		}
	}
}
