using System;
using System.Collections;
using UnityEngine;

namespace Framework
{
	/// <summary>
	/// A routine run as a coroutine. Yield it to wait until the routine ends; Result is the last
	/// T that the routine yielded.
	/// </summary>
	public class Task<T> : CustomYieldInstruction
	{
		public T Result { get; private set; }

		public bool IsDone { get; private set; }

		public override bool keepWaiting
		{
			get { return !IsDone; }
		}

		internal IEnumerator Run(IEnumerator routine)
		{
			while (true)
			{
				object current;
				try
				{
					if (!routine.MoveNext())
					{
						break;
					}
					current = routine.Current;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}

				if (current is T result)
				{
					Result = result;
				}
				yield return current;
			}
			IsDone = true;
		}
	}

	public static class TaskExtensions
	{
		public static Task<T> StartTask<T>(this MonoBehaviour owner, IEnumerator routine)
		{
			var task = new Task<T>();
			owner.StartCoroutine(task.Run(routine));
			return task;
		}
	}
}
