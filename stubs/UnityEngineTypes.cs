// Stand-in for the Unity 4 engine (UnityEngine): values, engine services and the built-in components that
// the game's scripts use. Nothing is drawn or simulated; components keep their state for the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float iX, float iY, float iZ)
		{
			x = iX;
			y = iY;
			z = iZ;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 iA, Vector3 iB) { return new Vector3(iA.x + iB.x, iA.y + iB.y, iA.z + iB.z); }
		public static Vector3 operator -(Vector3 iA, Vector3 iB) { return new Vector3(iA.x - iB.x, iA.y - iB.y, iA.z - iB.z); }
		public static Vector3 operator -(Vector3 iA) { return new Vector3(-iA.x, -iA.y, -iA.z); }
		public static Vector3 operator *(Vector3 iA, float iD) { return new Vector3(iA.x * iD, iA.y * iD, iA.z * iD); }
		public static Vector3 operator *(float iD, Vector3 iA) { return iA * iD; }
		public static bool operator ==(Vector3 iA, Vector3 iB) { return (iA - iB).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 iA, Vector3 iB) { return !(iA == iB); }

		public override bool Equals(object iOther)
		{
			return iOther is Vector3 && this == (Vector3)iOther;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float iR, float iG, float iB, float iA)
		{
			r = iR;
			g = iG;
			b = iB;
			a = iA;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float iX, float iY, float iWidth, float iHeight)
		{
			x = iX;
			y = iY;
			width = iWidth;
			height = iHeight;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Vector3 extents { get { return size * 0.5f; } }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Mathf
	{
		public static int CeilToInt(float iValue)
		{
			return (int)Math.Ceiling(iValue);
		}

		public static int RoundToInt(float iValue)
		{
			return (int)Math.Round(iValue);
		}

		public static float Clamp01(float iValue)
		{
			return iValue < 0f ? 0f : (iValue > 1f ? 1f : iValue);
		}
	}

	public static class Random
	{
		private static System.Random generator = new System.Random();

		public static int seed
		{
			set { generator = new System.Random(value); }
		}

		public static float value { get { return (float)generator.NextDouble(); } }

		public static float Range(float iMin, float iMax)
		{
			return iMin + value * (iMax - iMin);
		}

		/// <summary>The maximum is exclusive, as in Unity.</summary>
		public static int Range(int iMin, int iMax)
		{
			return iMax <= iMin ? iMin : generator.Next(iMin, iMax);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None,
		Escape,
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode iKey)
		{
			return GetKeyDown(iKey.ToString());
		}

		public static bool GetKeyDown(string iName)
		{
			return EngineHost.keysDown.Contains(iName.ToLowerInvariant());
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum SystemLanguage
	{
		English,
		Unknown,
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static bool isPlaying { get { return EngineHost.sceneStarted; } }
		public static NetworkReachability internetReachability { get { return EngineHost.reachability; } }
		public static string persistentDataPath { get { return EngineHost.dataPath; } }

		/// <summary>English when the machine's interface language is English.</summary>
		public static SystemLanguage systemLanguage
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown; }
		}

		/// <summary>Ends the run at the end of the frame, after OnApplicationQuit.</summary>
		public static void Quit()
		{
			EngineHost.RequestQuit();
		}
	}

	public static class Resources
	{
		/// <summary>The prefab registered under the path, or null.</summary>
		public static Object Load(string iPath)
		{
			return EngineHost.LoadPrefab(iPath);
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which unloads assets no longer referenced and returns
		/// an operation to wait on.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Debug
	{
		public static void Log(object iMessage)
		{
			Console.WriteLine(iMessage);
		}

		public static void LogError(object iMessage)
		{
			Console.WriteLine("Error: " + iMessage);
		}

		public static void LogException(Exception iException)
		{
			Console.WriteLine("Exception: " + iException);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 and 320 dpi here, whereas Unity reports the real display's values.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 320f; } }
		public static Resolution[] resolutions { get { return new Resolution[] { new Resolution { width = width, height = height } }; } }
	}

	public class Camera : Behaviour
	{
		public float aspect = 16f / 9f;

		/// <summary>
		/// Takes the first active camera, with no check of its tag or its enabled flag. Unity gives
		/// the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return allCameras.Length > 0 ? allCameras[0] : null; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Component component in EngineHost.components)
				{
					if (component is Camera && component.gameObject.activeInHierarchy)
					{
						cameras.Add((Camera)component);
					}
				}
				return cameras.ToArray();
			}
		}
	}

	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		public Bounds bounds { get { return new Bounds { center = transform.position + center, size = size }; } }
	}

	public enum ForceMode
	{
		Acceleration,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>Acceleration: adds the force times the frame's length to the velocity.</summary>
		public void AddForce(Vector3 iForce, ForceMode iMode)
		{
			// The velocity changes at once here, not at the next physics step as in Unity, and the
			// mode argument is never read.
			if (!isKinematic)
			{
				velocity += iForce * Time.deltaTime;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public class AudioClip : Object
	{
		public AudioClip(string iName, float iLength)
		{
			name = iName;
			length = iLength;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		private bool playing;
		private float startTime;

		/// <summary>A clip that does not loop stops when its length has passed.</summary>
		public bool isPlaying
		{
			get { return playing && (loop || clip == null || Time.time < startTime + clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string iText)
		{
			text = iText;
		}

		public string text { get; private set; }
	}

	public class Material : Object
	{
	}

	public class Mesh : Object
	{
	}
}
