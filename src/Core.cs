using UnityEngine;
using System.Collections.Generic;

namespace Core {
	
	/// <summary>
	/// Project logging through UnityEngine.Debug. The message is formatted with the arguments
	/// only when some are given, so a message holding braces can still be logged alone.
	/// </summary>
	public static class Debug {
		
		public static void Log(string message, params object[] args) {
			UnityEngine.Debug.Log(Format(message, args));
		}
		
		public static void LogWarning(string message, params object[] args) {
			UnityEngine.Debug.LogWarning(Format(message, args));
		}
		
		private static string Format(string message, object[] args) {
			if (args == null || args.Length == 0)
				return message;
			return string.Format(message, args);
		}
	}
	
	/// <summary>
	/// Lookups by name and by type under a root object, and child creation.
	/// </summary>
	public static class Utils {
		
		/// <summary>
		/// Depth first over the root's descendants, inactive ones included; the root itself is not
		/// matched. Null when nothing has that name.
		/// </summary>
		public static GameObject FindObject(GameObject root, string name) {
			if (root == null)
				return null;
			
			Transform t = root.transform;
			for (int i = 0; i < t.childCount; i++) {
				GameObject child = t.GetChild(i).gameObject;
				if (child.name == name)
					return child;
				
				GameObject found = FindObject(child, name);
				if (found != null)
					return found;
			}
			return null;
		}
		
		/// <summary>
		/// The component on the descendant of that name, or null when either is missing.
		/// </summary>
		public static T FindComponentUnder<T>(GameObject root, string name) where T : Component {
			GameObject go = FindObject(root, name);
			if (go == null)
				return null;
			return go.GetComponent<T>();
		}
		
		/// <summary>
		/// The first component found on the root or, depth first, on its descendants.
		/// </summary>
		public static T FindComponent<T>(GameObject root) where T : Component {
			if (root == null)
				return null;
			
			T component = root.GetComponent<T>();
			if (component != null)
				return component;
			
			Transform t = root.transform;
			for (int i = 0; i < t.childCount; i++) {
				component = FindComponent<T>(t.GetChild(i).gameObject);
				if (component != null)
					return component;
			}
			return null;
		}
		
		/// <summary>
		/// Every such component on the root and its descendants, depth first.
		/// </summary>
		public static List<T> FindAllComponents<T>(GameObject root) where T : Component {
			List<T> list = new List<T>();
			AddComponents(root, list);
			return list;
		}
		
		private static void AddComponents<T>(GameObject go, List<T> list) where T : Component {
			if (go == null)
				return;
			
			list.AddRange(go.GetComponents<T>());
			
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++) {
				AddComponents(t.GetChild(i).gameObject, list);
			}
		}
		
		/// <summary>
		/// A new empty child, or an instance of the prefab, under the parent at its origin with a
		/// scale of one.
		/// </summary>
		public static GameObject AddChild(GameObject parent, GameObject prefab = null) {
			GameObject go = prefab == null ? new GameObject("GameObject") : (GameObject)Object.Instantiate(prefab);
			
			if (parent != null) {
				Transform t = go.transform;
				t.parent = parent.transform;
				t.localPosition = Vector3.zero;
				t.localScale = Vector3.one;
			}
			return go;
		}
		
		/// <summary>
		/// Writes the same text to every label of the array.
		/// </summary>
		public static void RenameLabelArray(UILabel[] labels, string text) {
			for (int i = 0; i < labels.Length; i++) {
				if (labels[i] != null)
					labels[i].text = text;
			}
		}
	}
}

namespace Core.Sound {
}
