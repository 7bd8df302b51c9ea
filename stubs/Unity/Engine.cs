// Stand-in for the Unity engine: objects, components, messages and the frame loop that the host runs. No renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool destroyed;

	/// <summary>
	/// Only sets a flag: a destroyed GameObject drops out of activeInHierarchy, so Find, frames and
	/// physics skip it, but a destroyed component still gets messages; Unity removes either at the
	/// end of the frame.
	/// </summary>
	public static void Destroy(Object obj) => obj.destroyed = true;

	public static void DontDestroyOnLoad(Object target) { }

	// Clones the hierarchy, points its inner references at the clones, activates and wakes the clone.
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
	{
		GameObject source = original as GameObject;
		Dictionary<object, object> map = new Dictionary<object, object>();
		foreach (Transform t in source.transform.Hierarchy())
		{
			map[t.gameObject] = t.gameObject.MemberwiseClone();
			foreach (Component c in t.gameObject.components) map[c] = c.MemberwiseClone();
		}
		foreach (object clone in map.Values)
		{
			for (Type type = clone.GetType(); type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(clone);
					if (value is IList list)
					{
						IList copy = list is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(list.GetType(), list);
						for (int i = 0; i < copy.Count; i++) copy[i] = Map(copy[i], map);
						field.SetValue(clone, copy);
					}
					else field.SetValue(clone, Map(value, map));
				}
			if (clone is GameObject go) GameObject.all.Add(go);
			if (clone is MonoBehaviour m) m.started = false;
			if (clone is Component c) c.awoken = false;
		}
		GameObject root = (GameObject)map[source];
		root.name += "(Clone)";
		root.transform.position = position;
		root.transform.rotation = rotation;
		// The clone is always made active, whereas Unity gives it the original's active state, so
		// an inactive prefab here yields an active clone.
		root.active = true;
		Engine.Show(root.name + " shown at " + position);
		root.Wake();
		return root as T;
	}

	private static object Map(object value, Dictionary<object, object> map) => value != null && map.TryGetValue(value, out object clone) ? clone : value;
}

public class GameObject : Object
{
	internal static readonly List<GameObject> all = new List<GameObject>();
	internal List<Component> components = new List<Component>();
	internal bool active = true;
	public string tag = "Untagged";
	public int layer;

	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		all.Add(this);
	}

	public Transform transform { get; private set; }
	public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	// Null public lists and arrays are set empty, as Unity's serializer does.
	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T { gameObject = this };
		components.Add(component);
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (field.GetValue(component) == null && typeof(IList).IsAssignableFrom(field.FieldType))
				field.SetValue(component, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
		Wake();
		return component;
	}

	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

	/// <summary>
	/// Includes components on inactive children, which Unity's default leaves out.
	/// </summary>
	public T[] GetComponentsInChildren<T>() => transform.Hierarchy().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

	public void SetActive(bool value)
	{
		if (active == value) return;
		active = value;
		Engine.Show(name + (value ? " shown" : " hidden"));
		// Activation sends only Awake; Unity also sends OnEnable on activation and OnDisable on
		// deactivation.
		Wake();
	}

	internal void Wake()
	{
		if (!activeInHierarchy) return;
		foreach (Component component in components.Where(c => !c.awoken).ToArray())
		{
			component.awoken = true;
			Engine.Send(component, "Awake");
		}
		foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
	}
}

public class Component : Object
{
	internal bool awoken;

	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;

	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
}

public class Behaviour : Component
{
	private bool isEnabled = true;

	public bool enabled
	{
		get { return isEnabled; }
		set
		{
			// Enabling sends OnEnable, but disabling sends no OnDisable as Unity does.
			bool wake = value && !isEnabled && gameObject.activeInHierarchy;
			isEnabled = value;
			if (wake) Engine.Send(this, "OnEnable");
		}
	}
}

public class MonoBehaviour : Behaviour
{
	internal bool started;

	public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
}

public class Transform : Component
{
	internal Transform parent;
	internal List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3(1f, 1f, 1f);
	public Quaternion rotation;

	public Vector3 position
	{
		// Ignores the parents' rotation and scale, which Unity applies.
		get { return parent == null ? localPosition : parent.position + localPosition; }
		set { localPosition = parent == null ? value : value - parent.position; }
	}

	public void SetParent(Transform newParent)
	{
		// Keeps localPosition, so the world position changes; Unity's SetParent keeps the world
		// position by default.
		parent?.children.Remove(this);
		parent = newParent;
		newParent?.children.Add(this);
	}

