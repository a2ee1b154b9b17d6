// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and scripts, only the
// members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {
	public virtual string name { get; set; } = "";
	internal bool destroyed;

	public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

	/// <summary>
	/// Takes effect at once here, children first, where Unity destroys at the end of the frame.
	/// </summary>
	public static void Destroy(Object o) {
		if (o is GameObject go) {
			foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
			go.transform.parent = null;
			Loop.objects.Remove(go);
			foreach (var c in go.components) c.destroyed = true;
		} else if (o is Component c) c.gameObject.components.Remove(c);
		o.destroyed = true;
	}

	public static void DontDestroyOnLoad(Object o) {
		((o as Component)?.gameObject ?? (GameObject)o).kept = true;
	}

	/// <summary>A clone of a GameObject with copies of its components, which then wake.</summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var source = (GameObject)original;
		var go = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer, active = source.active };
		go.transform.position = position;
		go.transform.rotation = rotation;
		var copies = new List<Component>();
		foreach (var c in source.components) {
			if (c is Transform) continue;
			// A shallow field copy, and the clone gets no children, whereas Unity copies the whole
			// hierarchy and deep-copies serialized fields.
			var copy = (Component)c.MemberwiseClone();
			copy.gameObject = go;
			go.components.Add(copy);
			copies.Add(copy);
		}
		foreach (var c in copies) Loop.Awake(c);
		return go;
	}

	public override string ToString() { return name; }
}

public class GameObject : Object {
	internal static bool makingAssets;
	public string tag = "Untagged";
	public int layer;
	public bool active = true;
	internal bool kept, asset;
	internal readonly List<Component> components = new List<Component>();
	public readonly Transform transform;

	public GameObject() : this("New Game Object") {}
	public GameObject(string name) {
		this.name = name;
		asset = makingAssets;
		transform = AddComponent<Transform>();
		if (!asset) Loop.objects.Add(this);
	}

	public GameObject gameObject { get { return this; } }

	public static GameObject[] FindGameObjectsWithTag(string tag) {
		// A tag that is never used gives an empty array here, where Unity throws for a tag that is
		// not defined.
		return Loop.objects.Where(o => o.active && o.tag == tag).ToArray();
	}

	public Component AddComponent(Type type) {
		var c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		components.Add(c);
		Loop.Placeholders(c);
		if (!asset) Loop.Awake(c);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

	public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

	/// <summary>The components of the type on this object and on all its descendants.</summary>
	public Component[] GetComponentsInChildren(Type type) {
		var found = gameObject.components.Where(type.IsInstanceOfType).ToList();
		// Inactive descendants are included here; Unity leaves them out unless asked to include
		// them.
		foreach (var child in transform.children) found.AddRange(child.GetComponentsInChildren(type));
		return found.ToArray();
	}
}

public class Transform : Component {
	/// <summary>
	/// A plain field: moving a parent doesn't move its children here, unlike Unity's world
	/// position.
	/// </summary>
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	internal readonly List<Transform> children = new List<Transform>();
	private Transform _parent;

	public Transform parent {
		get { return _parent; }
		set {
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}
	}
	public Vector3 forward { get { return rotation * Vector3.forward; } }
	public Vector3 up { get { return rotation * Vector3.up; } }

	public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

	/// <summary>Turns about the object's own axes, in degrees.</summary>
	public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	public Coroutine StartCoroutine(IEnumerator routine) { return Loop.StartCoroutine(this, routine); }
}

/// <summary>A running coroutine; a coroutine that yields it waits until it ends.</summary>
public sealed class Coroutine {
	internal IEnumerator routine;
	internal MonoBehaviour owner;
	internal object waitFor;
	internal int steppedAt = -1;
	internal bool done;
}
}
