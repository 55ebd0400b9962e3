using UnityEngine;

namespace BRIBEVEL.Core
{
	/// <summary>
	/// A manager that makes its own GameObject the first time Create is called, and keeps it
	/// across scenes.
	/// </summary>
	public class AutoCreateManager<T> : MonoBehaviour where T : AutoCreateManager<T>
	{
		private static T m_instance;

		public static T Instance
		{
			get { return m_instance; }
		}

		public static void Create()
		{
			if (m_instance)
			{
				return;
			}

			m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			DontDestroyOnLoad(m_instance.gameObject);
		}
	}
}
