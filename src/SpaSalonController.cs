/*
 * Runs a face-care scene: Start gives ten pimple objects random sprites and rotations, prepares
 * the paintable soap, tanning and eye-circle surfaces, and starts a blink timer. Tool containers
 * numbered 0 to 4 are switched by OnSetActiveToolController, which enables only the colliders the
 * current container's tools act on, after OnPreSwapContainers has reset that container's state.
 * OnToolSelection and OnToolDeselection close and open the eyes around tool use and, in container
 * 0, move a three-step first-run tutorial forward. Each deselection sets isDirty, and Restart
 * rebuilds the face only once it is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SpaSalonController : MonoBehaviour {

    public GameObject soapTarget;
    public GameObject dirtTarget;
    public GameObject fuzzyBrow1;
    public GameObject fuzzyBrow2;
    public GameObject eyeCircle1;
    public GameObject eyeCircle2;
    public GameObject tanningSurface;
    public GameObject cucumberHolder;

    public Texture2D dirtTexture;
    public Texture2D clearTexture;
    public Texture2D clearTexture2;
    public Texture2D eyeCircleTexture;

    public List<Sprite> acne;
    public List<Sprite> acneSteam;
    /// <summary>
    /// This holds the sprite index each of the ten pimples received. SteamPimpleObject uses it to
    /// pick the matching sprite from acneSteam, so the two lists must share their order and
    /// acneSteam must be at least as long as acne.
    /// </summary>
    public int[] acneIndexes;

    /// <summary>
    /// This is the current container, 0 to 4. OnSetActiveToolController sets it, and both tool
    /// handlers branch on it.
    /// </summary>
    public int activeContainer;

    public GameObject eyeOpenLeft;
    public GameObject eyeOpenRight;
    public GameObject eyeClosedLeft;
    public GameObject eyeClosedRight;

    public GameObject buttonPrevious;
    public GameObject buttonNext;

    public GameObject menuButtons;
    public GameObject tutorialPointer;

    public bool isTutorial;
    /// <summary>
    /// During the tutorial this rises by one on each deselection in container 0. A selection
    /// advances the tutorial only when its tool index equals this step.
    /// </summary>
    public int tutorialStep;

    public bool eyesShut;
    /// <summary>
    /// When canBlink is false, Blink leaves the eye sprites alone but keeps scheduling itself.
    /// </summary>
    public bool canBlink = true;
    public int blinkCounter;

    public GameObject activeTool;

    public bool isDirty;

	// Use this for initialization
	void Start () {
        // dirtTarget needs at least ten children, each with an Image and a BoxCollider. Every
        // random sprite index is kept so the pimple can later swap to its steamed sprite.
        acneIndexes = new int[10];
        for (int i = 0; i < 10; i++) {
            int randomSprite = Random.Range(0, acne.Count);
            dirtTarget.transform.GetChild(i).GetComponent<Image>().sprite = acne[randomSprite];
            // Rotate turns relative to the current angle by 0 to 270 degrees around z.
            dirtTarget.transform.GetChild(i).transform.Rotate(new Vector3(0,0, Random.Range(0f,270f)));
            acneIndexes[i] = randomSprite;
        }
        soapTarget.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(dirtTexture);
        soapTarget.GetComponent<MeshRenderer>().enabled=false;
        soapTarget.GetComponent<RawImage>().enabled = true;
        // The tanning surface draws on a fresh copy of clearTexture. The soap surface takes
        // dirtTexture itself. Both are shown through their RawImage components, with the
        // MeshRenderers turned off.
        tanningSurface.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(Instantiate(clearTexture));
        tanningSurface.GetComponent<MeshRenderer>().enabled=false;
        tanningSurface.GetComponent<RawImage>().enabled = false;
        tanningSurface.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().CreateAreaLockMask(256,256);
        eyeCircle1.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(eyeCircleTexture);
        eyeCircle2.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(eyeCircleTexture);
        // The scene opens in container 0, where only the soap surface takes touches.
        OnSetActiveToolController(0);
        // The tutorial runs only until TutorialDone has been saved once, by StopTutorial or by the
        // last tutorial step.
        if (PlayerPrefs.HasKey("TutorialDone")) {
            isTutorial = false;
        }
        else
            isTutorial = true;
        if (isTutorial) {
            tutorialPointer.SetActive(true);
            tutorialPointer.GetComponent<Animator>().Play("SpongeTutorial");
        }
        // The first blink comes two seconds after load. Blink then keeps scheduling itself.
        Invoke("Blink", 2f);
        SoundManager.Instance.PlaySound("make");
        // Sets the top offset (offsetMax.y) of MenuHolder to 0 and keeps its x. The object is
        // looked up twice by path and must exist at "Canvas/InterfaceHolder/MenuHolder".
        GameObject.Find("Canvas/InterfaceHolder/MenuHolder").GetComponent<RectTransform>().offsetMax = new Vector2(GameObject.Find("Canvas/InterfaceHolder/MenuHolder").GetComponent<RectTransform>().offsetMax.x, 0);
        isDirty = false;
    }

    private void Blink() {
        if (canBlink) {
            if (!eyesShut) {

                eyeOpenLeft.SetActive(false);
                eyeOpenRight.SetActive(false);
                eyeClosedLeft.SetActive(true);
                eyeClosedRight.SetActive(true);
                eyesShut = true;
            }
            else {
                eyeOpenLeft.SetActive(true);
                eyeOpenRight.SetActive(true);
                eyeClosedLeft.SetActive(false);
                eyeClosedRight.SetActive(false);
                eyesShut = false;
            }
        }

        // Closed eyes reopen after 0.2 seconds, and open eyes stay open for a random 2 to 5
        // seconds. While canBlink is false, the delay matches whatever state eyesShut last held.
        if (eyesShut)
            Invoke("Blink", 0.2f);
        else
            Invoke("Blink", Random.Range(2f, 5f));
    }

    /// <summary>
    /// Which colliders each container turns on: 0 turns on soap only; 1 and 2 turn on soap and the
    /// pimples, and 1 also shows buttonPrevious; 3 turns on the pimples and both brows; 4 turns on
    /// the tanning surface and both eye circles. Any other index changes no colliders but is still
    /// stored in activeContainer.
    /// </summary>
    public void OnSetActiveToolController(int index) {
        switch (index) {
            case 0:
            soapTarget.GetComponent<MeshCollider>().enabled=true;
            for (int i = 0; i < 10; i++) {
                dirtTarget.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
            }
            // fuzzyBrow2 is indexed with fuzzyBrow1's child count, so it needs at least as many
            // children.
            for (int i = 0; i < fuzzyBrow1.transform.childCount; i++) {
               fuzzyBrow1.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
               fuzzyBrow2.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
            }
            tanningSurface.GetComponent<MeshCollider>().enabled=false;
            eyeCircle1.GetComponent<MeshCollider>().enabled=false;
            eyeCircle2.GetComponent<MeshCollider>().enabled=false;
            break;

            case 1:
            soapTarget.GetComponent<MeshCollider>().enabled=true;
            for (int i = 0; i < 10; i++) {
                dirtTarget.transform.GetChild(i).GetComponent<BoxCollider>().enabled=true;
            }
            for (int i = 0; i < fuzzyBrow1.transform.childCount; i++) {
               fuzzyBrow1.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
               fuzzyBrow2.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
            }
            tanningSurface.GetComponent<MeshCollider>().enabled=false;
            eyeCircle1.GetComponent<MeshCollider>().enabled=false;
            eyeCircle2.GetComponent<MeshCollider>().enabled=false;
            buttonPrevious.SetActive(true);
            break;

            case 2:
            soapTarget.GetComponent<MeshCollider>().enabled=true;
            for (int i = 0; i < 10; i++) {
                dirtTarget.transform.GetChild(i).GetComponent<BoxCollider>().enabled=true;
            }
            for (int i = 0; i < fuzzyBrow1.transform.childCount; i++) {
               fuzzyBrow1.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
               fuzzyBrow2.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
            }
            tanningSurface.GetComponent<MeshCollider>().enabled=false;
            eyeCircle1.GetComponent<MeshCollider>().enabled=false;
            eyeCircle2.GetComponent<MeshCollider>().enabled=false;
            break;

            case 3:
            soapTarget.GetComponent<MeshCollider>().enabled=false;
            for (int i = 0; i < 10; i++) {
                dirtTarget.transform.GetChild(i).GetComponent<BoxCollider>().enabled=true;
            }
            for (int i = 0; i < fuzzyBrow1.transform.childCount; i++) {
               fuzzyBrow1.transform.GetChild(i).GetComponent<BoxCollider>().enabled=true;
               fuzzyBrow2.transform.GetChild(i).GetComponent<BoxCollider>().enabled=true;
            }
            tanningSurface.GetComponent<MeshCollider>().enabled=false;
            eyeCircle1.GetComponent<MeshCollider>().enabled=false;
            eyeCircle2.GetComponent<MeshCollider>().enabled=false;
            break;

            case 4:
            soapTarget.GetComponent<MeshCollider>().enabled=false;
            for (int i = 0; i < 10; i++) {
                dirtTarget.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
            }
            for (int i = 0; i < fuzzyBrow1.transform.childCount; i++) {
               fuzzyBrow1.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
               fuzzyBrow2.transform.GetChild(i).GetComponent<BoxCollider>().enabled=false;
            }
            tanningSurface.GetComponent<MeshCollider>().enabled=true;
            eyeCircle1.GetComponent<MeshCollider>().enabled=true;
            eyeCircle2.GetComponent<MeshCollider>().enabled=true;
            break;
        }
        activeContainer = index;
        Debug.Log("Set active " + index);
    }

    /// <summary>
    /// Any container swap ends a running tutorial first. Only containers 2 and 4 have state to
    /// reset.
    /// </summary>
    public void OnPreSwapContainers(int index) {
        StopTutorial();
        switch (index) {
            case 0:
            case 1:
            case 3:
            break;

            case 2:
            cucumberHolder.GetComponent<CucumberController>().Reset();
            eyeOpenLeft.SetActive(true);
            eyeOpenRight.SetActive(true);
            eyeClosedLeft.SetActive(false);
            eyeClosedRight.SetActive(false);
            eyesShut = false;
            break;

            case 4:
            // clearTexture itself is passed here, whereas Start and Restart pass a copy made with
            // Instantiate.
            tanningSurface.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(clearTexture);
            break;
        }
    }

    /// <summary>
    /// The pimple is matched by reference against the first ten children of dirtTarget. A transform
    /// that is not among them changes nothing.
    /// </summary>
    public void SteamPimpleObject(Transform pimple) {
        for (int i = 0; i < 10; i++) {
            if (pimple == dirtTarget.transform.GetChild(i)) {
                dirtTarget.transform.GetChild(i).GetComponent<Image>().sprite = acneSteam[acneIndexes[i]];
                break;
            }
        }
    }

    /// <summary>
    /// Containers 0 to 2 close the eyes for any tool if they are open. Container 3 closes them for
    /// every tool except 1, and container 4 for every tool except 0. These branches change only the
    /// sprites and leave eyesShut as it was.
    /// </summary>
    public void OnToolSelection(int toolIndexInContainer) {
        Debug.Log("ON TOOL SELECTED!" + toolIndexInContainer);
        if (activeContainer < 3 && !eyesShut) {
            eyeOpenLeft.SetActive(false);
            eyeOpenRight.SetActive(false);
            eyeClosedLeft.SetActive(true);
            eyeClosedRight.SetActive(true);
        }
        else {
            if (activeContainer == 3) {
                if (toolIndexInContainer != 1) {
                    if (!eyesShut) {
                        eyeOpenLeft.SetActive(false);
                        eyeOpenRight.SetActive(false);
                        eyeClosedLeft.SetActive(true);
                        eyeClosedRight.SetActive(true);
                    }
                }
            }
            if (activeContainer == 4) {
                if (toolIndexInContainer != 0) {
                    eyeOpenLeft.SetActive(false);
                    eyeOpenRight.SetActive(false);
                    eyeClosedLeft.SetActive(true);
                    eyeClosedRight.SetActive(true);
                }
            }
        }

		switch (activeContainer) {
            case 0:
                // While the tutorial runs, picking the expected tool hides the pointer, and the
                // third step (2) ends the tutorial and saves it as done. Picking any other tool
                // ends the tutorial at once.
                if (isTutorial) {
                    if (toolIndexInContainer== tutorialStep) {


                        switch (tutorialStep) {
                            case 0:
                            tutorialPointer.SetActive(false);
                            break;

                            case 1:
                            tutorialPointer.SetActive(false);
                            break;

                            case 2:
                            isTutorial = false;
                            tutorialPointer.SetActive(false);
                            PlayerPrefs.SetInt("TutorialDone",1);
                            break;
                        }
                    }
                    else
                        StopTutorial();
                }
                break;

            case 2:
                if (toolIndexInContainer==1) {
                    eyeOpenLeft.SetActive(false);
                    eyeOpenRight.SetActive(false);
                    eyeClosedLeft.SetActive(true);
                    eyeClosedRight.SetActive(true);
                    eyesShut = true;
                }
                break;

            case 4:
                // Tool 0 makes the eye circles paintable and the tanning surface not. Tool 1
                // reverses this and sets eyesShut so the eyes stay closed until it is put down.
                // When activeTool is set, it receives OnStartedPainting and then OnDeselected.
                if (toolIndexInContainer==0) {
                    tanningSurface.GetComponent<MeshCollider>().enabled=false;
                    eyeCircle1.GetComponent<MeshCollider>().enabled=true;
                    eyeCircle2.GetComponent<MeshCollider>().enabled=true;
                    if (activeTool != null) {
                        activeTool.SendMessage("OnStartedPainting");
                        activeTool.SendMessage("OnDeselected");
                    }
                }
                else if (toolIndexInContainer==1) {
                    tanningSurface.GetComponent<MeshCollider>().enabled=true;
                    eyeCircle1.GetComponent<MeshCollider>().enabled=false;
                    eyeCircle2.GetComponent<MeshCollider>().enabled=false;
                    eyesShut = true;
                }
                break;
		}
    }

    /// <summary>
    /// In practice the eyes reopen whenever eyesShut is false, except after tool 1 in container 2,
    /// where eyesShut was set on selection and the eyes stay closed.
    /// </summary>
    public void OnToolDeselection(int toolIndexInContainer) {
        isDirty = true;
        Debug.Log("ON TOOL DESELECTED!" + toolIndexInContainer);
        if (activeContainer != 2 && !eyesShut) {
             eyeOpenLeft.SetActive(true);
             eyeOpenRight.SetActive(true);
             eyeClosedLeft.SetActive(false);
             eyeClosedRight.SetActive(false);
        }
        else {
            if (toolIndexInContainer != 1) {
                if (!eyesShut) {
                 eyeOpenLeft.SetActive(true);
                 eyeOpenRight.SetActive(true);
                 eyeClosedLeft.SetActive(false);
                 eyeClosedRight.SetActive(false);
                }
            }
        }
        switch (activeContainer) {
            case 0:
                if (isTutorial) {
                    // Putting down the step's tool shows the pointer for the next tool: step 0
                    // leads to the shower animation and step 1 to the towel animation. At step 2
                    // the tutorial is switched off here. Example: pick tool 0 at step 0, which
                    // hides the pointer, then put it down, which plays ShowerTutorial and moves to
                    // step 1.
                    switch (tutorialStep) {
                        case 0:
                        tutorialPointer.SetActive(true);
                        tutorialPointer.GetComponent<Animator>().Play("ShowerTutorial");
                        break;

                        case 1:
                        tutorialPointer.SetActive(true);
                        tutorialPointer.GetComponent<Animator>().Play("TowelTutorial");
                        break;

                        case 2:
                        isTutorial = false;
                        break;

                    }
                    tutorialStep++;
                }
                break;

            case 4:
                // Putting down tool 1 in container 4 reopens the eyes and clears eyesShut, which
                // tool 1 had set on selection.
                if (toolIndexInContainer==1) {
                    eyeOpenLeft.SetActive(true);
                    eyeOpenRight.SetActive(true);
                    eyeClosedLeft.SetActive(false);
                    eyeClosedRight.SetActive(false);
                    eyesShut = false;
                }
                break;
        }
    }

    /// <summary>
    /// Opening or closing the menu also ends a running tutorial.
    /// </summary>
    public void ToggleMenuButtons() {
        SoundManager.Instance.PlaySound("button");
        if (menuButtons.activeInHierarchy)
            menuButtons.SetActive(false);
        else
            menuButtons.SetActive(true);
        StopTutorial();
    }

    /// <summary>
    /// Calling this again changes nothing. The first call hides the pointer and saves TutorialDone,
    /// so later scene loads skip the tutorial.
    /// </summary>
    public void StopTutorial() {
        if (isTutorial) {
           isTutorial = false;
           tutorialPointer.SetActive(false);
           PlayerPrefs.SetInt("TutorialDone",1);
       }
    }

    /// <summary>
    /// The click plays even when nothing has changed. The reset runs only after at least one tool
    /// has been put down since the last reset or since Start.
    /// </summary>
    public void Restart() {
        SoundManager.Instance.PlaySound("button");
        if (!isDirty)
            return;
        Debug.Log("RESTART!");
        for (int i = 0; i < 10; i++) {
            int randomSprite = Random.Range(0, acne.Count);
            dirtTarget.transform.GetChild(i).GetComponent<Image>().sprite = acne[randomSprite];
            // Rotate is relative, so each restart adds a new random turn on top of the pimple's
            // previous angle.
            dirtTarget.transform.GetChild(i).transform.Rotate(new Vector3(0,0, Random.Range(0f,270f)));
            acneIndexes[i] = randomSprite;
            dirtTarget.transform.GetChild(i).gameObject.SetActive(true);
        }
        soapTarget.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(dirtTexture);
        soapTarget.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().overrideSprite = false;
        // Besides Start's texture setup, these lines also reset overrideSprite and drawsToOverride
        // on the paint components.
        soapTarget.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().drawsToOverride = 3;
        soapTarget.GetComponent<MeshRenderer>().enabled=false;
        soapTarget.GetComponent<RawImage>().enabled = true;

        tanningSurface.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(Instantiate(clearTexture));
        tanningSurface.GetComponent<MeshRenderer>().enabled=false;
        tanningSurface.GetComponent<RawImage>().enabled = false;

        tanningSurface.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().CreateAreaLockMask(256,256);
        eyeCircle1.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(eyeCircleTexture);
        eyeCircle1.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().overrideSprite = false;
        eyeCircle2.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().SetDrawingTexture(eyeCircleTexture);
        eyeCircle2.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint>().overrideSprite = false;

        OnSetActiveToolController(0);

        // The tool containers are reset through the object at
        // "Canvas/InterfaceHolder/ContainerHolder", which must exist and carry
        // ToolsContaintersController.
        GameObject.Find("Canvas/InterfaceHolder/ContainerHolder").GetComponent<ToolsContaintersController>().Restart();
        cucumberHolder.GetComponent<CucumberController>().Reset();
        eyeOpenLeft.SetActive(true);
        eyeOpenRight.SetActive(true);
        eyeClosedLeft.SetActive(false);
        eyeClosedRight.SetActive(false);
        // Shows again every brow hair hidden during play, with the same child-count pairing of the
        // two brows as in OnSetActiveToolController.
        for(int i = 0; i < fuzzyBrow1.transform.childCount;i++){
            fuzzyBrow1.transform.GetChild(i).gameObject.SetActive(true);
            fuzzyBrow2.transform.GetChild(i).gameObject.SetActive(true);
        }

        isDirty = false;
    }
}
