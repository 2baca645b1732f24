// Stand-in for Unity's GameObject and Transform: a hierarchy of named objects carrying components.
// Positions follow the parents' positions and scales; rotation is kept per transform, not composed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool inScene;
		internal bool keepOnLoad;
		private readonly Transform t;

		public GameObject(string name) : this(name, false) { }

		public GameObject() : this("New Game Object", false) { }

		internal GameObject(string name, bool inert)
		{
			this.name = name;
			t = new Transform();
			t.go = this;
			components.Add(t);
			Runtime.Created(this, inert);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }

		public bool activeInHierarchy
		{
			// A destroyed object reads as inactive here, whereas Unity throws a
			// MissingReferenceException when a destroyed GameObject is used.
			get { return !destroyed && selfActive && (t.parentT == null || t.parentT.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			Runtime.SetActive(this, value);
		}

		public T AddComponent<T>()
		{
			return (T)(object)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Runtime.ComponentAdded(c);
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
					found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.t.children.ToArray())
				Collect(child.go, includeInactive, found);
		}

		/// <summary>Calls the method of that name, private ones too, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				// A method name that no behaviour defines is passed over in silence here, whereas
				// Unity's SendMessage logs an error by default when nothing receives the message.
				if ((object)mb != null && !mb.destroyed)
					Runtime.Send(mb, methodName, value);
			}
		}

		/// <summary>Finds an active scene object by name, or by a path such as "Parent/Child".</summary>
		public static GameObject Find(string name)
		{
			return Runtime.Find(name);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 localPos;
		private Vector3 localScl = Vector3.one;
		private Quaternion rot = Quaternion.identity;

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value); }
		}

		/// <summary>Reparents, keeping the world position and scale as Unity does.</summary>
		private void SetParent(Transform value)
		{
			if ((object)value == (object)parentT)
				return;
			Vector3 worldPos = position;
			Vector3 worldScale = lossyScale;
			bool wasActive = go.activeInHierarchy;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = value;
			if (value != null)
				value.children.Add(this);
			localScl = value == null ? worldScale : Divide(worldScale, value.lossyScale, localScl);
			localPos = value == null ? worldPos : Divide(worldPos - value.position, value.lossyScale, localPos);
			Runtime.Reparented(go, wasActive);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>Finds a direct child by name, or a descendant by a path such as "A/B".</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.children.Find(c => c.go.name == part);
				if (current == null)
					return null;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal Transform Root()
		{
			return parentT == null ? this : parentT.Root();
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.position + Vector3.Scale(parentT.lossyScale, localPos); }
			set { localPos = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale, localPos); }
		}

		public Quaternion rotation
		{
			get { return rot; }
			set { rot = value; }
		}

		public Quaternion localRotation
		{
			get { return rot; }
			set { rot = value; }
		}

		public Vector3 eulerAngles
		{
			get { return rot.eulerAngles; }
			set { rot = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return rot.eulerAngles; }
			set { rot = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>Component-wise division; an axis scaled to zero keeps its previous value.</summary>
		private static Vector3 Divide(Vector3 v, Vector3 by, Vector3 fallback)
		{
			return new Vector3(by.x != 0 ? v.x / by.x : fallback.x, by.y != 0 ? v.y / by.y : fallback.y, by.z != 0 ? v.z / by.z : fallback.z);
		}
	}
}
