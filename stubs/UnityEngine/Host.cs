// Stand-in for the Unity engine (not Unity itself): the player loop that Unity runs around the
// scripts. The public members here are host-only: the start and the tests use them to build
// scenes, run frames and deliver input and mouse messages, as Unity's player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		// Host-only: where Debug.Log and the reports of failing scripts go.
		public static TextWriter log = Console.Out;
		// Host-only: exceptions thrown by scripts; Unity logs them and carries on, and so does this.
		public static readonly List<Exception> exceptions = new List<Exception>();
		static int frameCount;

		/// <summary>
		/// Host-only: removes every object, coroutine and pending input, as loading a scene does.
		/// Script statics, PlayerPrefs, time and the time scale carry over, as in Unity.
		/// </summary>
		public static void NewScene()
		{
			foreach (GameObject go in objects)
				Forget(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			exceptions.Clear();
			ClearInput();
			Input.mousePosition = Vector3.zero;
			Array.Clear(Input.buttonsHeld, 0, 3);
			Application.quitRequested = false;
			Application.openedURL = null;
			SceneManager.requestedScene = null;
		}

		/// <summary>
		/// Host-only: a prefab asset. It and everything built under it stay outside the scene (no
		/// Awake, no Update, not found) until Instantiate makes a live copy.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		/// <summary>
		/// Host-only: one frame. Bodies move, Start runs for new scripts, then every Update, then
		/// due coroutines and Invoke calls, then animations advance, then destroyed objects go.
		/// </summary>
		public static void Step(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.smoothDeltaTime = Time.deltaTime;
			Time.now += Time.deltaTime;

			foreach (GameObject go in SceneObjects())
			{
				foreach (Rigidbody body in go.GetComponents<Rigidbody>())
					body.Tick(Time.deltaTime);
			}

			MonoBehaviour[] current = behaviours.ToArray();
			foreach (MonoBehaviour script in current)
			{
				if (Runs(script) && !script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
			}
			foreach (MonoBehaviour script in current)
			{
				if (Runs(script) && script.started)
					Call(script, "Update");
			}

			RunCoroutines();
			RunInvokes();

			foreach (GameObject go in SceneObjects())
			{
				foreach (Component component in go.components.ToArray())
				{
					if (component is Animation animation && animation.enabled)
						animation.Tick(Time.deltaTime);
					if (component is ParticleSystem particles)
						particles.Tick(Time.deltaTime);
				}
			}

			RemoveDestroyed();
			ClearInput();
		}

		// Host-only: input for the next frame.
		public static void PressKey(string name)
		{
			Input.keysDown.Add(name);
		}

		public static void SetMouse(Vector3 position)
		{
			Input.mousePosition = position;
		}

		public static void MouseButton(int button, bool held)
		{
			Input.buttonsDown[button] = held && !Input.buttonsHeld[button];
			Input.buttonsUp[button] = !held && Input.buttonsHeld[button];
			Input.buttonsHeld[button] = held;
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.currentTouches = touches;
		}

		/// <summary>
		/// Host-only: a mouse message (OnMouseDown, OnMouseEnter, OnMouseExit) for the object under
		/// the pointer. Like the engine's, it reaches only objects off layer 2 (Ignore Raycast)
		/// that have an enabled collider; the result says whether it was delivered.
		/// </summary>
		public static bool Mouse(GameObject go, string message)
		{
			if (go == null || go.layer == 2)
				return false;
			Collider collider = go.GetComponent<Collider>();
			if (collider == null || !collider.enabled)
				return false;
			SendMessage(go, message, null, false);
			return true;
		}

		/// <summary>
		/// Host-only: a physics message (OnTriggerEnter, OnTriggerStay, OnTriggerExit with the other
		/// collider, OnControllerColliderHit with the hit) for the object that touched something.
		/// </summary>
		public static void Touch(GameObject go, string message, object other)
		{
			SendMessage(go, message, other, false);
		}

		static void ClearInput()
		{
			Input.keysDown.Clear();
			Array.Clear(Input.buttonsDown, 0, 3);
			Array.Clear(Input.buttonsUp, 0, 3);
			Input.currentTouches = new Touch[0];
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		static bool InScene(GameObject go)
		{
			return !go.destroyed && !go.transform.root.gameObject.prefab;
		}

		/// <summary>
		/// Host-only: active objects of the running scene, in the order they were made.
		/// </summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (InScene(go) && go.activeInHierarchy)
					yield return go;
			}
		}

		static bool Runs(MonoBehaviour script)
		{
			return !script.destroyed && script.awoken && script.enabled && script.gameObject.activeInHierarchy && InScene(script.gameObject);
		}

		internal static void ComponentAdded(Component component)
		{
			if (component is MonoBehaviour script)
				behaviours.Add(script);
			if (InScene(component.gameObject) && component.gameObject.activeInHierarchy)
				Awaken(component);
		}

		static void Awaken(Component component)
		{
			if (!(component is MonoBehaviour script))
			{
				component.EngineAwake();
				return;
			}
			if (script.awoken)
				return;
			script.awoken = true;
			Call(script, "Awake");
			if (script.enabled)
				Call(script, "OnEnable");
		}

		/// <summary>
		/// Scripts wake the first time their object becomes active; later they get OnEnable and
		/// OnDisable as it turns on and off.
		/// </summary>
		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (wasActive == go.activeInHierarchy || !InScene(go))
				return;
			if (wasActive)
				DisableTree(go);
			else
				AwakenTree(go);
		}

		static void AwakenTree(GameObject go)
		{
			if (!go.activeSelf)
				return;
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour script && script.awoken)
				{
					if (script.enabled)
						Call(script, "OnEnable");
				}
				else
					Awaken(component);
			}
			foreach (Transform child in go.transform.children.ToArray())
				AwakenTree(child.gameObject);
		}

		static void DisableTree(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (component is MonoBehaviour script && script.awoken && script.enabled)
					Call(script, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
					DisableTree(child.gameObject);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int maxParameters)
		{
			Tuple<Type, string, int> key = Tuple.Create(type, name, maxParameters);
			if (methods.TryGetValue(key, out MethodInfo cached))
				return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == name && method.GetParameters().Length <= maxParameters)
					{
						found = method;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		static void Invoke(MonoBehaviour script, MethodInfo method, object value)
		{
			object[] arguments = method.GetParameters().Length == 1 ? new[] { value } : null;
			try
			{
				object result = method.Invoke(script, arguments);
				if (result is IEnumerator routine)
					StartCoroutine(script, routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException, script.GetType().Name + "." + method.Name);
			}
		}

		internal static void Call(MonoBehaviour script, string name)
		{
			MethodInfo method = FindMethod(script.GetType(), name, 0);
			if (method != null)
				Invoke(script, method, null);
		}

		/// <summary>
		/// Calls the method on every script of the object, private ones too; one that returns an
		/// enumerator starts as a coroutine.
		/// </summary>
		internal static void SendMessage(GameObject go, string name, object value, bool requireReceiver)
		{
			bool received = false;
			foreach (Component component in go.components.ToArray())
			{
				if (!(component is MonoBehaviour script))
					continue;
				MethodInfo method = FindMethod(script.GetType(), name, 1);
				if (method == null)
					continue;
				received = true;
				Invoke(script, method, value);
			}
			if (!received && requireReceiver)
				Debug.Log("SendMessage " + name + " has no receiver!");
		}

		static void Report(Exception e, string where)
		{
			exceptions.Add(e);
			log.WriteLine(e.GetType().Name + " in " + where + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		static void Advance(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e, coroutine.owner.GetType().Name + " coroutine");
				more = false;
			}
			if (!more)
			{
				coroutine.done = true;
				return;
			}
			coroutine.resumeFrame = frameCount + 1;
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.resumeTime = wait == null ? 0 : Time.now + wait.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine coroutine in coroutines)
			{
				if (coroutine.owner == owner && (routine == null || coroutine.routine == routine))
					coroutine.done = true;
			}
		}

		/// <summary>
		/// Coroutines of destroyed or inactive objects stop; a wait ends on the first frame at or
		/// past its time, never in the frame it began.
		/// </summary>
		static void RunCoroutines()
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.done)
					continue;
				if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
					coroutine.done = true;
				else if (frameCount >= coroutine.resumeFrame && Time.now + 1E-06 >= coroutine.resumeTime)
					Advance(coroutine);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			invokes.Add(Tuple.Create(owner, name, Time.now + time));
		}

		static void RunInvokes()
		{
			foreach (Tuple<MonoBehaviour, string, double> call in invokes.ToArray())
			{
				if (call.Item1.destroyed)
					invokes.Remove(call);
				else if (Time.now + 1E-06 >= call.Item3)
				{
					invokes.Remove(call);
					Call(call.Item1, call.Item2);
				}
			}
		}

		internal static void MarkDestroyed(Object obj)
		{
			if (obj)
				doomed.Add(obj);
		}

		static void RemoveDestroyed()
		{
			Object[] batch = doomed.ToArray();
			doomed.Clear();
			foreach (Object obj in batch)
			{
				if (obj is GameObject go)
					DestroyTree(go);
				else if (obj is Component component && !component.destroyed && !(component is Transform))
				{
					component.owner.components.Remove(component);
					component.destroyed = true;
				}
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			go.transform.Detach();
			objects.Remove(go);
			Forget(go);
		}

		static void Forget(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
				component.destroyed = true;
		}

		/// <summary>
		/// Copies the original's whole hierarchy with its components' field values (a script's
		/// public fields, an engine component's whole state); references into the original point
		/// into the copy. The copy's root is named "X(Clone)" and wakes once it is complete.
		/// </summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(source, null, map, made);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, (Component)pair.Value, map);
					((Component)pair.Value).CloneFrom(from);
				}
			}
			root.transform.position = position;
			root.transform.rotation = rotation;
			foreach (GameObject go in made)
			{
				Register(go);
				foreach (Component component in go.components)
				{
					if (component is MonoBehaviour script)
						behaviours.Add(script);
				}
			}
			if (root.activeInHierarchy)
				AwakenTree(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			Transform transform = source.transform is RectTransform ? new RectTransform() : new Transform();
			GameObject go = new GameObject(source.name, transform);
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf)
				go.SetActive(false);
			transform.localPosition = source.transform.localPosition;
			transform.localRotation = source.transform.localRotation;
			transform.localScale = source.transform.localScale;
			if (parent != null)
				transform.SetParentKeepLocal(parent.transform);
			map[source] = go;
			map[source.transform] = transform;
			made.Add(go);
			foreach (Component component in source.components)
			{
				if (component is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				go.Attach(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, go, map, made);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
			{
				bool engineType = type.Assembly == engine;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || field.IsInitOnly || (!engineType && !field.IsPublic))
						continue;
					field.SetValue(to, MapValue(field.GetValue(from), map));
				}
			}
		}

		static object MapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj)
				return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			return value;
		}
	}
}
