/*
 * Compares the world corners of this ad with those of its grandparent holder to tell whether the
 * ad's top edge has scrolled out of view.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollNativeAdHelper : MonoBehaviour 
{
	Vector3[] objectCorners;
	Vector3[] holderCorners;

	public bool visible = true;

	void Awake()
	{
		objectCorners = new Vector3[4];
		holderCorners = new Vector3[4];
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		visible = IsWithinVisibleArea ();


		if (Input.GetKeyDown (KeyCode.B)) 
		{
			gameObject.GetComponent<RectTransform> ().GetWorldCorners (objectCorners);
			gameObject.transform.parent.parent.gameObject.GetComponent<RectTransform> ().GetWorldCorners (holderCorners);
		}
			
	}

	bool IsWithinVisibleArea()
	{
		bool isVisible = false;

		gameObject.GetComponent<RectTransform> ().GetWorldCorners (objectCorners);
		gameObject.transform.parent.parent.gameObject.GetComponent<RectTransform> ().GetWorldCorners (holderCorners);

		// Corner 1 is the top-left. The ad counts as hidden only once its top is at least 6 units
		// above the holder's top, as with 106 against 100.
		if (objectCorners [1].y >= holderCorners [1].y + 6f) 
		{
			isVisible = false;
		} else 
		{
			isVisible = true;
		}

		return isVisible;
	}
}
