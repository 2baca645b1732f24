// Stand-in for Unity's Instantiate: clones a GameObject with its children and components. Every field is
// copied (private and inherited ones too); references into the cloned hierarchy point at the clones, and
// arrays and lists of such references are copied the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		public static Object Clone(Object original)
		{
			Component component = original as Component;
			// An Object that is neither a Component nor a GameObject fails this cast with an
			// InvalidCastException, unlike Unity, whose Instantiate also clones assets such as
			// materials.
			GameObject source = (object)component != null ? component.go : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneObject(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			clone.name = source.name + "(Clone)";
			if (!Runtime.Building)
			{
				Runtime.Adopt(clone);
				if (clone.activeInHierarchy)
					Runtime.Activate(clone);
			}
			return (object)component != null ? map[component] : clone;
		}

		private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, true);
			clone.selfActive = source.selfActive;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			clone.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneObject(child.go, map);
				childClone.transform.parentT = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			Behaviour behaviour = source as Behaviour;
			if ((object)behaviour != null)
				((Behaviour)copy).isEnabled = behaviour.isEnabled;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				// Unity's Instantiate copies only serialized fields and gives serializable class
				// instances their own copies. Here every field is set, and a reference to a plain
				// object is shared with the original.
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(field.FieldType))
						continue;
					field.SetValue(copy, Map(field.GetValue(source), map));
				}
			}
		}

		private static object Map(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if ((object)obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}
}
