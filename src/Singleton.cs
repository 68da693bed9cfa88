/*
 * Generic base for components that need one reachable instance, created on demand on a shared
 * persistent object.
 */
using UnityEngine;
using System.Collections;

public class Singleton<T> : MonoBehaviour where T : class
{

	protected static T _instance;


	public Singleton() {
		// Each construction overwrites the static reference, so the most recently created instance
		// wins.
		_instance = this as T;
	}

	public static T Instance {
		get {
			// Compared as a UnityEngine.Object, so a destroyed component counts as missing.
			if((_instance as Object) == null)
			_instance = SingletonManager.gameObject.AddComponent(typeof(T)) as T;
			return _instance;
		}
	}
	public static void Instantiate() {
		_instance = Instance;
	}

	public void ExecuteAfterCoroutine (IEnumerator coroutine, System.Action action)
	{
		StartCoroutine(ExecuteAfterCoroutineActual(coroutine, action));
	}

	public IEnumerator ExecuteAfterCoroutineActual (IEnumerator coroutine, System.Action action)
	{
		// Yielding on the started coroutine suspends until it completes, so action runs only
		// afterwards.
		yield return StartCoroutine(coroutine);
		action();
	}



}
