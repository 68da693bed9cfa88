/*
 * Lazily creates one host GameObject that survives scene loads; if that object is destroyed,
 * Unity's null check makes the getter build a new one.
 */
using UnityEngine;

public class SingletonManager {
	private static GameObject _gameObject = null;
	public static GameObject gameObject {
		get {
			if(_gameObject == null) {
				_gameObject = new GameObject("-SingletonManager");
				Object.DontDestroyOnLoad(_gameObject);
			}
			return _gameObject;
		}
	}
}
