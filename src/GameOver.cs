/*
 * Component exposing one public GameController reference, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameOver : MonoBehaviour {
	public GameController GameC;
}
