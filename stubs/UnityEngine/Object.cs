// Stand-in for the Unity engine (not Unity itself): Object, GameObject and the component types
// that scripts derive from, written from what the game's scripts call. The frame loop, the scene
// registry and cloning live in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		// Set once the frame loop has removed the object; from then on it compares equal to null.
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y))
				return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Returns only the name, unlike Unity, whose ToString adds the type name in
			// parentheses after it.
			return name;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Host.Clone(original, position, rotation);
		}

		/// <summary>
		/// The object stays usable until the end of the frame, when the frame loop removes it.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Host.MarkDestroyed(obj);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		// Host-only: marks the root of a prefab asset, which is outside the scene until instantiated.
		[NonSerialized] internal bool prefab;
		bool active = true;
		Transform ownTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			ownTransform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(ownTransform);
			Host.Register(this);
			foreach (Type type in components)
			{
				if (!typeof(Transform).IsAssignableFrom(type))
					AddComponent(type);
			}
		}

		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			ownTransform = transform;
			Attach(transform);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool wasActive = activeInHierarchy;
			active = value;
			Host.ActivationChanged(this, wasActive);
		}

		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			Host.ComponentAdded(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T found)
					return found;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
			{
				if (component is T match)
					found.Add(match);
			}
			return found.ToArray();
		}

		/// <summary>
		/// Searches this object and then its children depth first, skipping inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			if (found != null)
				return found;
			for (int i = 0; i < ownTransform.childCount; i++)
			{
				found = ownTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public void SendMessage(string methodName)
		{
			Host.SendMessage(this, methodName, null, true);
		}

		public void SendMessage(string methodName, object value)
		{
			Host.SendMessage(this, methodName, value, true);
		}

		/// <summary>
		/// A name containing a slash is compared as a whole name here, unlike Unity, which reads it
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.SceneObjects())
			{
				if (go.name == name)
					return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.SceneObjects())
			{
				if (go.tag == tag)
					found.Add(go);
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public bool CompareTag(string tag) { return owner.CompareTag(tag); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

		/// <summary>
		/// Called when the component becomes part of the running scene, before any script Awake of
		/// the same object sees it.
		/// </summary>
		internal virtual void EngineAwake() { }

		/// <summary>
		/// Called by Instantiate after the fields were copied, for state that copying cannot share.
		/// </summary>
		internal virtual void CloneFrom(Component original) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour script && script.awoken && gameObject.activeInHierarchy)
					Host.Call(script, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		/// <summary>
		/// Stops the coroutine that runs this very enumerator; a fresh one matches nothing.
		/// </summary>
		public void StopCoroutine(IEnumerator routine)
		{
			Host.StopCoroutines(this, routine);
		}

		public void StopAllCoroutines()
		{
			Host.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Host.Invoke(this, methodName, time);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal double resumeTime;
		internal int resumeFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Vector3 ownLocalPosition;
		Quaternion ownLocalRotation = Quaternion.identity;
		Vector3 ownLocalScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return ownLocalPosition; } set { ownLocalPosition = value; } }
		public Quaternion localRotation { get { return ownLocalRotation; } set { ownLocalRotation = value; } }
		public Vector3 localScale { get { return ownLocalScale; } set { ownLocalScale = value; } }

		public Vector3 position
		{
			get { return parentTransform == null ? ownLocalPosition : parentTransform.TransformPoint(ownLocalPosition); }
			set { ownLocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? ownLocalRotation : parentTransform.rotation * ownLocalRotation; }
			set { ownLocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// Setting the parent keeps the world position and rotation, as Unity's parent property does.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			// The local scale is left unchanged, so the world scale changes under a scaled parent,
			// unlike Unity, which keeps the world scale too.
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 inParent = ownLocalPosition + ownLocalRotation * Vector3.Scale(ownLocalScale, point);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			Vector3 local = Quaternion.Inverse(ownLocalRotation) * (inParent - ownLocalPosition);
			return new Vector3(local.x / ownLocalScale.x, local.y / ownLocalScale.y, local.z / ownLocalScale.z);
		}

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? ownLocalScale : Vector3.Scale(parentTransform.lossyScale, ownLocalScale); }
		}

		/// <summary>
		/// Links the clone into its new parent without moving it: the copied local values stay.
		/// </summary>
		internal void SetParentKeepLocal(Transform newParent)
		{
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = null;
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Setting it only stores the value and does not move the transform, unlike Unity, where it
		/// sets the position relative to the anchors.
		/// </summary>
		public Vector2 anchoredPosition { get; set; }
	}
}
