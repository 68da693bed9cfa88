/*
 * Gives GameControllerSingleton the shared behaviour of the generic Singleton base.
 */
using UnityEngine;

public class GameControllerSingleton : Singleton<GameControllerSingleton> {
	
}
