// Stand-in for Unity's systems: time, input, screen, cameras, settings, text, log, plain box
// physics, animator parameters and audio that prints a line for each sound it starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeSinceLevelLoad, timeScale = 1;
	}

	public enum KeyCode
	{
		Space, Escape, Alpha1, Alpha2, Alpha3, A, D, S, F1, F2, F3, F4, F5
	}

	// Keys and buttons are held by name; Down and Up are true on the frame the state changes.
	public static class Input
	{
		internal static HashSet<string> held = new(), prev = new();
		internal static Dictionary<string, float> axes = new();
		public static Vector3 mousePosition { get; internal set; }
		public static float GetAxis (string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButton (string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown (string buttonName) => held.Contains(buttonName) && !prev.Contains(buttonName);
		public static bool GetButtonUp (string buttonName) => !held.Contains(buttonName) && prev.Contains(buttonName);
		public static bool GetKey (KeyCode key) => GetButton(key.ToString());
		public static bool GetKeyDown (KeyCode key) => GetButtonDown(key.ToString());
	}

	public struct Resolution
	{
		public int width, height;
	}

	// A new size applies at the next frame; fullscreen takes the display's size.
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static Resolution currentResolution = new() { width = 1920, height = 1080 };
		static (int width, int height, bool full)? asked;

		public static void SetResolution (int width, int height, bool fullscreen) => asked = (width, height, fullscreen);

		internal static void Apply ()
		{
			if(asked is (int w, int h, bool full))
			{
				fullScreen = full;
				width = full ? currentResolution.width : w;
				height = full ? currentResolution.height : h;
				asked = null;
			}
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}

	public class Camera : Behaviour
	{
		public Rect rect = new(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public int cullingMask = -1;
		public float farClipPlane = 1000, depth;
		public static Camera main => Host.Live().FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel (int index) => level = index;
		public static int GetQualityLevel () => level;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static event Action quitting;
		public static void Quit () => quitting?.Invoke();
	}

	public class Material : Object
	{
		public Color color;
		Dictionary<string, float> floats = new();
		public void SetFloat (string name, float value) => floats[name] = value;
		public float GetFloat (string name) => floats.GetValueOrDefault(name);
	}

	public class GUIText : Behaviour
	{
		public string text;
		public Material material = new();
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine(message);
		public static void LogWarning (object message) => Console.WriteLine("Warning: " + message);
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Above = 2,
		Below = 4
	}

	// An axis-aligned box around the object's position.
	public class Collider : Component
	{
		public Vector3 center, size = Vector3.one;
		public bool isTrigger;
		internal Vector3 Min => transform.position + center - size / 2;
		internal Vector3 Max => transform.position + center + size / 2;
		internal bool Overlaps (Collider c)
		{
			Vector3 min = Min, max = Max, otherMin = c.Min, otherMax = c.Max;
			return Enumerable.Range(0, 3).All(i => min[i] < otherMax[i] && otherMin[i] < max[i]);
		}

		public bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			float near = 0, far = maxDistance;
			Vector3 min = Min, max = Max;
			for(int i = 0; i < 3 && near <= far; i++)
			{
				float a = (min[i] - ray.origin[i]) / ray.direction[i], b = (max[i] - ray.origin[i]) / ray.direction[i];
				if(float.IsNaN(a) || float.IsNaN(b))
				{
					return Fail(out hit);
				}
				near = MathF.Max(near, MathF.Min(a, b));
				far = MathF.Min(far, MathF.Max(a, b));
			}
			hit = new RaycastHit { point = ray.origin + ray.direction * near };
			return near <= far || Fail(out hit);
		}

		static bool Fail (out RaycastHit hit)
		{
			hit = default;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
	}

	// Its position is its feet and it is 2 high. A move stops on the top of a solid box below
	// and under one above; nothing stops it sideways, nor its own object's boxes.
	public class CharacterController : Component
	{
		public CollisionFlags collisionFlags;
		public bool isGrounded => (collisionFlags & CollisionFlags.Below) != 0;

		public CollisionFlags Move (Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			collisionFlags = CollisionFlags.None;
			foreach(Collider b in Host.Parts().OfType<Collider>().Where(b => !b.isTrigger && b.transform.root != transform.root))
			{
				Vector3 min = b.Min, max = b.Max;
				if(to.x < min.x || to.x > max.x || to.z < min.z || to.z > max.z)
				{
					continue;
				}
				if(motion.y <= 0 && from.y >= max.y - 1e-3f && to.y <= max.y)
				{
					to.y = max.y;
					collisionFlags |= CollisionFlags.Below;
				}
				if(motion.y > 0 && from.y + 2 <= min.y + 1e-3f && to.y + 2 >= min.y)
				{
					to.y = min.y - 2;
					collisionFlags |= CollisionFlags.Above;
				}
			}
			transform.position = to;
			return collisionFlags;
		}
	}

	// Keeps its parameters by name, without damping, for the host to read.
	public class Animator : Behaviour
	{
		Dictionary<string, float> values = new();
		public void SetFloat (string name, float value) => values[name] = value;
		public void SetFloat (string name, float value, float dampTime, float deltaTime) => values[name] = value;
		public void SetInteger (string name, int value) => values[name] = value;
		public void SetBool (string name, bool value) => values[name] = value ? 1 : 0;
		public void SetTrigger (string name) => values[name] = 1;
		public float GetFloat (string name) => values.GetValueOrDefault(name);
		public int GetInteger (string name) => (int)GetFloat(name);
		public bool GetBool (string name) => GetFloat(name) != 0;
	}

	public class AudioClip : Object
	{
		public int samples, frequency;

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new() { name = name, samples = lengthSamples, frequency = frequency };
	}

	// The speaker: each sound started prints a line.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		public int timeSamples;

		public void PlayOneShot (AudioClip sound, float volume) => Debug.Log($"{gameObject.name} plays {sound?.name} at volume {volume:F2}");

		public void Play ()
		{
			isPlaying = true;
			PlayOneShot(clip, 1);
		}

		public void Stop ()
		{
			isPlaying = false;
			timeSamples = 0;
		}

		internal void Advance (float seconds)
		{
			if(!isPlaying || !clip)
			{
				return;
			}
			timeSamples += (int)MathF.Round(clip.frequency * seconds);
			if(timeSamples >= clip.samples && loop)
			{
				timeSamples %= clip.samples;
			}
			else if(timeSamples >= clip.samples)
			{
				Stop();
			}
		}
	}
}
