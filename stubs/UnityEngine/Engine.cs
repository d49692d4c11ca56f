// Stand-in for the Unity engine's player loop, scenes, messages, cloning and physics step; the host (example/, tests/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: scenes, prefab assets, frames and the count of logged errors.</summary>
	public static class Engine
	{
		internal class Pending { public MonoBehaviour owner; public string method; public float at; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		static List<Action> later = new List<Action>();
		static List<Object> doomed = new List<Object>();
		static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static int nextScene = -1, frame;
		static float fixedTime;
		static bool building;

		/// <summary>Errors and exceptions logged since the last Reset.</summary>
		public static int errors;

		/// <summary>A fresh engine: every object, scene and static state of the stand-ins is dropped.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			foreach (Type type in typeof(Engine).Assembly.GetTypes())
				if (!type.ContainsGenericParameters && type != typeof(Engine) && !type.Name.StartsWith("<"))
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsLiteral)
							f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); later.Clear(); doomed.Clear(); scenes.Clear(); touching.Clear();
			nextScene = -1; frame = 0; fixedTime = 0; errors = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Application.persistentDataPath = Directory.GetCurrentDirectory();
		}

		/// <summary>Registers a scene: Application.LoadLevel(index or name) runs build, then wakes what it made.</summary>
		public static void AddScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		/// <summary>Runs build with no messages sent, then wakes the active objects it made that are not assets.</summary>
		public static void Build(Action build)
		{
			int first = objects.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToArray())
				if (go.transform.parent == null && Live(go) && go.active)
					Activate(go);
		}

		/// <summary>Marks a prefab template: it and its children get no messages; only clones live.</summary>
		public static void MarkAsset(GameObject go) { go.asset = true; }

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 0.02f)
				Frame();
		}

		/// <summary>
		/// Every frame lasts exactly 0.02 seconds of unscaled time, and Time.deltaTime is 0.02
		/// times timeScale. Unity measures real elapsed time instead, so its frame lengths and its
		/// FixedUpdate count per frame vary. Here, with timeScale 1 and fixedDeltaTime 0.02, each
		/// frame runs exactly one FixedUpdate.
		/// </summary>
		public static void Frame()
		{
			frame++;
			foreach (Action action in later.ToArray())
			{
				later.Remove(action);
				Guard(action);
			}
			Time.unscaledDeltaTime = 0.02f;
			Time.unscaledTime += 0.02f;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			Starts();
			fixedTime += Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime * 0.999f)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				PhysicsStep();
			}
			Time.deltaTime = 0.02f * Time.timeScale;
			Broadcast("Update");
			foreach (Pending p in invokes.ToArray())
				if (Time.time >= p.at || !Object.Alive(p.owner))
				{
					invokes.Remove(p);
					if (Object.Alive(p.owner) && !p.owner.dying)
						Call(p.owner, p.method, null, false);
				}
			Coroutines(false);
			Broadcast("LateUpdate");
			Coroutines(true);
			foreach (Object o in doomed.ToArray())
				DestroyNow(o);
			doomed.Clear();
			if (nextScene >= 0)
				LoadNow();
		}

		/// <summary>The app quits: OnApplicationQuit to every active behaviour.</summary>
		public static void Quit() { BroadcastAll("OnApplicationQuit", null, false); }

		internal static void Later(Action action) { later.Add(action); }

		internal static void Print(object message, int level)
		{
			if (level > 1)
				errors++;
			if (level > 0)
				Console.Error.WriteLine((level > 1 ? "error: " : "warning: ") + message);
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
		}

		// --- scenes ---

		internal static void LoadScene(int index) { nextScene = index; }
		/// <summary>
		/// In this stub, a name that was never registered throws InvalidOperationException from
		/// First. An unregistered index fails later, in LoadNow at the end of the frame. Unity
		/// instead logs an error that the scene is not in the build.
		/// </summary>
		internal static void LoadScene(string name) { nextScene = scenes.First(s => s.Value.Key == name).Key; }

		static void LoadNow()
		{
			int index = nextScene;
			nextScene = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep && !go.asset)
					DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Build(scenes[index].Value);
			foreach (GameObject go in objects.ToArray())
				if (Live(go) && go.activeInHierarchy)
					Send(go, "OnLevelWasLoaded", index, true, true);
		}

		// --- messages ---

		internal static bool Live(GameObject go) { return !building && !go.destroyed && !go.dying && !go.isAsset; }

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
			return methods[(type, name)] = found;
		}

		internal static void Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null)
				return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new[] { hasArg || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) };
			object result = null;
			Guard(() => result = m.Invoke(c, args));
			if (result is IEnumerator routine && c is MonoBehaviour mb)
				mb.StartCoroutine(routine);
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, bool disabledToo)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && !b.destroyed && (disabledToo || b.enabled))
					Call(c, name, arg, hasArg);
		}

		internal static void BroadcastAll(string name, object arg, bool hasArg)
		{
			foreach (GameObject go in objects.ToArray())
				if (Live(go) && go.activeInHierarchy)
					Send(go, name, arg, hasArg, false);
		}

		static void Broadcast(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (Live(go) && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour b && b.started && b.enabled && !b.destroyed && Live(go) && go.activeInHierarchy)
							Call(c, name, null, false);
		}

		static void Starts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (GameObject go in objects.ToArray())
					if (Live(go) && go.activeInHierarchy)
						foreach (Component c in go.components.ToArray())
							if (c is Behaviour b && b.awoken && !b.started && b.enabled && !b.destroyed)
							{
								b.started = again = true;
								Call(b, "Start", null, false);
							}
			}
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || b.destroyed || b.gameObject.dying)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null, false);
			}
			if (b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.dying)
				Call(b, "OnEnable", null, false);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (go.activeInHierarchy && Live(go))
					Wake(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active && go.activeInHierarchy && Live(go))
					Activate(child.gameObject);
		}

		static void Deactivate(GameObject go, bool destroying)
		{
			bool wasActive = !destroying || go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.awoken)
				{
					if (b.enabled && wasActive)
						Call(b, "OnDisable", null, false);
					if (destroying)
						Call(b, "OnDestroy", null, false);
					if (b is MonoBehaviour mb)
						StopCoroutines(mb);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.active || destroying)
					Deactivate(child.gameObject, destroying);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!Live(go))
				return;
			if (nowActive)
				Activate(go);
			else
				Deactivate(go, false);
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner)
					co.stopped = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.stopped && co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more = false;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0)
						co.stack.Pop();
					continue;
				}
				co.wait = top.Current;
				if (co.wait is IEnumerator inner)
				{
					co.stack.Push(inner);
					continue;
				}
				co.frame = frame;
				if (co.wait is WaitForSeconds w)
					co.until = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		static void Coroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.stopped)
					continue;
				if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy)
				{
					co.stopped = true;
					continue;
				}
				bool ready;
				if (co.wait is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (co.wait is WaitForSeconds)
					ready = Time.time >= co.until;
				else if (co.wait is Coroutine other)
					ready = other.done || other.stopped;
				else
					ready = co.frame < frame;
				if (ready)
					Step(co);
			}
			coroutines.RemoveAll(co => co.done || co.stopped);
		}

		// --- objects ---

		internal static IEnumerable<Object> Find(Type type)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && !go.dying && !go.isAsset && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed)
							yield return c;
		}

		internal static void Destroy(Object o)
		{
			if (!Object.Alive(o) || o.dying)
				return;
			MarkDying(o);
			doomed.Add(o);
		}

		static void MarkDying(Object o)
		{
			o.dying = true;
			if (o is GameObject go)
			{
				foreach (Component c in go.components)
					c.dying = true;
				foreach (Transform child in go.transform.children)
					MarkDying(child.gameObject);
			}
		}

		static void DestroyNow(Object o)
		{
			if (!Object.Alive(o))
				return;
			if (o is GameObject go)
			{
				if (!go.isAsset)
					Deactivate(go, true);
				go.transform.parent?.children.Remove(go.transform);
				Bury(go);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.awoken && Live(c.gameObject))
				{
					if (b.enabled && c.gameObject.activeInHierarchy)
						Call(b, "OnDisable", null, false);
					Call(b, "OnDestroy", null, false);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
				o.destroyed = true;
		}

		static void Bury(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				Bury(child.gameObject);
		}

		// --- cloning, and the serializer's defaults ---

		static FieldInfo[] Serialized(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found))
				return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false)))
						list.Add(f);
			return fields[type] = list.ToArray();
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray;
		}

		static object Create(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void Defaults(object o, int depth)
		{
			foreach (FieldInfo f in Serialized(o.GetType()))
			{
				if (f.GetValue(o) != null)
					continue;
				Type t = f.FieldType;
				if (t == typeof(string))
					f.SetValue(o, "");
				else if (t.IsArray)
					f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(o, Activator.CreateInstance(t));
				else if (depth < 5 && IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object value = Activator.CreateInstance(t);
					Defaults(value, depth + 1);
					f.SetValue(o, value);
				}
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localEulerAngles = rotation?.eulerAngles ?? source.transform.eulerAngles;
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (Live(copy) && copy.active)
				Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { active = source.active, layer = source.layer, tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component added = copy.Attach(c.GetType());
					if (c is Behaviour b)
						((Behaviour)added).enabled = b.enabled;
					map[c] = added;
				}
			foreach (Transform child in source.transform.children)
			{
				Transform copied = CopyTree(child.gameObject, map).transform;
				copied.parentTransform = copy.transform;
				copy.transform.children.Add(copied);
			}
			return copy;
		}

		static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized(source.GetType()))
				f.SetValue(copy, CopyValue(f.GetValue(source), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				object copy = Create(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// --- physics ---

		static void PhysicsStep()
		{
			// Only BoxColliders take part, and a body moves only by its velocity. No gravity, drag
			// or rotation is applied here, though Unity's Rigidbody falls under gravity by
			// default.
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in objects.ToArray())
				if (Live(go) && go.activeInHierarchy)
					foreach (Component c in go.components)
					{
						if (c is Rigidbody rb && !rb.isKinematic)
							go.transform.position += rb.velocity * Time.fixedDeltaTime;
						if (c is BoxCollider box)
							boxes.Add(box);
					}
			int n = boxes.Count;
			Rigidbody[] bodies = new Rigidbody[n];
			foreach (BoxCollider box in boxes)
				box.bounds(out box.min, out box.max);
			boxes.Sort((a, b) => a.min.z.CompareTo(b.min.z));
			for (int i = 0; i < n; i++)
				bodies[i] = boxes[i].attachedRigidbody;
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n && boxes[j].min.z <= boxes[i].max.z; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j])
						continue;
					if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y)
						continue;
					(Collider, Collider) key = a.id < b.id ? (a, b) : (b, a);
					now.Add(key);
					// Only a solid box with a body is pushed out of a solid box without one. Two
					// overlapping bodies get OnCollisionEnter but are not separated, unlike in
					// Unity, which resolves contacts between bodies as well.
					if (!a.isTrigger && !b.isTrigger && (bodies[i] == null) != (bodies[j] == null))
						KeepOut(bodies[i] == null ? a : b, bodies[i] == null ? b : a, bodies[i] ?? bodies[j]);
					if (!touching.Contains(key))
						Contact(key.Item1, key.Item2, true);
				}
			foreach ((Collider, Collider) key in touching)
				if (!now.Contains(key) && key.Item1 && key.Item2)
					Contact(key.Item1, key.Item2, false);
			touching = now;
		}

		/// <summary>A moving body stops at a solid box that has no body of its own: it is pushed back out along the shallowest side.</summary>
		static void KeepOut(BoxCollider wall, BoxCollider box, Rigidbody body)
		{
			if (body.isKinematic)
				return;
			int axis = 0;
			float depth = float.MaxValue, sign = 0;
			for (int k = 0; k < 3; k++)
			{
				float up = wall.max[k] - box.min[k], down = box.max[k] - wall.min[k], overlap = Mathf.Min(up, down);
				if (overlap < depth)
				{
					depth = overlap;
					axis = k;
					sign = up < down ? 1 : -1;
				}
			}
			Vector3 shift = Vector3.zero, velocity = body.velocity;
			shift[axis] = sign * depth;
			body.transform.position += shift;
			box.min += shift;
			box.max += shift;
			if (velocity[axis] * sign < 0)
				velocity[axis] = 0;
			body.velocity = velocity;
		}

		/// <summary>
		/// Apart from OnTriggerExit, only enter messages are sent. No OnCollisionExit,
		/// OnCollisionStay or OnTriggerStay reaches any behaviour, whereas Unity sends all of them.
		/// </summary>
		static void Contact(Collider a, Collider b, bool enter)
		{
			if (a.isTrigger || b.isTrigger)
			{
				string name = enter ? "OnTriggerEnter" : "OnTriggerExit";
				Send(a.gameObject, name, b, true, true);
				Send(b.gameObject, name, a, true, true);
			}
			else if (enter)
			{
				Send(a.gameObject, "OnCollisionEnter", new Collision(a, b), true, true);
				Send(b.gameObject, "OnCollisionEnter", new Collision(b, a), true, true);
			}
		}

		/// <summary>
		/// Triggers are never hit here, whereas Unity's Physics.Raycast hits triggers by default. A
		/// ray that starts inside a box hits it at distance 0 in this stub, but Unity reports no
		/// hit for that collider.
		/// </summary>
		internal static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask)
		{
			hit = default(RaycastHit);
			float best = maxDistance;
			foreach (GameObject go in objects)
				if (Live(go) && go.activeInHierarchy && (mask & (1 << go.layer)) != 0)
					foreach (Component c in go.components)
						if (c is BoxCollider box && !box.isTrigger)
						{
							box.bounds(out Vector3 lo, out Vector3 hi);
							float near = 0, far = best;
							for (int axis = 0; axis < 3 && near <= far; axis++)
							{
								float o = ray.origin[axis], d = ray.direction[axis];
								if (Mathf.Abs(d) < 1e-6f)
								{
									if (o < lo[axis] || o > hi[axis])
										far = -1;
									continue;
								}
								float t1 = (lo[axis] - o) / d, t2 = (hi[axis] - o) / d;
								near = Mathf.Max(near, Mathf.Min(t1, t2));
								far = Mathf.Min(far, Mathf.Max(t1, t2));
							}
							if (near <= far && near < best)
							{
								best = near;
								hit = new RaycastHit { distance = near, collider = box, point = ray.origin + ray.direction * near };
							}
						}
			return hit.collider != null;
		}
	}
}
