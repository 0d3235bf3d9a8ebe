// Stand-in for the Unity engine (not Unity itself): the object model of scenes, game objects and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class Object
	{
		string objectName = "";
		public HideFlags hideFlags;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool Alive { get { return true; } }

		// False for null and for an object whose scene was unloaded, as in Unity.
		public static implicit operator bool(Object o)
		{
			// Object does not override == or !=, so a destroyed object still compares unequal to
			// null with them, unlike Unity. Only this conversion sees destruction.
			return !ReferenceEquals(o, null) && o.Alive;
		}

		// Copies the whole object with its components and children into the scene; references between
		// them point at the copies.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original is Component ? (original as Component).gameObject : original as GameObject;
			var map = new Dictionary<Object, Object>();
			// The copy keeps the original's name, where Unity adds "(Clone)". Every field, private
			// ones too, comes over through MemberwiseClone, where Unity copies serialized fields
			// only.
			GameObject copy = source.Copy(map, null);
			foreach (Object made in map.Values.ToList())
			{
				foreach (FieldInfo field in Fields(made.GetType()))
				{
					// Only fields that hold an Object directly are pointed at the copies. Unlike
					// Unity, references inside arrays and lists still point at the originals.
					Object target = field.GetValue(made) as Object;
					if (target != null && map.ContainsKey(target))
					{
						field.SetValue(made, map[target]);
					}
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)map[original];
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != typeof(Component) && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					yield return field;
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab, destroyed;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal override bool Alive { get { return !destroyed; } }

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (!value)
			{
				Engine.StopCoroutines(this);
			}
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Active scene objects only; prefabs and inactive objects are never found.
		public static GameObject FindGameObjectWithTag(string tag)
		{
			if (tag == null)
			{
				throw new ArgumentNullException("tag");
			}
			// A tag that is not defined gives null in this stub, where Unity throws.
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			copy.components.Clear();
			map[this] = copy;
			foreach (Component component in components)
			{
				Component made = component.Clone();
				made.gameObject = copy;
				copy.components.Add(made);
				map[component] = made;
			}
			copy.transform.Adopt(parent);
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(map, copy.transform);
			}
			return copy;
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
			{
				foreach (GameObject o in child.gameObject.Hierarchy())
				{
					yield return o;
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool Alive { get { return gameObject != null && !gameObject.destroyed; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override Component Clone()
		{
			var copy = (MonoBehaviour)base.Clone();
			copy.started = false;
			return copy;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
	}
}
