// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName = string.Empty;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		/// <summary>
		/// Clones the original's whole hierarchy. Public fields of scripts and the state of engine
		/// components are copied; a reference into the cloned hierarchy points at the clone's
		/// counterpart. The clone has no parent.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.FlushAwake();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			map[source] = clone;
			foreach (Component component in source.components) {
				if (component is Transform) {
					map[component] = clone.transform;
				}
				else {
					map[component] = clone.AddComponent(component.GetType());
				}
			}
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.rotation = source.transform.rotation;
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.SetParentLocal(clone.transform);
			}
			return clone;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType) {
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engineType && !field.IsPublic) {
						continue;
					}
					object value = field.GetValue(from);
					Object reference = value as Object;
					if (reference != null && map.ContainsKey(reference)) {
						value = map[reference];
					}
					field.SetValue(to, value);
				}
			}
		}

		/// <summary>
		/// Keeps the object's whole root hierarchy when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			Transform root = gameObject.transform;
			while (root.parent != null) {
				root = root.parent;
			}
			root.gameObject.keptOnLoad = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool destroyed;

		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Register(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component component in components) {
				if (type.IsInstanceOfType(component)) {
					return component;
				}
			}
			return null;
		}

		public static GameObject Find(string name) {
			return Engine.Find(name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.Step(coroutine);
			return coroutine;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}
	}

	public class WaitForEndOfFrame {
	}

	/// <summary>
	/// position is the parent's world position plus localPosition; rotation and scale play no part
	/// in positions.
	/// </summary>
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				SetParentLocal(value);
				position = worldPosition;
			}
		}

		internal void SetParentLocal(Transform newParent) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
		}

		public void Translate(float x, float y, float z) {
			position = position + new Vector3(x, y, z);
		}
	}
}
