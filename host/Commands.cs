using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UI.Pagination;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The typed commands of ../shared/host.md: what taps, tilts and swipes would do on a phone.
	/// After each one a frame runs.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Runs one command line; false once the program is to end.
		/// </summary>
		public static bool Run(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			string rest = string.Join(" ", words.Skip(1));
			try
			{
				switch (words[0])
				{
					case "call":
						Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
						break;
					case "set":
						Set(words[1], string.Join(" ", words.Skip(2)));
						break;
					case "tilt":
						Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
						break;
					case "swipe":
						Swipe(words[1]);
						return true;
					case "drag":
						Components(words[1]).OfType<IEndDragHandler>().First().OnEndDrag(new PointerEventData { delta = new Vector2(Number(words[2]), Number(words[3])) });
						break;
					case "scroll":
						Input.mouseScrollDelta = new Vector2(0, Number(rest));
						break;
					case "key":
						Input.keysDown.Add(Enum.TryParse(rest, out KeyCode key) ? key : throw new FormatException());
						break;
					case "wait":
						for (int i = (int)Math.Round(Number(rest) / PlayerLoop.Step); i > 0; i--)
						{
							PlayerLoop.Frame();
						}
						return true;
					case "show":
						Show(rest);
						break;
					case "pause":
						PlayerLoop.Pause();
						break;
					case "quit":
						PlayerLoop.Quit();
						return false;
					default:
						Console.WriteLine("unknown command: " + words[0]);
						return true;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("cannot run: " + line);
				return true;
			}
			catch (Exception e)
			{
				// As in Unity, an exception in the scripts is written out and the app goes on.
				e = e.InnerException ?? e;
				Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
			}
			PlayerLoop.Frame();
			return true;
		}

		/// <summary>
		/// The components of the object of that name, or those of a type of that name.
		/// </summary>
		static List<Component> Components(string name)
		{
			List<Component> components = PlayerLoop.objects.Where(o => o.name == name).SelectMany(o => o.GetComponents<Component>())
				.Concat(PlayerLoop.objects.SelectMany(o => o.GetComponents<Component>()).Where(c => c.GetType().Name == name)).ToList();
			if (components.Count == 0)
			{
				Console.WriteLine("unknown name: " + name);
			}
			return components;
		}

		/// <summary>
		/// Calls a public method as a button's On Click does; of several overloads, the one whose first
		/// parameter can take arg.
		/// </summary>
		static void Call(string name, string methodName, string arg)
		{
			foreach (Component component in Components(name))
			{
				foreach (MethodInfo method in component.GetType().GetMethods().Where(m => m.Name == methodName))
				{
					ParameterInfo[] parameters = method.GetParameters();
					object[] args = parameters.Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
					if (parameters.Count(p => !p.IsOptional) > (arg == null ? 0 : 1) || (arg != null && (parameters.Length == 0 || !TryRead(arg, parameters[0].ParameterType, out args[0]))))
					{
						continue;
					}
					method.Invoke(component, args);
					return;
				}
			}
			Console.WriteLine("unknown method: " + name + " " + methodName);
		}

		/// <summary>
		/// arg as an int, float, bool or string, or as the component of that type on the object of that name.
		/// </summary>
		static bool TryRead(string text, Type type, out object value)
		{
			value = text;
			if (type == typeof(int) && int.TryParse(text, out int i))
			{
				value = i;
			}
			else if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			{
				value = f;
			}
			else if (type == typeof(bool) && bool.TryParse(text, out bool b))
			{
				value = b;
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				value = PlayerLoop.objects.Where(o => o.name == text).SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
			}
			else if (type != typeof(string))
			{
				return false;
			}
			return value != null;
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// As dragging a slider or typing into a field would.
		/// </summary>
		static void Set(string name, string value)
		{
			foreach (Component component in Components(name))
			{
				if (component is Slider slider)
				{
					slider.value = Number(value);
				}
				else if (component is InputField field)
				{
					field.text = value;
				}
			}
		}

		/// <summary>
		/// A press, a move and a release across the screen, a frame each.
		/// </summary>
		static void Swipe(string direction)
		{
			Vector3 start = new Vector3(400, 400, 0);
			Vector3 move = direction == "left" ? new Vector3(-300, 0, 0) : direction == "right" ? new Vector3(300, 0, 0) : direction == "up" ? new Vector3(0, 300, 0) : new Vector3(0, -300, 0);
			Input.mousePosition = start;
			Input.mouseButtonDown = true;
			PlayerLoop.Frame();
			Input.mousePosition = start + new Vector3(move.x / 2, move.y / 2, 0);
			PlayerLoop.Frame();
			Input.mousePosition = start + move;
			Input.mouseButtonUp = true;
			PlayerLoop.Frame();
		}

		/// <summary>
		/// Without a name, every active Text; with one, that object's state.
		/// </summary>
		static void Show(string name)
		{
			if (name == "")
			{
				foreach (GameObject o in PlayerLoop.objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
				{
					Console.WriteLine(o.name + ": \"" + o.GetComponent<Text>().text + "\"");
				}
				return;
			}
			List<GameObject> found = PlayerLoop.objects.Where(o => o.name == name).ToList();
			if (found.Count == 0)
			{
				Console.WriteLine("unknown name: " + name);
			}
			foreach (GameObject o in found)
			{
				var parts = new List<string> { "active " + o.activeSelf };
				foreach (Component c in o.GetComponents<Component>())
				{
					parts.Add(c is Text t ? "text \"" + t.text + "\""
						: c is InputField f ? "text \"" + f.text + "\""
						: c is Image i ? "colour " + i.color
						: c is Slider s ? "value " + s.value + ", interactable " + s.interactable
						: c is Selectable e ? "interactable " + e.interactable
						: c is CanvasGroup g ? "alpha " + g.alpha + ", interactable " + g.interactable
						: c is Canvas v ? "sortingOrder " + v.sortingOrder
						: c is PagedRect p ? "page " + p.CurrentPage + " of " + p.NumberOfPages
						: c is Animator a ? "trigger " + a.lastTrigger
						: null);
				}
				Console.WriteLine(name + ": " + string.Join(", ", parts.Where(p => p != null)));
			}
		}
	}
}
