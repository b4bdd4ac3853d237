// Stand-in for the Unity engine (UnityEngine): a plain stand-in with the types and members that the
// scripts call, and the engine behaviours that ../shared/engine.md lists. No rendering, layout or
// physics. The player loop that runs these objects is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Deferred: the object leaves the hierarchy at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// Only GameObjects can be passed here, because a Component makes this cast throw;
			// Unity's Destroy also takes a component and removes just that component.
			PlayerLoop.destroyed.Add((GameObject)obj);
		}

		/// <summary>
		/// Copies the object with its components and children. References to parts of the original
		/// point to the matching parts of the copy; run-time listeners are not copied.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyTree(map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>().ToList())
			{
				c.PointAtCopies(map);
			}
			PlayerLoop.AwakeNew(copy);
			return (T)map[original];
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			// Every new object gets a RectTransform in this stub, where Unity gives a plain
			// Transform.
			AddComponent<RectTransform>();
			PlayerLoop.objects.Add(this);
		}

		GameObject() { }

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		/// <summary>
		/// Finds active objects only.
		/// </summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			PlayerLoop.AwakeNew(this);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// The object itself, then its children depth first, active objects only.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			return Hierarchy().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Hierarchy().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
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

		internal GameObject CopyTree(Dictionary<Object, Object> map)
		{
			var copy = new GameObject { name = name, active = active };
			map[this] = copy;
			foreach (Component c in components)
			{
				Component cc = (Component)c.ShallowCopy();
				if (cc is MonoBehaviour behaviour)
				{
					behaviour.awoken = behaviour.started = false;
				}
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.transform.children = new List<Transform>();
			copy.transform.parent = null;
			foreach (Transform child in transform.children)
			{
				Transform childCopy = child.gameObject.CopyTree(map).transform;
				childCopy.parent = copy.transform;
				copy.transform.children.Add(childCopy);
			}
			PlayerLoop.objects.Add(copy);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		internal void PointAtCopies(Dictionary<Object, Object> map)
		{
			for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(this);
					if (value is Object original && map.TryGetValue(original, out Object copy))
					{
						field.SetValue(this, copy);
					}
					else if (value is Events.UnityEventBase)
					{
						field.SetValue(this, Activator.CreateInstance(value.GetType()));
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message)
		{
			Console.WriteLine(message);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			// Returns nothing, where Unity's StartCoroutine returns a Coroutine that StopCoroutine
			// can take.
			PlayerLoop.Resume(new PlayerLoop.Routine { behaviour = this, steps = routine });
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.routines.Add(new PlayerLoop.Routine { behaviour = this, method = methodName, resumeAt = Time.time + time });
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get; internal set; }

		public Vector3 position
		{
			// The world position is the sum of local positions up the chain, so parent rotation
			// and scale, which Unity applies, are ignored; InverseTransformPoint below does the
			// same in reverse.
			get { return parent == null ? localPosition : parent.position + localPosition; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				localPosition = world - (newParent == null ? Vector3.zero : newParent.position);
			}
		}

		public void SetAsFirstSibling()
		{
			if (parent != null)
			{
				parent.children.Remove(this);
				parent.children.Insert(0, this);
			}
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return point - position;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			// The same vector as localPosition in this stub; in Unity the anchored position is
			// measured from the anchor reference point and generally differs from localPosition.
			get { return localPosition; }
			set { localPosition = value; }
		}
	}

	public class Sprite : Object { }

	public class RuntimeAnimatorController : Object { }

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
	}

	/// <summary>
	/// Keeps the last trigger, so a run can see what the menu animation was told.
	/// </summary>
	public class Animator : Behaviour
	{
		public string lastTrigger;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame { }

	public class ExecuteInEditMode : Attribute { }

	public class HideInInspector : Attribute { }

	public class TooltipAttribute : Attribute
	{
		/// <summary>
		/// The text is dropped, unlike Unity, whose attribute keeps it in its tooltip field.
		/// </summary>
		public TooltipAttribute(string tooltip) { }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
