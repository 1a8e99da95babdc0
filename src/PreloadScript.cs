/*
 * Waits 2.5 seconds, then loads the scene named in nextScene, or Splash if it was never set.
 */
using UnityEngine;

public class PreloadScript : MonoBehaviour {

	public static string nextScene;

	void Start()
	{
		if (nextScene == null)
			nextScene = "Splash";
		Invoke("LoadLevel", 2.5f);
	}

	void LoadLevel()
	{
		Application.LoadLevel(nextScene);
	}
}
