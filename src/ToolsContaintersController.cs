/*
 * Pages through a list of tool containers. The next and previous buttons move the current
 * container and its neighbour under swapHolder1 and swapHolder2, play the SwapHolders animation,
 * and lay out the new current container. isSwaping and the disabled buttons block input until
 * SwapDone reparents the containers and schedules EndSwapSafe. Before a container is left, its
 * drag-stay tools go back to initialPosition and its ToolControllers get OnSwap. Moving past the
 * last container loads the face-paint scene, and moving back from the first container opens the
 * leave dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolsContaintersController : MonoBehaviour {
    public GameObject swapHolder1;
    public GameObject swapHolder2;

    public List<GameObject> containers;
    /// <summary>
    /// Index of the container on show; Start lays out containers[0] whatever this starts as.
    /// </summary>
    public int curentContainer;

    public bool isSwaping;

    public GameObject buttonSwapPrevious;
    public GameObject buttonSwapNext;

    public GameObject spaController;
    public GameObject leaveSceneDialog;

    // Use this for initialization
    void Start () {

        Input.multiTouchEnabled = false;

        // Places the first container's tools and stores those places as each tool's
        // initialPosition.
        SetContainerLayout(containers[0].GetComponent<RectTransform>());
    }

    public void Restart() 
    {
        // Does work only when away from the first page. The current container goes to
        // swapHolder2's position and the first container to swapHolder1's, with no animation, and
        // then the current container's tools are reset.
        if (curentContainer != 0)
        {
            containers[curentContainer].transform.position = swapHolder2.transform.position;
            containers[0].transform.position = swapHolder1.transform.position;

            // Drag-stay tools return to initialPosition and are marked not displaced, then each
            // ToolController gets OnSwap.
            for(int i = 0; i < containers[curentContainer].transform.childCount; i++)
            {
                if(containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>() != null)
                {
                    if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().isDragStayInteractReturn == true)
                    {
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition3D = containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().initialPosition;
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().displaced = false;
                    }

                    containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().OnSwap();
                }
            }

            for (int i = 0; i < containers[curentContainer].transform.childCount; i++)
            {
                if (containers[curentContainer].transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>() != null)
                    {
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().OnSwap();
                    }
                }
            }

        }

        curentContainer = 0;
        SetContainerLayout(containers[curentContainer].GetComponent<RectTransform>());
    }

    /// <summary>
    /// Ends the swap lock and re-enables blinking through spaController. It also sets the main
    /// camera's blinkCounter to zero, which discards any counts the tools left behind.
    /// </summary>
    private void EndSwapSafe()
    {
        isSwaping = false;
        spaController.GetComponent<SpaSalonController>().canBlink = true;
        Camera.main.GetComponent<SpaSalonController>().blinkCounter = 0;
    }

    /// <summary>
    /// Parents every container back to this object, centres the current one at anchoredPosition
    /// zero, and re-enables both buttons. isSwaping is cleared only 0.2 seconds later by
    /// EndSwapSafe, so a button press in that window is still ignored.
    /// </summary>
    private void SwapDone()
    {
        for(int i = 0; i < containers.Count; i++)
        {
            containers[i].transform.SetParent(this.transform);
        }

        containers[curentContainer].transform.localPosition = Vector3.zero;
        containers[curentContainer].GetComponent<RectTransform>().anchoredPosition = Vector2.zero;


        buttonSwapNext.GetComponent<UnityEngine.UI.Button>().interactable = true;
        buttonSwapPrevious.GetComponent<UnityEngine.UI.Button>().interactable = true;

        Invoke("EndSwapSafe", .2f);

        spaController.GetComponent<SpaSalonController>().OnSetActiveToolController(curentContainer);
    }

    public void SwapNextHolder()
    {
        // During a swap the press is dropped before the button sound plays.
        if (isSwaping == true)
        {
            return;
        }

        if (isSwaping == false)
        {
            SoundManager.Instance.PlaySound("button");

            // On the last container, Next leaves the scene instead of swapping:
            // PreloadScript.nextScene names the destination and PreloadScene is loaded.
            if (curentContainer == containers.Count - 1)
            {
                PreloadScript.nextScene = "FacePaintSalon";
                Application.LoadLevel("PreloadScene");
                return;
            }

            isSwaping = true;

            // SpaSalonController receives the index being left, before that index changes.
            spaController.GetComponent<SpaSalonController>().OnPreSwapContainers(curentContainer);


            for (int i = 0; i < containers[curentContainer].transform.childCount; i++)
            {
                if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>() != null)
                {
                    if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().isDragStayInteractReturn == true)
                    {
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition3D = containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().initialPosition;
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().displaced = false;
                    }

                    containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().OnSwap();
                }
            }


            // The outgoing container goes under swapHolder1 and the incoming one (index + 1) under
            // swapHolder2, both with zero local position, so the SwapHolders animation moves them
            // as a pair.
            containers[curentContainer].transform.SetParent(swapHolder1.transform);
            containers[curentContainer].transform.localPosition = Vector3.zero;
            containers[curentContainer + 1].transform.SetParent(swapHolder2.transform);
            containers[curentContainer + 1].transform.localPosition = Vector3.zero;
            this.gameObject.GetComponent<Animator>().Play("SwapHolders");

            // The increment comes after the reparenting, so the code above still addresses the
            // outgoing page. For example, moving from 1 to 2 puts container 1 in holder 1 and
            // container 2 in holder 2.
            curentContainer++;

            buttonSwapNext.GetComponent<UnityEngine.UI.Button>().interactable = false;
            buttonSwapPrevious.GetComponent<UnityEngine.UI.Button>().interactable = false;

            SoundManager.Instance.PlaySound("swipe");

            // The incoming container is laid out at once, while the animation is still playing.
            SetContainerLayout(containers[curentContainer].GetComponent<RectTransform>());
        }
    }

    public void SwapPreviousHolder()
    {
        if (isSwaping == true)
        {
            return;
        }

        if (isSwaping == false)
        {
            SoundManager.Instance.PlaySound("button");

            // At index 0, Previous stops the tutorial and shows leaveSceneDialog through the
            // Canvas's MenuManager instead of swapping.
            if (curentContainer == 0)
            {
                spaController.GetComponent<SpaSalonController>().StopTutorial();
                GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(leaveSceneDialog);
                return;
            }

            isSwaping = true;

            spaController.GetComponent<SpaSalonController>().OnPreSwapContainers(curentContainer);

            // Uses the same holder arrangement as SwapNextHolder, with the neighbour at index - 1.
            // Here the outgoing tools are reset after the reparenting, and the active ones receive
            // OnSwap a second time.
            containers[curentContainer].transform.SetParent(swapHolder1.transform);
            containers[curentContainer].transform.localPosition = Vector3.zero;
            containers[curentContainer - 1].transform.SetParent(swapHolder2.transform);
            containers[curentContainer - 1].transform.localPosition = Vector3.zero;
            this.gameObject.GetComponent<Animator>().Play("SwapHolders");

            for (int i = 0; i < containers[curentContainer].transform.childCount; i++)
            {
                if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>() != null)
                {
                    if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().isDragStayInteractReturn == true)
                    {
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition3D = containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().initialPosition;
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().displaced = false;
                    }

                    containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().OnSwap();
                }
            }

            for (int i = 0; i < containers[curentContainer].transform.childCount; i++)
            {
                if (containers[curentContainer].transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    if (containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>() != null)
                    {
                        containers[curentContainer].transform.GetChild(i).gameObject.GetComponent<ToolController>().OnSwap();
                    }
                }
            }

            curentContainer--;

            buttonSwapNext.GetComponent<UnityEngine.UI.Button>().interactable = false;
            buttonSwapPrevious.GetComponent<UnityEngine.UI.Button>().interactable = false;

            SoundManager.Instance.PlaySound("swipe");

            SetContainerLayout(containers[curentContainer].GetComponent<RectTransform>());
        }
    }

    public void OnRemoveAdsContainerLayout()
    {
        // Re-runs the layout so that tool spacing and initialPosition follow the current
        // container's width and its visible children.
        SetContainerLayout(containers[curentContainer].GetComponent<RectTransform>());
    }

    private void SetContainerLayout(RectTransform container)
    {
        // Spreads the active children across the container's width with equal gaps at both ends
        // and between them, starting from -width/2. For example, width 1000 with two 200-wide
        // children gives padding (1000-400)/3 = 200 and centres at -200 and 200.
        float containerWidth = container.sizeDelta.x;

        Debug.Log("TOTAL SPACE " + containerWidth);

        int childrenCount = 0;
        float childrenWitdth = 0;
        float paddingWitdth = 0;

        for(int i = 0; i < container.childCount; i++)
        {
            if (container.GetChild(i).gameObject.activeInHierarchy == true)
            {
                childrenCount++;
                childrenWitdth += container.GetChild(i).gameObject.GetComponent<RectTransform>().sizeDelta.x;
            }
        }

        // With no active children nothing moves. If the children together are wider than the
        // container, the padding is negative and they overlap.
        if (childrenCount > 0)
        {
            paddingWitdth = ((containerWidth - childrenWitdth) / (childrenCount + 1));

            float posX = -containerWidth / 2 + paddingWitdth;

            for (int i = 0; i < container.childCount; i++)
            {

                if (container.GetChild(i).gameObject.activeInHierarchy == true)
                {
                    // Only X changes; each child keeps its own Y.
                    container.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX + container.GetChild(i).gameObject.GetComponent<RectTransform>().sizeDelta.x / 2, container.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition.y);
                    posX = posX + container.GetChild(i).gameObject.GetComponent<RectTransform>().sizeDelta.x + paddingWitdth;

                    if (container.GetChild(i).gameObject.GetComponent<ToolController>() != null)
                    {
                        // The laid-out position becomes the tool's initialPosition, so later
                        // releases and swap resets return the tool to this place.
                        container.GetChild(i).gameObject.GetComponent<ToolController>().initialPosition = container.GetChild(i).gameObject.GetComponent<RectTransform>().anchoredPosition3D;
                    }
                }
            }
        }
    }
}
