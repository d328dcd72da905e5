// Stand-in for the Unity engine's player loop: the host's part of the engine, not a Unity API. It starts the
// scene, steps frames of a given length, sends trigger messages, presses keys, holds the prefabs that
// Resources serves, clones objects for Instantiate, and sets the network reachability. Settings:
// GAME_DATA_PATH is the folder that Application.persistentDataPath gives (default: a "game-data" folder in
// the system's temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		private static HashSet<string> pendingKeys = new HashSet<string>();
		internal static HashSet<string> keysDown = new HashSet<string>();
		internal static bool sceneStarted;
		private static bool inFrame;
		private static bool quitRequested;
		private static HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

		public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
		public static bool hasQuit { get; private set; }

		/// <summary>Objects built so far get Awake in creation order.</summary>
		public static void StartScene()
		{
			sceneStarted = true;
			foreach (Component component in components.ToArray())
			{
				if (component.gameObject.activeInHierarchy)
				{
					component.AwakeOnce();
				}
			}
		}

		/// <summary>One frame: Start for new scripts, trigger messages, Update, coroutines, then destruction and quitting.</summary>
		public static void Step(float iDeltaTime)
		{
			Time.deltaTime = iDeltaTime;
			Time.time += iDeltaTime;
			Time.frameCount++;
			keysDown = pendingKeys;
			pendingKeys = new HashSet<string>();
			inFrame = true;
			MonoBehaviour[] scripts = Running();
			foreach (MonoBehaviour script in scripts)
			{
				if (!script.started && IsRunning(script))
				{
					script.started = true;
					script.Send("Start", null);
				}
			}
			SendTriggerMessages();
			foreach (MonoBehaviour script in scripts)
			{
				if (script.started && IsRunning(script))
				{
					script.Send("Update", null);
				}
			}
			foreach (MonoBehaviour script in Running())
			{
				foreach (Coroutine coroutine in script.coroutines.ToArray())
				{
					if (!coroutine.finished && IsRunning(script) && Time.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime - 0.0001f)
					{
						script.Advance(coroutine);
					}
				}
			}
			keysDown.Clear();
			inFrame = false;
			DestroyQueued();
			if (quitRequested)
			{
				Quit();
			}
		}

		/// <summary>Steps frames of 1/60 s until the given game time has passed.</summary>
		public static void Wait(float iSeconds)
		{
			for (int frame = (int)Math.Round(iSeconds * 60f); frame > 0 && !hasQuit; frame--)
			{
				Step(1f / 60f);
			}
		}

		/// <summary>The key reads as pressed during the next frame only.</summary>
		public static void PressKey(string iName)
		{
			pendingKeys.Add(iName.ToLowerInvariant());
		}

		public static void RegisterPrefab(string iPath, GameObject iPrefab)
		{
			prefabs[iPath] = MakePrefab(iPrefab);
		}

		/// <summary>Takes the object out of the scene: it stays inactive and gets no messages.</summary>
		public static GameObject MakePrefab(GameObject iObject)
		{
			iObject.isPrefab = true;
			return iObject;
		}

		internal static Object LoadPrefab(string iPath)
		{
			Object prefab;
			prefabs.TryGetValue(iPath, out prefab);
			return prefab;
		}

		public static void SetReachability(NetworkReachability iReachability)
		{
			reachability = iReachability;
		}

		public static void Pause(bool iPause)
		{
			foreach (MonoBehaviour script in Running())
			{
				if (script.awoken)
				{
					script.Send("OnApplicationPause", iPause);
				}
			}
		}

		internal static void RequestQuit()
		{
			if (inFrame)
			{
				quitRequested = true;
			}
			else
			{
				Quit();
			}
		}

		/// <summary>Sends OnApplicationQuit and ends the run.</summary>
		public static void Quit()
		{
			quitRequested = false;
			if (hasQuit)
			{
				return;
			}
			hasQuit = true;
			foreach (MonoBehaviour script in Running())
			{
				if (script.awoken)
				{
					script.Send("OnApplicationQuit", null);
				}
			}
		}

		/// <summary>Destroys every object and returns to a new, unstarted scene.</summary>
		public static void Reset()
		{
			destroyQueue.AddRange(objects);
			DestroyQueued();
			objects.Clear();
			components.Clear();
			prefabs.Clear();
			pendingKeys.Clear();
			sceneStarted = false;
			hasQuit = false;
			quitRequested = false;
			reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
		}

		/// <summary>
		/// A trigger's scripts get OnTriggerEnter in the first frame that a body (a collider with a Rigidbody)
		/// meets its bounds, and OnTriggerStay in each frame while they meet.
		/// </summary>
		private static void SendTriggerMessages()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Component component in components)
			{
				if (component is Collider && component.gameObject.activeInHierarchy)
				{
					colliders.Add((Collider)component);
				}
			}
			HashSet<KeyValuePair<Collider, Collider>> current = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider trigger in colliders.FindAll(c => c.isTrigger))
			{
				foreach (Collider body in colliders)
				{
					if (body != trigger && body.rigidbody != null && Meet(trigger.bounds, body.bounds))
					{
						KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(trigger, body);
						current.Add(pair);
						// Only the trigger's object gets the message, and no OnTriggerExit is ever
						// sent, unlike Unity, which also messages the other collider's object and
						// sends OnTriggerExit when they part; here the body itself must carry the
						// Rigidbody, while Unity accepts one on either side.
						trigger.gameObject.SendMessage(overlaps.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", body);
					}
				}
			}
			overlaps = current;
		}

		private static bool Meet(Bounds iA, Bounds iB)
		{
			Vector3 distance = iA.center - iB.center;
			Vector3 reach = iA.extents + iB.extents;
			// Meeting is tested on axis-aligned bounds, with touching edges counted, unlike Unity,
			// which tests the colliders' actual shapes.
			return Math.Abs(distance.x) <= reach.x && Math.Abs(distance.y) <= reach.y && Math.Abs(distance.z) <= reach.z;
		}

		private static MonoBehaviour[] Running()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component component in components)
			{
				if (component is MonoBehaviour && component.gameObject.activeInHierarchy)
				{
					scripts.Add((MonoBehaviour)component);
				}
			}
			return scripts.ToArray();
		}

		private static bool IsRunning(MonoBehaviour iScript)
		{
			return iScript.awoken && iScript.enabled && !iScript.isDestroyed && iScript.gameObject.activeInHierarchy;
		}

		internal static IEnumerable<Component> InHierarchy(GameObject iRoot)
		{
			List<Component> found = new List<Component>(iRoot.components);
			foreach (Transform child in iRoot.transform.children.ToArray())
			{
				found.AddRange(InHierarchy(child.gameObject));
			}
			return found;
		}

		private static void DestroyQueued()
		{
			while (destroyQueue.Count > 0)
			{
				Object target = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (target.isDestroyed)
				{
					continue;
				}
				GameObject gameObject = target as GameObject;
				List<Component> doomed = gameObject != null ? new List<Component>(InHierarchy(gameObject)) : new List<Component> { (Component)target };
				foreach (Component component in doomed)
				{
					MonoBehaviour script = component as MonoBehaviour;
					if (script != null)
					{
						script.StopAllCoroutines();
						if (script.awoken)
						{
							script.Send("OnDestroy", null);
						}
					}
				}
				if (gameObject != null && gameObject.transform.parent != null)
				{
					gameObject.transform.parent.children.Remove(gameObject.transform);
				}
				if (gameObject == null)
				{
					doomed[0].gameObject.components.Remove(doomed[0]);
				}
				foreach (Component component in doomed)
				{
					component.isDestroyed = true;
					components.Remove(component);
					if (component is Transform)
					{
						component.gameObject.isDestroyed = true;
						objects.Remove(component.gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Clones a GameObject (or a component's GameObject) with its children and components. Public and
		/// [SerializeField] fields are copied, and references into the cloned hierarchy point at the clone.
		/// </summary>
		internal static Object Clone(Object iOriginal, Vector3? iPosition)
		{
			Component originalComponent = iOriginal as Component;
			GameObject original = originalComponent != null ? originalComponent.gameObject : (GameObject)iOriginal;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneObject(original, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			if (iPosition.HasValue)
			{
				copy.transform.position = iPosition.Value;
			}
			if (sceneStarted)
			{
				foreach (Component component in InHierarchy(copy))
				{
					if (component.gameObject.activeInHierarchy)
					{
						component.AwakeOnce();
					}
				}
			}
			return originalComponent != null ? map[originalComponent] : copy;
		}

		private static GameObject CloneObject(GameObject iOriginal, Dictionary<Object, Object> iMap)
		{
			GameObject copy = new GameObject(iOriginal.name);
			copy.SetActiveFlag(iOriginal.activeSelf);
			iMap[iOriginal] = copy;
			foreach (Component component in iOriginal.components)
			{
				Component copied = component is Transform ? copy.transform : (Component)Activator.CreateInstance(component.GetType(), true);
				if (!(component is Transform))
				{
					copied.Attach(copy);
				}
				iMap[component] = copied;
			}
			foreach (Transform child in iOriginal.transform.children)
			{
				GameObject childCopy = CloneObject(child.gameObject, iMap);
				childCopy.transform.SetParentKeepLocal(copy.transform);
			}
			return copy;
		}

		private static void CopyFields(Object iFrom, Object iTo, Dictionary<Object, Object> iMap)
		{
			for (Type type = iFrom.GetType(); type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (serialized && !field.IsNotSerialized && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						field.SetValue(iTo, MapValue(field.GetValue(iFrom), iMap));
					}
				}
			}
		}

		private static object MapValue(object iValue, Dictionary<Object, Object> iMap)
		{
			Object reference = iValue as Object;
			Object mapped;
			if (reference != null && iMap.TryGetValue(reference, out mapped))
			{
				return mapped;
			}
			Array array = iValue as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(MapValue(copy.GetValue(i), iMap), i);
				}
				return copy;
			}
			// Other reference values, such as a List or Dictionary, end up shared by original and
			// clone, unlike Unity's Instantiate, which gives serialized lists their own copies;
			// arrays get a shallow copy with their elements mapped.
			return iValue;
		}
	}
}
