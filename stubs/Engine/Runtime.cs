// Stand-in for the Unity engine's runtime services (Time, Debug, Application, Resources, Input),
// the attributes, and the components and assets that the game's scripts use (Camera, Collider,
// Renderer, Material, Texture2D, TextAsset, UI Text, UnityEvent, AndroidJavaObject).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message); }
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		/// <summary>This machine is no Android and no iPhone.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string version { get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version.ToString(); } }
	}

	public static class Resources
	{
		/// <summary>The asset that the host put at this path, or null.</summary>
		public static T Load<T>(string path) where T : Object
		{
			Host._resources.TryGetValue(path, out Object asset);
			return asset as T;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>The touches of this frame; the host sets them before it runs the frame.</summary>
		public static Touch[] touches = new Touch[0];
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public readonly RuntimeInitializeLoadType loadType;

		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
		{
			this.loadType = loadType;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public class Texture2D : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

		public void SetTexture(string name, Texture2D value) { _textures[name] = value; }

		public Texture2D GetTexture(string name)
		{
			_textures.TryGetValue(name, out Texture2D value);
			return value;
		}
	}

	public class Renderer : Component
	{
		Material _material;

		/// <summary>As in the engine, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get { return _material ?? (_material = new Material()); }
		}
	}

	/// <summary>A box collider: size at the transform's position and scale.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float near = 0, far = maxDistance;
			Vector3 scale = transform.localScale;
			float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] dir = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] center = { transform.position.x, transform.position.y, transform.position.z };
			float[] half = { size.x * scale.x / 2, size.y * scale.y / 2, size.z * scale.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-6f)
				{
					if (Math.Abs(origin[i] - center[i]) > half[i])
						return false;
					continue;
				}
				float t1 = (center[i] - half[i] - origin[i]) / dir[i];
				float t2 = (center[i] + half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			hitInfo.distance = near;
			hitInfo.point = ray.GetPoint(near);
			return true;
		}
	}

	/// <summary>A plain camera: orthographic, looking straight down from its position.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 1080;
		public int pixelHeight = 1920;

		public static Camera main { get { return FindObjectOfType<Camera>(); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float unitsPerPixel = 2 * orthographicSize / pixelHeight;
			Vector3 p = transform.position;
			var origin = new Vector3(p.x + (position.x - pixelWidth / 2f) * unitsPerPixel, p.y, p.z + (position.y - pixelHeight / 2f) * unitsPerPixel);
			return new Ray(origin, Vector3.down);
		}
	}

	public class AndroidJavaObject
	{
		readonly string _className;

		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		/// <summary>There is no Java side here: the call is only logged.</summary>
		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject " + _className + "." + methodName);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent<T0, T1>
	{
	}
}
