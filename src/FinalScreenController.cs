/*
 * Shows the finished look on a background picked by name from Resources/Backgrounds and reports
 * game finish to AndroidInterface at Start. CircleBackgrounds steps through the names with
 * wrap-around, and StopBlink and PlayBlink switch the Animator on girlModel's first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenController : MonoBehaviour {

	public string[] backgrounds;
	public GameObject background;
	public int currentBg;
	public bool doingWork;

	public GameObject girlModel;
	// Use this for initialization
	void Start () {
		LoadBg(currentBg);
		SingletonMonoBehaviour<AndroidInterface>.Instance.GameFinish ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadBg(int index)
	{
		Sprite wantedSprite = Resources.Load<Sprite> ("Backgrounds/" + backgrounds [index]);
		background.GetComponent<Image> ().sprite = wantedSprite;
	}

	public void CircleBackgrounds()
	{
		SoundManager.Instance.PlaySound ("button");
		currentBg += 1;
		// Wraps past the last name; with 3 names, index 2 goes back to 0.
		if (currentBg >= backgrounds.Length) {
			currentBg = 0;
		}
		LoadBg (currentBg);
		SoundManager.Instance.PlaySound ("action");
	}

	public void StopBlink()
	{
		girlModel.transform.GetChild (0).gameObject.GetComponent<Animator> ().enabled = false;
	}
	public void PlayBlink()
	{
		girlModel.transform.GetChild (0).gameObject.GetComponent<Animator> ().enabled = true;
	}
}
