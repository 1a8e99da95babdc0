/*
 * Drives menus, pop-ups, scene changes and the hardware back key for whichever scene it sits in.
 * Pop-ups are Menu objects listed in disabledObjects: they are hidden in Start, opened by
 * ShowPopUpMenu and closed through the HidePopUp coroutine, which waits for the close animation.
 * On Escape, open pop-ups are closed first; only when none was open does the back key act on the
 * current scene, by stepping back through that scene's open panels and then loading the previous
 * scene through PreloadScene. The message and dialog helpers fill the same PopUpMessage object
 * under this transform before showing it.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;

public class MenuManager : MonoBehaviour
{
    public Menu currentMenu;
    Menu currentPopUpMenu;
    /// <summary>
    /// Pop-up panels; each must carry a Menu component because the back key reads its IsOpen.
    /// </summary>
    public GameObject[] disabledObjects;

    public bool canExit;
    public GameObject[] nativeAdsHolders;
    public GameObject[] nativeAdsinScrolls;

    public GameObject contactUs;

    // Use this for initialization
    void Start()
    {
        // The contact button is only touched in HomeScreen, so other scenes may leave contactUs
        // unassigned.
        if (Application.loadedLevelName == "HomeScreen")
        {
            contactUs.SetActive(AndroidInterface.contactUsControl);    
        }

        if (disabledObjects != null)
        {
            for (int i = 0; i < disabledObjects.Length; i++)
            {
                disabledObjects[i].SetActive(false);
            }            
        }
    }

    // Update is called once per frame
    void Update()
    {
        HandleHardwareBack();

        // Pressing B opens the message pop-up with the video-unavailable text.
        if (Input.GetKeyDown(KeyCode.B))
        {
            ShowPopUpMessage("Video not available", "Video is not available, please try again later.");
        }
    }

    public void PlayButtonClick()
    {
        SoundManager.Instance.PlaySound("button");
    }

    public void HandleHardwareBack()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Set when the back press closed at least one pop-up, so that press goes no further.
            int popUpClosed = 0;

            // Runs from last to first and closes every open pop-up in the array, not just one.
            for (int i = disabledObjects.Length - 1; i >= 0; i--)
            {
                if (disabledObjects[i].GetComponent<Menu>().IsOpen)
                {
                    popUpClosed = 1;
                    ClosePopUpMenu(disabledObjects[i]);
                }
            }

            // Each scene steps back one level per press: first an open item list, then visible
            // menu buttons, and only after that the previous scene.
            switch (Application.loadedLevelName)
            {
                case "HomeScreen":

                    // On the home screen, a back press either quits or calls ShowCMSInterstitial,
                    // depending on canExit.
                    if (popUpClosed == 0)
                    {
                        if (canExit == false)
                        {
                            ShowCMSInterstitial();
                        }
                        else
                        {
                            Application.Quit();
                        }
                    }

                    break;

				case "SelectMenu":

					if (popUpClosed == 0)
					{
                        // Needs a MenuController on this same GameObject.
                        gameObject.GetComponent<MenuController>().LoadHome();
					}

					break;

                case "SpaSalon":

                    if (popUpClosed == 0)
                    {
                        SpaSalonController spaSalonController =
                            Camera.main.GetComponent<SpaSalonController>();
                        if (spaSalonController.menuButtons.activeInHierarchy)
                        {
                            spaSalonController.menuButtons.SetActive(false);
                        }
                        else
                        {
                            // PreloadScript.nextScene must be set before PreloadScene loads,
                            // because that scene uses it to pick where to go.
                            PreloadScript.nextScene = "SelectMenu";
                            Application.LoadLevel("PreloadScene");
                        }
                    }

                    break;

                case "FacePaintSalon":

                    if (popUpClosed == 0) 
					{
                        FacePaintSalonController facePaintSalonController = 
                            GameObject.Find("FacePaintSalon").GetComponent<FacePaintSalonController>();
                        // The item list is checked before the menu buttons, so a press closes the
                        // innermost open panel first.
                        if (facePaintSalonController.itemsListHolder.activeInHierarchy)
                        {
                            facePaintSalonController.CloseItemHolder();
                        }
                        else if (facePaintSalonController.menuButtons.activeInHierarchy)
                        {
                            facePaintSalonController.menuButtons.SetActive(false);
                        }
                        else
                        {
                            PreloadScript.nextScene = "SpaSalon";
							Application.LoadLevel("PreloadScene");
                        }
                    }

                    break;

                case "DressUp":
                    if (popUpClosed == 0)
                    {
                        // Found by object name, so the scene must hold an object named
                        // DressUpSalonController with that component.
                        DressUpSalonConroller dressUpSalonConroller = GameObject.Find("DressUpSalonController").GetComponent<DressUpSalonConroller>();
                        if (dressUpSalonConroller.itemsListHolder.activeInHierarchy)
                        {
                            dressUpSalonConroller.CloseItemHolder();
                        }
                        else if (dressUpSalonConroller.menuButtons.activeInHierarchy)
                        {
                            dressUpSalonConroller.menuButtons.SetActive(false);
                        }
                        else
                        {
                            // Back from dress-up returns to the face paint salon, and from there
                            // to the spa salon and then SelectMenu.
                            PreloadScript.nextScene = "FacePaintSalon";
                            Application.LoadLevel("PreloadScene");
                        }
                    }
                    break;

                case "FinalScreen":

                    if (popUpClosed == 0)
					{
						// The final screen skips panel checks and always returns home through
						// PreloadScene.
						PreloadScript.nextScene = "HomeScreen";
						Application.LoadLevel("PreloadScene");
					}

					break;
            }
        }
    }

    void ShowCMSInterstitial()
    {
    }

    public void ShowInterstitialOnButtonClick()
    {
    }

    public void ShowInterstitialOnLoadPreviousSalon()
    {
    }

    public void RemoveNativeAds()
    {
        if (Application.loadedLevelName == "SpaSalon")
        {
            GameObject.Find("Canvas/InterfaceHolder/ContainerHolder").GetComponent<ToolsContaintersController>().OnRemoveAdsContainerLayout();
            // Sets the menu holder's top offset to 0 and keeps its right offset, so it extends to
            // the top edge of its anchors.
            GameObject.Find("Canvas/InterfaceHolder/MenuHolder").GetComponent<RectTransform>().offsetMax 
                = new Vector2(GameObject.Find("Canvas/InterfaceHolder/MenuHolder").GetComponent<RectTransform>().offsetMax.x, 0);
        }

        if (Application.loadedLevelName == "FacePaintSalon")
        {
            GameObject.Find("FacePaintSalon").GetComponent<FacePaintSalonController>().ChangeAnchor();
        }

        if (Application.loadedLevelName == "DressUp")
        {
            GameObject.Find("DressUpSalonController").GetComponent<DressUpSalonConroller>().ChangeAnchor();
        }
    }

    /// <summary>
    /// The parameter named gameObject hides the component's own gameObject, so this acts only on
    /// the argument.
    /// </summary>
    public void EnableObject(GameObject gameObject)
    {
        if (gameObject != null)
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
        }
    }

    public void DisableObject(GameObject gameObject)
    {
        Debug.Log("Disable Object");
        if (gameObject != null)
        {
            if (gameObject.activeSelf == true)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void LoadScene(string levelName)
    {
        // Only the empty string is rejected here; a bad name reaches LoadLevel, and any exception
        // it throws is logged.
        if (levelName != "")
        {
            try
            {
                Application.LoadLevel(levelName);
            }

            catch (Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Can't load scene: " + "Level name to set");
        }
    }

    public void LoadSceneAsync(string levelName)
    {
        if (levelName != "")
        {
            try
            {
                Application.LoadLevelAsync(levelName);
            }

            catch (Exception e)
            {
                Debug.Log("Can't load scene: " + e.Message);
            }
        }
        else
        {
            Debug.Log("Can't load scene: " + "Level name to set");
        }
    }

    /// <summary>
    /// Keeps one current menu: the previous one is closed and deactivated at once, with no wait for
    /// its close animation.
    /// </summary>
    public void ShowMenu(GameObject menu)
    {
        if (currentMenu != null)
        {
            currentMenu.IsOpen = false;
            currentMenu.gameObject.SetActive(false);
        }
        currentMenu = menu.GetComponent<Menu>();
        // The menu is activated before IsOpen is set so its Animator is running when the parameter
        // changes.
        menu.gameObject.SetActive(true);
        currentMenu.IsOpen = true;
    }

    public void CloseMenu(GameObject menu)
    {
        // Unlike ClosePopUpMenu, this deactivates immediately, so any close animation is cut off.
        if (menu != null)
        {
            menu.GetComponent<Menu>().IsOpen = false;
            menu.SetActive(false);
        }
    }

    public void ShowPopUpMenu(GameObject menu)
    {
        SoundManager.Instance.PlaySound("button");
        menu.gameObject.SetActive(true);
        currentPopUpMenu = menu.GetComponent<Menu>();
        currentPopUpMenu.IsOpen = true;
    }

    public void ClosePopUpMenu(GameObject menu)
    {
        // Starts HidePopUp by name with the menu as its one argument, so the 1.2 s wait runs
        // without blocking the caller.
        StartCoroutine("HidePopUp", menu);
    }

    IEnumerator HidePopUp(GameObject menu)
    {
        SoundManager.Instance.PlaySound("close");
        menu.GetComponent<Menu>().IsOpen = false;
        // Gives the close animation 1.2 s before deactivating; a ShowPopUpMenu on the same object
        // within that time is undone when the wait ends.
        yield return new WaitForSeconds(1.2f);
        menu.SetActive(false);
    }

    public void ShowMessage(string message)
    {
        Debug.Log(message);
    }

    public void ShowPopUpMessage(string messageTitleText, string messageText)
    {
        // Paths are relative to this transform, so the pop-up hierarchy must sit under this object
        // with exactly these names.
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;

        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void ShowPopUpMessageTitleText(string messageTitleText)
    {
        // Only changes the title; nothing is shown until a method that calls ShowPopUpMenu runs.
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = messageTitleText;
    }

    public void ShowPopUpMessageCustomMessageText(string messageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = messageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void ShowPopUpDialog(string dialogTitleText, string dialogMessageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;

        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void ShowPopUpDialogTitleText(string dialogTitleText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = dialogTitleText;
    }

    public void ShowPopUpDialogCustomMessageText(string dialogMessageText)
    {
        transform.Find("PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextMessage").GetComponent<Text>().text = dialogMessageText;
        ShowPopUpMenu(transform.Find("PopUps/PopUpMessage").gameObject);
    }

    public void StartLoading()
    {
        // The loading panel is activated first so its Animator can play the Arriving state.
        transform.Find("LoadingMenu").gameObject.SetActive(true);
        transform.Find("LoadingMenu/AnimationHolder").GetComponent<Animator>().Play("Arriving");
    }
}
