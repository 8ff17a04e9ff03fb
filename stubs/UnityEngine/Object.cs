// stand-in of Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): a host, not rebuilt
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Unity's ToString gives the name followed by the type in parentheses; this stub gives the
		/// name alone.
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Of(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone.Of(original, position, rotation); }

		/// <summary>
		/// This stub destroys at once and calls no OnDestroy, so the object tests as null straight
		/// after the call; Unity calls OnDestroy and finishes destruction after the current Update
		/// loop.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (!Alive(o))
				return;
			if (o is GameObject)
				((GameObject)o).Drop();
			else if (o is Component && !(o is Transform)) {
				((Component)o).gameObject.components.Remove((Component)o);
				o.destroyed = true;
			}
		}

		// kept across LoadScene
		public static void DontDestroyOnLoad(Object o)
		{
			// Unity keeps only root objects and warns for a child; this stub keeps the whole
			// hierarchy of the child's root instead.
			GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
			go.transform.root.gameObject.kept = true;
		}

		// active objects of the loaded scene only
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.isAsset && go.activeInHierarchy) {
					if (type == typeof(GameObject))
						found.Add(go);
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							found.Add(c);
				}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				a.SetValue(found[i], i);
			return (Object[])a;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] a = FindObjectsOfType(type);
			return a.Length > 0 ? a[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, isAsset;
		/// <summary>
		/// Any tag is accepted here, where Unity throws for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = typeof(RectTransform).IsAssignableFrom(types != null && types.Length > 0 ? types[0] : typeof(Transform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			all.Add(this);
			if (types != null)
				foreach (Type t in types)
					if (!typeof(Transform).IsAssignableFrom(t))
						AddComponent(t);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			active = value;
			if (value)
				Host.Wake(this);
		}

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			Clone.Defaults(c);
			components.Add(c);
			Host.Wake(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components)
				if (t.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// calls the named method on every script of this object
		public void SendMessage(string method, object value = null)
		{
			// Unlike Unity, this stub also sends to inactive objects and gives no error when no
			// script has the method.
			foreach (Component c in components.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in all)
				if (!go.isAsset && go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal void Drop()
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Drop();
			if (transform.parent != null)
				transform.parent.children.Remove(transform);
			foreach (Component c in components)
				c.destroyed = true;
			destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled here runs no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}

	// the editor's asset store: what the host keeps here is an asset (a prefab, a sprite), not a scene object
	public static class Assets
	{
		public static T Keep<T>(T o) where T : Object
		{
			if (o is Component)
				Mark(((Component)(Object)o).gameObject.transform);
			else if (o is GameObject)
				Mark(((GameObject)(Object)o).transform);
			return o;
		}
		static void Mark(Transform t)
		{
			t.gameObject.isAsset = true;
			foreach (Transform c in t.children)
				Mark(c);
		}
	}

	// Instantiate's copy of a hierarchy, and the serializer's defaults for new scripts
	static class Clone
	{
		public static Object Of(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject root = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Anything that is neither a GameObject nor a Component comes back as the same
			// instance here, where Unity returns a copy.
			if (root == null)
				return original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy(root, null, map);
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			Host.Wake(copy);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject go, Transform parent, Dictionary<object, object> map)
		{
			GameObject c = new GameObject(go.name + (parent == null ? "(Clone)" : ""), go.transform is RectTransform ? new Type[] { typeof(RectTransform) } : null);
			c.tag = go.tag;
			c.layer = go.layer;
			c.active = go.active;
			map[go] = c;
			map[go.transform] = c.transform;
			go.transform.CopyTo(c.transform);
			if (parent != null)
				c.transform.SetParent(parent, false);
			foreach (Component comp in go.components)
				if (!(comp is Transform)) {
					Component n = (Component)Activator.CreateInstance(comp.GetType());
					n.gameObject = c;
					c.components.Add(n);
					map[comp] = n;
				}
			foreach (Transform child in go.transform.children)
				Copy(child.gameObject, c.transform, map);
			return c;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				if (t != typeof(MonoBehaviour))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral)
						yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Value(f.GetValue(from), map));
		}

		// objects inside the copied hierarchy are remapped; arrays and serializable classes are copied
		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			object m;
			if (map.TryGetValue(v, out m))
				return m;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Value(a.GetValue(i), map), i);
				return a;
			}
			Type t = v.GetType();
			if (t.IsClass && !(v is Object) && !(v is string) && (t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate)) {
				object n = Activator.CreateInstance(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}

		// as Unity's serializer leaves a new script: no null strings, arrays or serializable classes
		public static void Defaults(object o)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
				if (f.IsPublic && f.GetValue(o) == null) {
					if (f.FieldType == typeof(string))
						f.SetValue(o, "");
					else if (f.FieldType.IsArray)
						f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsClass && (f.FieldType.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(o, Activator.CreateInstance(f.FieldType));
				}
		}
	}
}
