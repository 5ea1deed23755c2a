// Stand-in for Unity's object model: objects, components, the transform hierarchy and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		// The object stops at once and is removed, with its children, at the frame's end.
		public static void Destroy (Object o)
		{
			o.destroyed = true;
			Host.doomed.Add((GameObject)o);
		}

		public static void DontDestroyOnLoad (Object o) => ((GameObject)o).kept = true;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform { get; }

		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
			foreach(Type t in types)
			{
				AddComponent(t);
			}
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();
		public void SendMessage (string methodName, SendMessageOptions options) => Send(methodName);

		Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		internal void Send (string methodName, params object[] args)
		{
			foreach(Component c in components.ToList())
			{
				Host.Call(c, methodName, args);
			}
		}

		public static GameObject Find (string path)
		{
			string[] parts = path.Split('/', 2);
			foreach(GameObject o in Host.Live().Where(o => o.name == parts[0]))
			{
				Transform t = parts.Length > 1 ? o.transform.Find(parts[1]) : o.transform;
				if(t)
				{
					return t.gameObject;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) => Debug.Log(message);

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new() { routine = routine, owner = this };
			c.Step();
			if(!c.done)
			{
				Host.routines.Add(c);
			}
			return c;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	// Resumes on a later frame: after a yielded null, once the seconds have passed, or once a
	// yielded coroutine has ended.
	public class Coroutine
	{
		internal IEnumerator routine;
		internal Component owner;
		internal bool done;
		int frame;
		float until;

		internal bool Ready => Host.frame > frame && Time.time >= until && !(routine.Current is Coroutine c && !c.done);

		internal void Step ()
		{
			done = !routine.MoveNext();
			frame = Host.frame;
			until = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	// No scale: a child follows its parent's position and rotation.
	public class Transform : Component
	{
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 TransformDirection (Vector3 direction) => rotation * direction;
		public void LookAt (Transform target, Vector3 worldUp) => rotation = Quaternion.LookRotation(target.position - position, worldUp);
		internal Transform root => parent ? parent.root : this;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform = value;
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent ? parent.rotation * localPosition + parent.position : localPosition;
			set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
		}

		public Quaternion rotation
		{
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Transform Find (string path)
		{
			Transform t = this;
			foreach(string n in path.Split('/'))
			{
				t = t ? Host.objects.Find(o => o && o.transform.parent == t && o.name == n)?.transform : null;
			}
			return t;
		}
	}
}