	internal IEnumerable<Transform> Hierarchy() => children.ToArray().SelectMany(c => c.Hierarchy()).Prepend(this);
}

public class RectTransform : Transform { }

public static class Engine
{
	public const float step = 0.02f;
	public static int frameCount;
	public static bool quit;
	private static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
	private static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
	private static GameObject hovered;

	public static void Reset()
	{
		GameObject.all.Clear();
		coroutines.Clear();
		contacts.Clear();
		hovered = null;
		frameCount = 0;
		quit = false;
		Time.time = 0;
		Input.axes.Clear();
		Input.pointer = null;
	}

	public static void Frame()
	{
		frameCount++;
		MonoBehaviour[] behaviours = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
		foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.enabled && b.gameObject.activeInHierarchy))
		{
			b.started = true;
			if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
		}
		foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
			Send(b, "Update");
		foreach (var c in coroutines.ToArray())
			if (!(c.routine.Current is WWW www && !www.isDone))
			{
				coroutines.Remove(c);
				if (c.owner.gameObject.activeInHierarchy) Step(c.owner, c.routine);
			}

		BoxCollider2D[] colliders = Physics2D.Colliders().ToArray();
		GameObject pointed = Input.pointer is Vector2 p ? colliders.FirstOrDefault(c => c.bounds.Distance(p) == 0)?.gameObject : null;
		if (pointed != hovered)
		{
			SendAll(hovered, "OnMouseExit");
			SendAll(pointed, "OnMouseEnter");
			hovered = pointed;
		}
		if (Input.mouseDown) SendAll(pointed, "OnMouseDown");

		HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		foreach (BoxCollider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
			foreach (BoxCollider2D b in colliders.Where(c => c != a && c.bounds.Overlaps(a.bounds)))
				if (touching.Add((a, b)) && !contacts.Contains((a, b)))
				{
					bool trigger = a.isTrigger || b.isTrigger;
					SendAll(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
					SendAll(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
				}
		contacts = touching;

		Time.time += step;
		Input.buttonsDown.Clear();
		Input.mouseDown = false;
	}

	internal static void Step(MonoBehaviour owner, IEnumerator routine)
	{
		try
		{
			if (routine.MoveNext()) coroutines.Add((owner, routine));
		}
		catch (Exception e)
		{
			Debug.Log(e);
		}
	}

	// Calls the message if the component has it; an exception is logged and the frame goes on.
	internal static object Send(Component component, string message, object arg = null)
	{
		MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try
		{
			return method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { arg });
		}
		catch (TargetInvocationException e)
		{
			Debug.Log(e.InnerException);
			return null;
		}
	}

	private static void SendAll(GameObject target, string message, object arg = null)
	{
		foreach (MonoBehaviour behaviour in target?.components.OfType<MonoBehaviour>().ToArray() ?? new MonoBehaviour[0]) Send(behaviour, message, arg);
	}

	// A visible change, written once frames run.
	internal static void Show(string change)
	{
		if (frameCount > 0) Console.WriteLine(change);
	}
}

public static class Time { public static float time; }

public static class Application
{
	public static string dataPath => System.IO.Path.GetFullPath("Assets");

	public static void Quit() => Engine.quit = true;
}

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
	private static readonly System.Random rng = new System.Random();

	public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
}

public static class Input
{
	public static Dictionary<string, float> axes = new Dictionary<string, float>();
	public static HashSet<string> buttonsDown = new HashSet<string>();
	public static Vector2? pointer;
	public static bool mouseDown;

	/// <summary>
	/// An unknown axis gives 0 here, where Unity throws, and the value comes back as set, without
	/// Unity's smoothing.
	/// </summary>
	public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
	public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public enum CursorMode { Auto }

public static class Cursor
{
	private static Texture2D current;

	public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
	{
		// A null texture throws here once a cursor is set; Unity takes null as the system cursor.
		if (texture != current) Engine.Show("cursor: " + texture.name);
		current = texture;
	}
}

public delegate void UnityAction();

public class UnityEvent
{
	private List<UnityAction> calls = new List<UnityAction>();

	public void AddListener(UnityAction call) => calls.Add(call);
	public void Invoke() => calls.ToList().ForEach(call => call());
}

public class SerializeField : Attribute { }

public class HeaderAttribute(string header) : Attribute { }

/// <summary>
/// Only an attribute: unlike Unity, adding a component does not add the required one.
/// </summary>
public class RequireComponent(Type requiredComponent) : Attribute { }
