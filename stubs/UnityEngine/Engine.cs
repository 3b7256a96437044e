// Stand-in for the engine's player loop: scenes built by registered builders, the life-cycle
// messages, frames, SendMessage, coroutines, Instantiate and delayed Destroy. Engine is the hook the
// example and the tests drive; Time and Application are what the scripts read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Application
	{
		/// <summary>False runs frames as in the editor: only Update of [ExecuteInEditMode] scripts.</summary>
		public static bool isPlaying { get; set; } = true;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public static class Engine
	{
		const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;

		/// <summary>Registers the builder that Application.LoadLevel(name) runs.</summary>
		public static void Register(string name, Action build) => levels[name] = build;

		/// <summary>Clears the scene and the clock, seeds Random again and goes back to play mode.</summary>
		public static void Reset()
		{
			Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Random.rng = new System.Random(1);
			RenderSettings.fog = false;
			Application.isPlaying = true;
		}

		/// <summary>
		/// Destroys every object, then runs the builder. Its objects wake after it returns, in
		/// creation order, as a loaded scene does.
		/// </summary>
		public static void Load(string name)
		{
			Clear();
			building = true;
			try { levels[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.ToArray()) Refresh(go);
		}

		static void Clear()
		{
			foreach (GameObject go in objects.ToArray()) Remove(go);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			pendingLevel = null;
			Physics.contacts.Clear();
		}

		/// <summary>
		/// One frame: Start where due, FixedUpdate, physics, Update, coroutines, LateUpdate, then
		/// pending Destroy and LoadLevel.
		/// </summary>
		public static void Step()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			if (!Application.isPlaying)
			{
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.onEnabled && mb.GetType().IsDefined(typeof(ExecuteInEditMode), true)) Call(mb, "Update");
				}
				return;
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.onEnabled && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			Phase("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Phase("Update");
			foreach (var co in coroutines.ToArray())
			{
				if (!co.Key.gameObject.activeInHierarchy || !co.Value.MoveNext()) coroutines.Remove(co);
			}
			Phase("LateUpdate");
			EndOfFrame();
		}

		static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray()).ToArray();

		static void Phase(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.onEnabled && mb.started) Call(mb, message);
			}
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (obj.destroyed) continue;
				if (obj is GameObject go) Remove(go);
				else if (obj is Component c)
				{
					c.gameObject.components.Remove(c);
					Finish(c);
				}
				else obj.destroyed = true;
			}
			if (pendingLevel != null) Load(pendingLevel);
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null) pendingDestroy.Add(obj);
		}

		/// <summary>Destroys an object and its children now: OnDisable and OnDestroy where due.</summary>
		static void Remove(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) Finish(c);
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		static void Finish(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour mb)) return;
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (mb.awoken) Call(mb, "OnDestroy");
		}

		/// <summary>
		/// Brings the scripts of an object and its children up to date with its activation: Awake the
		/// first time it is active, OnEnable when it becomes active and enabled, OnDisable when it
		/// stops being so. Waits while a scene is being built.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			if (building || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (go.activeInHierarchy && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				bool on = go.activeInHierarchy && mb.enabled;
				if (on && !mb.onEnabled)
				{
					mb.onEnabled = true;
					Call(mb, "OnEnable");
				}
				else if (!on && mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		/// <summary>Finds a message by name on the class or any base class, private ones included.</summary>
		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			return methods[(type, name)] = found;
		}

		static object Call(MonoBehaviour mb, string name, object value = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				// As the engine does, a script's exception is logged and the frame goes on.
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static void Send(GameObject go, string name, object value)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Call(mb, name, value);
		}

		internal static void StartCoroutine(MonoBehaviour mb, string name)
		{
			var routine = (IEnumerator)Call(mb, name);
			if (routine != null && routine.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(mb, routine));
		}

		/// <summary>
		/// Copies the whole hierarchy with the components' fields (a script's public ones); references
		/// into the copied hierarchy point at the copies. The copy wakes now if it is active.
		/// </summary>
		internal static Object Copy(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			foreach (var pair in map.ToArray())
			{
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Refresh(copy);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer, active = source.active };
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || !(from is MonoBehaviour)) && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object copy) ? copy : o;
				case Array a:
					Array array = (Array)a.Clone();
					for (int i = 0; i < array.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) newList.Add(Remap(item, map));
					return newList;
				default:
					return value;
			}
		}
	}
}
