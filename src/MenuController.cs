/*
 * Moves the player between scenes by setting PreloadScript.nextScene and then loading
 * PreloadScene, which loads that target itself. On the select menu, SelectSalon must run before
 * LoaddSalon, because SelectSalon stores the salon index that LoadSalonWithDelay later turns into
 * a scene. Voice prompts and scene loads are delayed one second with Invoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour 
{
	/// <summary>
	/// Stays -1 until SelectSalon runs. With -1 or any value outside 0–2, LoadSalonWithDelay loads
	/// nothing.
	/// </summary>
	public int salonToLoad = -1;
	public GameObject skinSelectPanel;
	public GameObject salonSleectionHolder;
	public GameObject menuButton;
	public bool menuOpen;

	// Use this for initialization
	public void Start () 
	{
		if(Application.loadedLevelName == "SelectMenu")
		{
			SoundManager.Instance.PlaySound ("chose");
		}
	}

	public void LoadSelectMenu()
	{
		SoundManager.Instance.PlaySound ("button");

		// Every transition goes through PreloadScene, so the static field must be set before that
		// scene loads.
		PreloadScript.nextScene = "SelectMenu";
		Application.LoadLevel("PreloadScene");
	}

	public void LoadHome()
	{
		SoundManager.Instance.PlaySound ("button");

		PreloadScript.nextScene = "HomeScreen";
		Application.LoadLevel("PreloadScene");
	}

	//// --------- Select Menu ---------
	///
	public void OpenSkinSleection()
	{

		SoundManager.Instance.PlaySound ("button");

		// Invoke finds the method by its name, so renaming OpenSkinSelectionWithDelay would
		// silently stop the panel swap.
		Invoke("OpenSkinSelectionWithDelay",1f);
	}

	void OpenSkinSelectionWithDelay()
	{
		salonSleectionHolder.SetActive (false);
		skinSelectPanel.SetActive (true);
	}

	public void SelectSalon(int index)
	{
		SoundManager.Instance.PlaySound ("button");

		salonToLoad = index;

		// Index 0, 1 and 2 mean spa, face paint and dress up, both here and in the two load
		// switches.
		GlobalVariables.Instance.mode = index;

		switch(index)
		{
		case 0:
			SoundManager.Instance.PlaySound ("beauty");
			break;
		case 1:
			SoundManager.Instance.PlaySound ("paint");
			break;
		case 2:
			SoundManager.Instance.PlaySound ("dress");
			break;
		}
			
		Invoke ("PlayPickGirl", 1f);
	}

	void PlayPickGirl()
	{
		SoundManager.Instance.PlaySound ("pick");
	}

	public void LoaddSalon(int index)
	{
		SoundManager.Instance.PlaySound ("button");

		GlobalVariables.Instance.skin = index;
		GlobalVariables.Instance.ResetGirlSettings ();

		// The delayed method reads salonToLoad, not this index, because this index is the skin.
		Invoke ("LoadSalonWithDelay",1f);

	}

	void LoadSalonWithDelay()
	{
		switch(salonToLoad)
		{
		case 0:
			PreloadScript.nextScene = "SpaSalon";
			Application.LoadLevel("PreloadScene");
			break;
		case 1:
			PreloadScript.nextScene = "FacePaintSalon";
			Application.LoadLevel("PreloadScene");
			break;
		case 2:
			PreloadScript.nextScene = "DressUp";
			Application.LoadLevel("PreloadScene");
			break;
		}
	}

	//// --------- During the makeup ---------
	///
	public void LoaddSalonFromFinal(int index)
	{
		SoundManager.Instance.PlaySound ("button");


		// Unlike LoaddSalon, this loads at once from the given index and leaves salonToLoad and
		// GlobalVariables unchanged.
		switch(index)
		{
		case 0:
			PreloadScript.nextScene = "SpaSalon";
			Application.LoadLevel("PreloadScene");
			break;
		case 1:
			PreloadScript.nextScene = "FacePaintSalon";
			Application.LoadLevel("PreloadScene");
			break;
		case 2:
			PreloadScript.nextScene = "DressUp";
			Application.LoadLevel("PreloadScene");
			break;
		}
	}

	public void LoadFinalScreen()
	{
		SoundManager.Instance.PlaySound ("button");
		PreloadScript.nextScene = "FinalScreen";
		Application.LoadLevel("PreloadScene");
	}

	public void ToogleMenuButtonIcon()
	{
		// Child 0 is shown while the menu is closed and child 1 while it is open, so the button
		// needs at least two children.
		menuOpen = (menuOpen == false);

		if (menuOpen) 
		{
			menuButton.transform.GetChild (0).gameObject.SetActive(false);
			menuButton.transform.GetChild (1).gameObject.SetActive(true);
		} else 
		{
			menuButton.transform.GetChild (0).gameObject.SetActive(true);
			menuButton.transform.GetChild (1).gameObject.SetActive(false);
		}
	}

	public void PlayParticleSystem(GameObject particleObject)
	{
		particleObject.GetComponent<ParticleSystem> ().Play (true);
		// Play(true) also starts child systems, and emission is then switched on in case it was
		// off.
		particleObject.GetComponent<ParticleSystem> ().enableEmission = true;
	}
}
