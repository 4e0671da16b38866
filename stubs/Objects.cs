// Stand-in for the Unity engine's objects (UnityEngine): GameObject, its components and the
// messages that Unity sends them. It renders nothing; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
public class Object
{
	[NonSerialized] internal bool destroyed;

	public virtual string name { get; set; }

	// Unity's fake null: an object of an unloaded scene equals null.
	public static bool operator ==(Object a, Object b)
	{
		bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
		return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
	}

	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public override bool Equals(object other) { return ReferenceEquals(this, other); }
	public override int GetHashCode() { return base.GetHashCode(); }
	public override string ToString() { return name; }

	// Clones a GameObject with its children and components, places it and activates it.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		var map = new Dictionary<Object, Object>();
		GameObject clone = GameObject.Copy((GameObject)original, map);
		clone.name = original.name + "(Clone)";
		foreach (var pair in map)
			if (pair.Key is Component && !(pair.Key is Transform))
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsDefined(typeof(NonSerializedAttribute), false))
						{
							object value = field.GetValue(pair.Key);
							field.SetValue(pair.Value, value is Object && map.ContainsKey((Object)value) ? map[(Object)value] : value);
						}
		foreach (var pair in map)
			if (pair.Key is GameObject)
				((GameObject)pair.Value).activeSelf = ((GameObject)pair.Key).activeSelf;
		clone.transform.position = position;
		clone.transform.rotation = rotation;
		// Here the clone is always made active, even from an inactive prefab, unlike Unity, whose
		// clone keeps the original's active state.
		clone.activeSelf = false;
		clone.SetActive(true);
		return clone;
	}
}

public class GameObject : Object
{
	internal static List<GameObject> scene = new List<GameObject>();

	internal readonly List<Component> components = new List<Component>();

	public string tag = "Untagged";
	public Transform transform { get; private set; }
	public bool activeSelf { get; internal set; }
	public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

	public GameObject(string name)
	{
		this.name = name;
		activeSelf = true;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		scene.Add(this);
	}

	internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
	{
		var copy = new GameObject(original.name) { tag = original.tag, activeSelf = false };
		map[original] = copy;
		map[original.transform] = copy.transform;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		copy.transform.localScale = original.transform.localScale;
		foreach (Component component in original.components)
			if (!(component is Transform))
			{
				var c = (Component)Activator.CreateInstance(component.GetType(), true);
				c.gameObject = copy;
				copy.components.Add(c);
				map[component] = c;
			}
		foreach (Transform child in original.transform)
			Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
		return copy;
	}

	public static GameObject Find(string name)
	{
		return scene.Find(go => go.name == name && go.activeInHierarchy);
	}

	public T AddComponent<T>() where T : Component, new()
	{
		var component = new T { gameObject = this };
		components.Add(component);
		if (activeInHierarchy)
			component.Activate(true);
		return component;
	}

	public T GetComponent<T>() where T : class
	{
		return components.Find(c => c is T) as T;
	}

	public T[] GetComponentsInChildren<T>() where T : class
	{
		var found = new List<T>();
		if (activeInHierarchy)
		{
			foreach (Component c in components)
				if (c is T)
					found.Add(c as T);
			foreach (Transform child in transform)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
		}
		return found.ToArray();
	}

	public void SetActive(bool value)
	{
		bool was = activeInHierarchy;
		activeSelf = value;
		if (was != activeInHierarchy)
			Propagate(value);
	}

	void Propagate(bool active)
	{
		foreach (Component c in components.ToArray())
			c.Activate(active);
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				child.gameObject.Propagate(active);
	}

	/// <summary>
	/// A message with no receiver is dropped silently here, while Unity by default logs an error
	/// for it.
	/// </summary>
	public void SendMessage(string methodName, object value)
	{
		foreach (Component c in components.ToArray())
			c.Message(methodName, value);
	}
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

	public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

	internal virtual void Activate(bool active) { }

	// Calls a message method, private ones included, when this component has it.
	internal void Message(string methodName, params object[] args)
	{
		MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method != null && method.GetParameters().Length == args.Length)
			method.Invoke(this, args);
	}
}

public class Behaviour : Component
{
	bool enabledSelf = true;
	[NonSerialized] internal bool awoken, started;

	public bool enabled
	{
		get { return enabledSelf; }
		set
		{
			if (enabledSelf == value) return;
			enabledSelf = value;
			if (awoken && gameObject.activeInHierarchy)
				Message(value ? "OnEnable" : "OnDisable");
		}
	}

	internal override void Activate(bool active)
	{
		if (active && !awoken)
		{
			awoken = true;
			Message("Awake");
		}
		if (enabledSelf)
			Message(active ? "OnEnable" : "OnDisable");
	}
}

public class MonoBehaviour : Behaviour
{
	class Routine { public IEnumerator body; public string invoke; public float due, repeat; public int frame; }

	[NonSerialized] List<Routine> routines = new List<Routine>();

	public void StartCoroutine(IEnumerator routine)
	{
		var r = new Routine { body = routine };
		routines.Add(r);
		Step(r);
	}

	public void InvokeRepeating(string methodName, float time, float repeatRate)
	{
		routines.Add(new Routine { invoke = methodName, due = Time.time + time, repeat = repeatRate });
	}

	public void CancelInvoke(string methodName)
	{
		routines.RemoveAll(r => r.invoke == methodName);
	}

	internal override void Activate(bool active)
	{
		if (!active)
			routines.RemoveAll(r => r.body != null);
		base.Activate(active);
	}

	// Runs what is due of the coroutines and invokes, with scaled time.
	internal void RunRoutines()
	{
		foreach (Routine r in routines.ToArray())
			if (r.due <= Time.time && r.frame < Time.frameCount && routines.Contains(r))
			{
				if (r.body != null)
					Step(r);
				else
				{
					r.due += r.repeat;
					Message(r.invoke);
				}
			}
	}

	void Step(Routine r)
	{
		if (!r.body.MoveNext())
			routines.Remove(r);
		else
		{
			// Any yield other than WaitForSeconds, a nested coroutine included, resumes on the
			// next frame here, whereas Unity waits for a nested coroutine to finish.
			r.due = Time.time + (r.body.Current is WaitForSeconds ? ((WaitForSeconds)r.body.Current).seconds : 0f);
			r.frame = Time.frameCount;
		}
	}
}

public class WaitForSeconds
{
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Transform : Component, IEnumerable
{
	Transform parentTransform;
	readonly List<Transform> children = new List<Transform>();

	public Vector3 localPosition;
	public Vector3 localScale = Vector3.one;
	public Quaternion localRotation = Quaternion.identity;

	public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

	public Vector3 position
	{
		// World position is the parent's position plus the local one, ignoring the parent's
		// rotation and scale, which Unity applies; rotation likewise gives only the local
		// rotation.
		get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
	}

	// Keeps the world position, as Unity does.
	public Transform parent
	{
		get { return parentTransform; }
		set { SetParent(value, true); }
	}

	public void SetParent(Transform value, bool worldPositionStays)
	{
		Vector3 world = position;
		if (parentTransform != null) parentTransform.children.Remove(this);
		parentTransform = value;
		if (value != null) value.children.Add(this);
		if (worldPositionStays) position = world;
	}

	/// <summary>
	/// Adds straight to the local position, ignoring the object's rotation, unlike Unity's default
	/// Translate, which moves along the object's own axes.
	/// </summary>
	public void Translate(Vector3 translation) { localPosition = localPosition + translation; }
	public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
}
}
