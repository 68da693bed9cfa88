using UnityEngine;

/// <summary>
/// The loading screen; levelName loads the scene it is given.
/// </summary>
public class Loading : MonoBehaviour {

	public void levelName(string name)
	{
		Application.LoadLevel(name);
	}
}
