/*
 * Keeps a sound icon in step with SoundManager.soundOn, hiding the icon when soundOn is 1 and
 * showing it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour {

	public GameObject soundIcon;

	// Use this for initialization
	void Start () 
	{
		if (SoundManager.soundOn == 1) 
		{
			soundIcon.SetActive (false);
		} else 
		{
			soundIcon.SetActive (true);
		}
	}

	public void ToogleSound()
	{
		// Toggles first, then reads the new state to set the icon.
		SoundManager.Instance.ToogleSound ();

		if (SoundManager.soundOn == 1) 
		{
			soundIcon.SetActive (false);
		} else 
		{
			soundIcon.SetActive (true);
		}

		SoundManager.Instance.PlaySound ("button");
	}
}
