// Stand-in for the Unity 4 engine (UnityEngine): objects, components and the frame-by-frame life cycle
// that the game's scripts are written against. No renderer and no physics simulation: the host's part
// (EngineHost) starts the scene, steps frames and sends trigger messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		private static int nextID;
		private readonly int instanceID = ++nextID;
		internal bool isDestroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object iObject)
		{
			return !ReferenceEquals(iObject, null) && !iObject.isDestroyed;
		}

		public static bool operator ==(Object iA, Object iB)
		{
			bool aNull = !(bool)iA;
			bool bNull = !(bool)iB;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(iA, iB);
		}

		public static bool operator !=(Object iA, Object iB)
		{
			return !(iA == iB);
		}

		public override bool Equals(object iOther)
		{
			return ReferenceEquals(this, iOther);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>Takes effect at the end of the frame, when OnDestroy is sent.</summary>
		public static void Destroy(Object iObject)
		{
			if (iObject)
			{
				EngineHost.destroyQueue.Add(iObject);
			}
		}

		public static Object Instantiate(Object iOriginal)
		{
			return EngineHost.Clone(iOriginal, null);
		}

		/// <summary>
		/// The rotation is ignored here, unlike Unity, which gives the copy that rotation. The
		/// stub's Quaternion carries no values.
		/// </summary>
		public static Object Instantiate(Object iOriginal, Vector3 iPosition, Quaternion iRotation)
		{
			return EngineHost.Clone(iOriginal, iPosition);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		private bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string iName)
		{
			name = iName;
			EngineHost.objects.Add(this);
			AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return active && !isPrefab && !isDestroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		internal void SetActiveFlag(bool iActive)
		{
			active = iActive;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type iType)
		{
			Component component = (Component)Activator.CreateInstance(iType, true);
			component.Attach(this);
			if (EngineHost.sceneStarted && activeInHierarchy)
			{
				component.AwakeOnce();
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)component;
				}
			}
			return null;
		}

		/// <summary>The first active object with this name, or null.</summary>
		public static GameObject Find(string iName)
		{
			// Only whole names are matched here. Unity's Find also accepts a slash-separated path
			// through the hierarchy, and this loop does not follow one.
			foreach (GameObject gameObject in EngineHost.objects)
			{
				if (gameObject.name == iName && gameObject.activeInHierarchy)
				{
					return gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Activating wakes components that never got Awake; deactivating stops the coroutines below.
		/// </summary>
		public void SetActive(bool iActive)
		{
			active = iActive;
			foreach (Component component in EngineHost.InHierarchy(this))
			{
				if (!iActive && component is MonoBehaviour)
				{
					((MonoBehaviour)component).StopAllCoroutines();
				}
				if (iActive && EngineHost.sceneStarted && component.gameObject.activeInHierarchy)
				{
					component.AwakeOnce();
				}
			}
		}

		public void SendMessage(string iMethodName)
		{
			SendMessage(iMethodName, null);
		}

		/// <summary>
		/// A method name that no component has is skipped silently here. Unity's default
		/// SendMessage logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string iMethodName, object iValue)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
				{
					((MonoBehaviour)component).Send(iMethodName, iValue);
				}
			}
		}
	}

	public class Component : Object
	{
		private GameObject owner;
		internal bool awoken;
		internal bool started;

		internal void Attach(GameObject iOwner)
		{
			owner = iOwner;
			owner.components.Add(this);
			EngineHost.components.Add(this);
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }

		public override string name
		{
			get { return owner == null ? base.name : owner.name; }
			set { if (owner == null) { base.name = value; } else { owner.name = value; } }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		internal void AwakeOnce()
		{
			if (!awoken)
			{
				awoken = true;
				if (this is MonoBehaviour)
				{
					((MonoBehaviour)this).Send("Awake", null);
				}
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		[SerializeField] private Vector3 local;
		[SerializeField] private Vector3 scale = Vector3.one;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		internal void SetParentKeepLocal(Transform iParent)
		{
			parentTransform = iParent;
			iParent.children.Add(this);
		}

		/// <summary>The parent's position plus the local position.</summary>
		public Vector3 position
		{
			// Only the parent's position is added here, and the parent's rotation and scale are
			// ignored. Unity applies the parent's full transform.
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
				if (EngineHost.sceneStarted && gameObject.activeInHierarchy)
				{
					gameObject.SetActive(true);
				}
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool finished;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float iSeconds)
		{
			seconds = iSeconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal static MethodInfo FindMethod(Type iType, string iName)
		{
			string key = iType.FullName + "." + iName;
			MethodInfo method;
			if (!methodCache.TryGetValue(key, out method))
			{
				for (Type type = iType; method == null && type != null; type = type.BaseType)
				{
					foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == iName && candidate.GetParameters().Length <= 1)
						{
							method = candidate;
							break;
						}
					}
				}
				methodCache[key] = method;
			}
			return method;
		}

		internal object Send(string iName, object iValue)
		{
			MethodInfo method = FindMethod(GetType(), iName);
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { iValue });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		public static void print(object iMessage)
		{
			Debug.Log(iMessage);
		}

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			return Begin(iRoutine, null);
		}

		public Coroutine StartCoroutine(string iMethodName)
		{
			return StartCoroutine(iMethodName, null);
		}

		public Coroutine StartCoroutine(string iMethodName, object iValue)
		{
			MethodInfo method = FindMethod(GetType(), iMethodName);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + iMethodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { iValue });
			return Begin(routine, iMethodName);
		}

		private Coroutine Begin(IEnumerator iRoutine, string iMethodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.routine = iRoutine;
			coroutine.methodName = iMethodName;
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal void Advance(Coroutine iCoroutine)
		{
			bool more;
			try
			{
				more = iCoroutine.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				iCoroutine.finished = true;
				coroutines.Remove(iCoroutine);
				return;
			}
			WaitForSeconds wait = iCoroutine.routine.Current as WaitForSeconds;
			iCoroutine.resumeTime = wait == null ? 0f : Time.time + wait.seconds;
			iCoroutine.resumeFrame = Time.frameCount + 1;
		}

		public void StopCoroutine(string iMethodName)
		{
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.methodName == iMethodName)
				{
					coroutine.finished = true;
					coroutines.Remove(coroutine);
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in coroutines)
			{
				coroutine.finished = true;
			}
			coroutines.Clear();
		}

	}
}
