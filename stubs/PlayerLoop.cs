// Stand-in for the Unity engine's player loop: scene start (Awake, then Start), frames (FixedUpdate,
// Update, due coroutines and Invoke timers, LateUpdate, then deferred Destroy), pause and quit. The
// host drives it; lifecycle methods are found by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static int frameCount;

		internal class Routine
		{
			public MonoBehaviour behaviour;
			public IEnumerator steps;
			public string method;
			public float resumeAt;
			public int frame;
		}

		/// <summary>
		/// Forgets the scene and the time, and reads the saved preferences again, as a new run would.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			destroyed.Clear();
			routines.Clear();
			frameCount = 0;
			Time.time = 0;
			Application.isPlaying = false;
			Input.acceleration = Vector3.zero;
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Awake on every active object's behaviours, then Start on every enabled one.
		/// </summary>
		public static void Start()
		{
			Application.isPlaying = true;
			List<MonoBehaviour> behaviours = Active();
			behaviours.ForEach(Wake);
			behaviours.ForEach(Ready);
		}

		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = Step;
			Time.time += Step;
			Each("FixedUpdate");
			Each("Update");
			foreach (Routine routine in routines.ToList().Where(r => r.frame < frameCount && Time.time >= r.resumeAt - 0.0001f))
			{
				routines.Remove(routine);
				if (routine.method != null)
				{
					Call(routine.behaviour, routine.method);
				}
				else
				{
					Resume(routine);
				}
			}
			Each("LateUpdate");
			foreach (GameObject gone in destroyed.Distinct().ToList())
			{
				gone.transform.parent?.children.Remove(gone.transform);
				objects.RemoveAll(gone.Hierarchy().ToList().Contains);
			}
			destroyed.Clear();
			Input.EndFrame();
		}

		public static void Pause()
		{
			Active().ForEach(b => Call(b, "OnApplicationPause", true));
		}

		public static void Quit()
		{
			Active().ForEach(b => Call(b, "OnApplicationQuit"));
			Application.isPlaying = false;
		}

		/// <summary>
		/// A component added while playing gets Awake at once.
		/// </summary>
		internal static void AwakeNew(GameObject root)
		{
			if (Application.isPlaying)
			{
				root.GetComponentsInChildren<MonoBehaviour>(false).ToList().ForEach(Wake);
			}
		}

		internal static void Resume(Routine routine)
		{
			if (routine.steps.MoveNext())
			{
				WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
				routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
				routine.frame = frameCount;
				routines.Add(routine);
			}
		}

		static List<MonoBehaviour> Active()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour behaviour in Active().Where(b => b.enabled && b.gameObject.activeInHierarchy))
			{
				Ready(behaviour);
				Call(behaviour, method);
			}
		}

		static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
		}

		static void Ready(MonoBehaviour behaviour)
		{
			Wake(behaviour);
			if (!behaviour.started && behaviour.enabled)
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
		}

		/// <summary>
		/// As in Unity, an exception is written out and the loop goes on.
		/// </summary>
		static void Call(MonoBehaviour behaviour, string name, params object[] args)
		{
			MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}
}
