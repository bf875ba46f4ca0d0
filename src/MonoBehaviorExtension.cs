using System;
using System.Collections;
using UnityEngine;
public static class MonoBehaviorExtensions
{
	/// <summary>
	/// This extension adds an easy way to show an Exception if a monobeahvior extension of a class is not properly set self
	/// </summary>
	/// <param name="obj"></param>
	/// <returns></returns>
	public static Exception NotSetException(this MonoBehaviour obj)
    {
        // nameof(obj) always gives the literal "obj", not the component's type name.
        return new Exception(string.Format("No Data set for {0}. Please check, if {0} is populated in GameDesignData under Settings Prefab.", nameof(obj)));
    }

	/// <summary>
	/// An own coroutine for debugging reasons
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="obj"></param>
	/// <param name="coroutine"></param>
	/// <returns></returns>
	public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
	{
		var coroutineObject = new Coroutine<T>();
		coroutineObject.coroutine = obj.StartCoroutine(coroutineObject.InternalRoutine(coroutine));
		return coroutineObject;
	}

	/// <summary>
	/// Stops a coroutine started with StartCoroutine&lt;T&gt;
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="coroutineObject"></param>
	public static void StopCoroutine<T>(this MonoBehaviour obj, Coroutine<int> coroutineObject)
	{
		obj.StopCoroutine(coroutineObject.coroutine);
	}

}

public class Coroutine<T>
{
	private T returnVal;
	private Exception e;

	public UnityEngine.Coroutine coroutine;
	private bool isCancelled;

	private bool running;
	public bool Running
	{
		get
		{
			return running;
		}
	}

	private bool finished;
	public bool Finished
	{
		get
		{
			return finished;
		}
	}

	/// <summary>
	/// Rethrows a stored cancel or inner exception. Before completion it returns default(T).
	/// </summary>
	public T Value
	{
		get
		{
			if (e!= null)
				throw e;
			return returnVal;
		}
	}

	/// <summary>
	/// Only flags the wrapper as stopped. The Unity coroutine itself keeps its state until the loop
	/// next checks running.
	/// </summary>
	public void Kill()
	{
		running = false;
		finished = true;
		coroutine = null;
	}

	public void Cancel()
	{
		isCancelled = true;
	}

	public IEnumerator InternalRoutine(IEnumerator coroutine)
	{
		running = true;
		finished = !running;
		// One frame passes before the inner routine first advances.
		yield return null;
		while (running)
		{
			if (isCancelled)
			{
				e = new CoroutineCancelledException();
				running = false;
				finished = true;
				yield break;
			}

			try
			{
				if (!coroutine.MoveNext())
				{
					finished = true;
					running = false;
					yield break;
				}
			}
			catch (Exception e)
			{
				this.e = e;
				Debug.LogError(e);
				running = false;
				finished = true;
				yield break;
			}

			// The first yield of type T ends the routine. Finished stays false in that case, so
			// callers should check Value rather than Finished.
			var yielded = coroutine.Current;

			if (yielded is Coroutine<T>)
			{
				yield return (yielded as Coroutine<T>).coroutine;
			}
			else if (yielded != null && yielded is T)
			{
				returnVal = ((T)yielded);
				yield break;
			}
			else
			{
				yield return coroutine.Current;
			}
		}
	}
}

public class CoroutineCancelledException : Exception
{
	public CoroutineCancelledException() : base("Coroutine was cancelled")
	{
	}
}
