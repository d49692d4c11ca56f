// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour): plain and headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed, dying;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.Find(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;
		public Transform transform;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool isAsset { get { return asset || (transform.parent != null && transform.parent.gameObject.isAsset); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Defaults(c, 0);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Attach(type);
			if (Engine.Live(this) && activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent(typeof(T)) is Component c)
					return (T)(object)c;
			return default(T);
		}
		/// <summary>
		/// Inactive children are searched too. Unity's default returns a component only from a
		/// GameObject that is active in the hierarchy.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			if (GetComponent(typeof(T)) is Component c)
				return (T)(object)c;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		/// <summary>
		/// Components on inactive children are gathered as well, unlike Unity's default, which
		/// leaves out inactive GameObjects.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					found.Add(t);
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		/// <summary>
		/// A method name that no behaviour defines is silently ignored here. Unity's default
		/// options log an error when a message finds no receiver.
		/// </summary>
		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, true); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && Engine.Live(gameObject) && gameObject.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time }); }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 euler;

		public Vector3 localEulerAngles { get { return Quaternion.Normalize(euler); } set { euler = value; } }
		public Quaternion localRotation { get { return Quaternion.Euler(euler); } set { euler = value.eulerAngles; } }
		/// <summary>
		/// The parent's angles are added axis by axis. Unity composes the parent and local
		/// rotations, so the two agree only in simple cases such as turns about a single axis.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return Quaternion.Normalize(parent == null ? euler : parent.eulerAngles + euler); }
			set { euler = parent == null ? value : value - parent.eulerAngles; }
		}
		public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
		/// <summary>
		/// The parent's rotation and scale are ignored: world position is just the parent's
		/// position plus localPosition. Unity also rotates and scales the local offset by the
		/// parent.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Vector3 forward { get { return Quaternion.Euler(eulerAngles) * Vector3.forward; } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position, rot = eulerAngles;
			bool was = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				eulerAngles = rot;
			}
			if (was != gameObject.activeInHierarchy)
				Engine.ActiveChanged(gameObject, !was);
		}

		/// <summary>
		/// The angles are added to the stored local angles. Unity's Rotate composes a rotation
		/// about the object's own axes, which gives a different result once more than one axis is
		/// turned.
		/// </summary>
		public void Rotate(Vector3 eulers) { euler += eulers; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool stopped, done;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
