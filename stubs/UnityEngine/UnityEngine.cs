// A plain stand-in for the Unity engine, so that the game's scripts build and run outside Unity.
// It holds only the members that the scripts and the example call, in Unity's names, each doing its
// real work on one scene of GameObjects: no physics, rendering or editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Here Destroy below marks the object and removes it at once, so it tests false straight after
	/// the call; Unity waits until the end of the current frame.
	/// </summary>
	public class Object
	{
		private bool destroyed;

		public string name { get; set; }

		// False for null or destroyed, as Unity's objects test
		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}

		// Copies a GameObject with its whole hierarchy, pointing each reference into the original at its copy
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			foreach (GameObject gameObject in ((GameObject)original).hierarchy)
			{
				GameObject copy = new GameObject(gameObject.name);
				copy.tag = gameObject.tag;
				copies[gameObject] = copy;
				foreach (Component component in gameObject.components)
				{
					copies[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
				}
			}

			foreach (KeyValuePair<Object, Object> pair in copies.Where(pair => pair.Key is Component))
			{
				for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
				{
					// This copies every instance field, private ones included, where Unity copies
					// only serialized fields; the rotation argument is also ignored here.
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value is Object && copies.ContainsKey((Object)value) ? copies[(Object)value] : value);
					}
				}
			}

			GameObject clone = (GameObject)copies[original];
			clone.transform.parent = null;
			clone.transform.position = position;
			return clone;
		}

		// A component leaves its GameObject; a GameObject leaves the scene with its children
		public static void Destroy(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component)
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			if (obj is GameObject)
			{
				foreach (GameObject gameObject in ((GameObject)obj).hierarchy)
				{
					gameObject.destroyed = true;
					GameObject.scene.Remove(gameObject);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which throws when a tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; }

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		// This GameObject and all below it
		internal List<GameObject> hierarchy
		{
			get
			{
				List<GameObject> all = new List<GameObject> { this };
				foreach (Transform child in transform.children)
				{
					all.AddRange(child.gameObject.hierarchy);
				}
				return all;
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		// Calls the method, public or private, on each component that has it
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A message that no component handles is dropped silently here, while Unity by
				// default logs an error for it.
				if (method != null)
				{
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(gameObject => gameObject.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Collider : Component
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
	}

	public class Transform : Component
	{
		private Vector3 _position;

		public Transform parent;

		// The position in the world; the children move with it
		public Vector3 position
		{
			get { return _position; }
			set
			{
				foreach (Transform child in children)
				{
					child.position = child.position + (value - _position);
				}
				_position = value;
			}
		}

		internal List<Transform> children
		{
			get { return GameObject.scene.Select(gameObject => gameObject.transform).Where(transform => transform.parent == this).ToList(); }
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(d * a.x, d * a.y, d * a.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + t * (b - a);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		// The upper bound is left out
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		// The upper bound is kept in
		public static float Range(float min, float max)
		{
			return min + (max - min) * random.Next(int.MaxValue) / (int.MaxValue - 1);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int loadedLevel
		{
			// This is always 0 in this stub, and LoadLevel below only logs, where Unity reports
			// the loaded scene's index and loads the scene asked for.
			get { return 0; }
		}

		public static void LoadLevel(int index)
		{
			Debug.Log("Scene " + index + " is asked to load again");
		}
	}
}
