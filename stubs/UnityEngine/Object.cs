// Stand-in for the engine's (UnityEngine) object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Objects live in one scene; a root marked isPrefab keeps its hierarchy
// out of it (neither found nor updated) until Instantiate copies it in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int sNextId;
		private readonly int mId = ++sNextId;
		internal bool mDestroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() => mId;

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// Equals compares references only, so a destroyed object does not equal null here, unlike
		/// Unity, whose Equals treats it as null as == does.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => mId;
		private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;

		// At the end of the frame, or at once outside one.
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// A child marks its root as kept here, while Unity keeps only root objects and warns
			// when given a child.
			go.transform.root.gameObject.mKeep = true;
		}

		/// <summary>
		/// Copies the whole hierarchy with its components into the scene. Value fields are copied
		/// (of scripts, the public ones), and references that lead inside the original lead to the
		/// copy. Awake runs on the copy before it is returned.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
			{
				if(pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			foreach(MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>())
				Engine.Awake(behaviour);
			return (T)map[original];
		}

		private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.SetActive(source.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach(Component component in source.mComponents.Where(c => !(c is Transform)))
				map[component] = copy.Add(component.GetType());
			foreach(Transform child in source.transform.mChildren)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			// The walk stops at MonoBehaviour, so a script's enabled flag is not copied and a
			// disabled script comes back enabled, while Unity keeps it disabled.
			for(Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
			{
				bool standIn = type.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(source);
					// Only public script fields are copied, while Unity also copies private fields
					// marked SerializeField.
					if((field.IsPublic || standIn) && TryCopy(ref value, map))
						field.SetValue(copy, value);
				}
			}
		}

		private static bool TryCopy(ref object value, Dictionary<Object, Object> map)
		{
			if(value is Object o)
			{
				value = map.TryGetValue(o, out Object mapped) ? mapped : o;
				return true;
			}
			Type element = value?.GetType().GetElementType();
			if(value is Array array && (element.IsValueType || element == typeof(string) || typeof(Object).IsAssignableFrom(element)))
			{
				Array copy = Array.CreateInstance(element, array.Length);
				for(int i = 0; i < array.Length; i++)
				{
					object item = array.GetValue(i);
					TryCopy(ref item, map);
					copy.SetValue(item, i);
				}
				value = copy;
				return true;
			}
			// Lists and other reference values give false, so the copy keeps its own initial
			// value, while Unity copies serialized lists.
			return value == null || value is string || value.GetType().IsValueType;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> sAll = new List<GameObject>();
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mKeep;
		private bool mActive = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			sAll.Add(this);
		}

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		// Set by the host on the root of an object that the scene holds as a prefab.
		public bool isPrefab { get; set; }
		public bool activeSelf => mActive;
		public bool activeInHierarchy => mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !mDestroyed && !transform.root.gameObject.isPrefab;

		public void SetActive(bool value)
		{
			mActive = value;
		}

		internal Component Add(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.mGameObject = this;
			mComponents.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			T component = (T)Add(typeof(T));
			if(inScene && activeInHierarchy && component is MonoBehaviour behaviour)
				Engine.Awake(behaviour);
			return component;
		}

		public T GetComponent<T>() => mComponents.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>()
		{
			if(!activeInHierarchy)
				return new T[0];
			return mComponents.OfType<T>().Concat(transform.mChildren.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach(MonoBehaviour behaviour in mComponents.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(behaviour, methodName, value, true);
			if(!received)
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
		}

		// Finds an active object of the scene by name, or by a path of names such as "Player/Sprite".
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			GameObject found = Engine.Live().FirstOrDefault(go => go.name == path[0]);
			for(int i = 1; i < path.Length && found != null; i++)
				found = found.transform.FindChild(path[i])?.gameObject;
			return found;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(go => go.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject => mGameObject;
		public Transform transform => mGameObject.transform;
		public override string name { get => mGameObject.name; set => mGameObject.name = value; }

		public T GetComponent<T>() => mGameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>();

		public T GetComponentInParent<T>()
		{
			for(Transform t = transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if(found != null)
					return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled => enabled && !mDestroyed && gameObject.activeInHierarchy && gameObject.inScene;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
	}

	// Children follow their parent's position and scale; rotation is kept but turns nothing.
	// Setting parent keeps the local values.
	public class Transform : Component, IEnumerable
	{
		private Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				mParent?.mChildren.Remove(this);
				mParent = value;
				mParent?.mChildren.Add(this);
			}
		}

		public Transform root => mParent == null ? this : mParent.root;
		public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition); }
			set
			{
				if(mParent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 offset = value - mParent.position;
				Vector3 scale = mParent.lossyScale;
				localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
			}
		}

		/// <summary>
		/// Only direct children match, so a path such as a/b gives null, while Unity's Find follows
		/// paths.
		/// </summary>
		public Transform FindChild(string name) => mChildren.Find(c => c.name == name);

		public IEnumerator GetEnumerator() => mChildren.GetEnumerator();
	}
}
