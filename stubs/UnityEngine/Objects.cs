// Stand-in of the Unity engine (objects): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform with a real parent/child hierarchy, Instantiate (deep copy), Destroy at end of frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName = string.Empty;
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Components of type T on active objects.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (go.active && !go.destroyed)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed) found.Add((T)c);
			return found.ToArray();
		}

		public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.persistent = true;
		}

		/// <summary>
		/// Unlike Unity, whose Instantiate(original) gives the clone the original's world position
		/// and rotation, this overload keeps the source's local position and rotation and then
		/// drops the parent, so a child's local pose becomes the clone's world pose.
		/// </summary>
		public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, true); }

		static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
		{
			// Only a GameObject or a Component can be copied here; any other Object, such as a
			// Material, fails this cast with an InvalidCastException, while Unity can instantiate
			// any Object.
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject copy = Clone(source, map, made);
			copy.transform.parentTransform = null;
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (!(o is Component)) continue;
				for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object v = f.FieldType.IsValueType ? null : f.GetValue(o) as Object;
						Object mapped;
						if ((object)v != null && map.TryGetValue(v, out mapped)) f.SetValue(o, mapped);
					}
			}
			if (place)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			foreach (GameObject g in made) Engine.Register(g);
			foreach (GameObject g in made) Engine.AwakeAll(g);
			return original is Component ? map[original] : copy;
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = (GameObject)source.MemberwiseClone();
			go.destroyed = false;
			go.persistent = false;
			go.prefab = false;
			go.components = new List<Component>();
			map[source] = go;
			made.Add(go);
			foreach (Component c in source.components)
			{
				Component cc = (Component)c.MemberwiseClone();
				cc.owner = go;
				cc.OnCloned();
				map[c] = cc;
				go.components.Add(cc);
			}
			go.transform = (Transform)map[source.transform];
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = Clone(child.gameObject, map, made);
				cg.transform.parentTransform = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool persistent;
		internal bool prefab;
		public Transform transform;
		public string tag = "Untagged";
		public bool isStatic;
		public bool active = true;
		// Layer 2 is "Ignore Raycast": raycasts pass through its colliders.
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			objectName = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.Register(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (!Engine.building && !prefab) Engine.Awake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list) where T : class
		{
			if (!go.active) return;
			foreach (Component c in go.components) if (c is T && !c.destroyed) list.Add(c as T);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// Unlike Unity, where a name containing '/' is searched as a path through the hierarchy,
		/// this stub only compares each object's whole name with the argument.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.active && !go.destroyed && go.name == name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		internal override string GetName() { return owner.name; }
		internal override void SetName(string value) { owner.name = value; }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool active { get { return owner.active; } set { owner.active = value; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Animation animation { get { return owner.animation; } }
		public Collider collider { get { return owner.collider; } }
		public Camera camera { get { return owner.camera; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		// Resets what a copy made by Instantiate must not share with its original.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// In Unity, enabled is a property and changing it calls OnEnable or OnDisable; here it is
		/// a plain field, so setting it calls nothing.
		/// </summary>
		public bool enabled = true;
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal bool awoken;

		internal override void OnCloned() { started = false; awoken = false; }

		// The first step runs at once, the rest after each frame's Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.StepCoroutine(c);
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		internal override void OnCloned() { children = new List<Transform>(); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.localToWorldMatrix.MultiplyPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.localToWorldMatrix.inverse.MultiplyPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		// Degrees about the object's own axes.
		public void Rotate(float x, float y, float z) { localRot = localRot * Quaternion.Euler(x, y, z); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }

		// The old overload: a world axis through the object's position, the angle in radians.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }

		public void LookAt(Vector3 target, Vector3 worldUp)
		{
			Vector3 dir = target - position;
			if (dir.magnitude > 1e-5f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
	}
}
