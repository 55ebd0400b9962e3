using UnityEngine;

namespace Framework
{
	/// <summary>
	/// The one component of type T in the scene.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (!_instance)
				{
					_instance = FindObjectOfType<T>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// False once the instance is gone, as during shutdown.
		/// </summary>
		public static bool IsValid
		{
			get { return Instance; }
		}
	}
}
