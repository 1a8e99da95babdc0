/*
 * Makes a UI tool draggable. A press marks it selected so that Update moves it to the pointer's
 * world X and Y, and a release returns it to initialPosition unless it is a drag-stay tool. Press,
 * release and swap can broadcast a named method through SendMessage to each active object in
 * nottifyObjectsOnInteraction. Press and release also report toolIndexInContainer to
 * SpaSalonController when the main camera has one. initialPosition is read in Start and is
 * overwritten by the container layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolController : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initialPosition;
    private Vector3 lastMousePosition;

    public bool isDragable = true;
    public bool selected;
    /// <summary>
    /// Stays -1 until it is set, and is passed unchanged to SpaSalonController on press and on
    /// release.
    /// </summary>
    public int toolIndexInContainer = -1;

    public bool sendMessageToChildren = false;
    public string methodToTriggerOnSelected = null;
    public string methodToTriggerOnDeselected = null;
    public List<GameObject> nottifyObjectsOnInteraction;

    public bool canPlayActionCompletedSound = true;

    public bool isDragStayInteractReturn = false;
    [HideInInspector]
    public bool displaced = false;

    public bool isOnLockPosition = false;

    public string methodToTriggerOnSwap = null;

    void Awake()
    {
        // Turns off multi-touch for the whole application, not only for this tool.
        Input.multiTouchEnabled = false;
    }

    void Start()
    {
        initialPosition = this.gameObject.GetComponent<RectTransform>().anchoredPosition3D;
    }

    void Update()
    {
        if (selected && isDragable && !isOnLockPosition)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Keeps the tool's own Z, so only its position in the screen plane follows the
            // pointer.
            this.transform.position = new Vector3(mousePos.x, mousePos.y, this.transform.position.z);
        }
    }

    void OnMouseDown()
    {
        if (!selected)
        {
            selected = true;

            // Messages go out only when sendMessageToChildren is set and a method name is given;
            // inactive targets are skipped.
            if (sendMessageToChildren && !string.IsNullOrEmpty(methodToTriggerOnSelected))
            {
                for (int i = 0; i < nottifyObjectsOnInteraction.Count; i++)
                {
                    if(nottifyObjectsOnInteraction[i].activeInHierarchy)
                        nottifyObjectsOnInteraction[i].SendMessage(methodToTriggerOnSelected);
                }
            }

            if (Camera.main.GetComponent<SpaSalonController>() != null)
            {
                Camera.main.GetComponent<SpaSalonController>().OnToolSelection(toolIndexInContainer);
            }

            if(GameObject.Find("FacePaintSalon") != null)
            {
                // Every press also calls OnToolDeselection on the FacePaintSalon object's
                // controller, whenever such an object exists.
                GameObject.Find("FacePaintSalon").GetComponent<FacePaintSalonController>().OnToolDeselection();
            }

            SoundManager.Instance.PlaySound("interact");
        }
    }

    void OnMouseUp()
    {
        if (selected)
        {
            selected = false;

            // A drag-stay tool stays where it is dropped on its first release (displaced becomes
            // true). It snaps back to initialPosition only on a later release while isDragable is
            // set. Every other tool always snaps back. For example, drop once and it stays; drag
            // and drop it again and it returns.
            if (!isDragStayInteractReturn || (isDragStayInteractReturn && displaced && isDragable))
            {
                if (this.gameObject.GetComponent<RectTransform>().anchoredPosition3D != initialPosition)
                {
                    this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = initialPosition;
                }
                displaced = false;
            } else {
                displaced = true;
            }

            if (sendMessageToChildren && !string.IsNullOrEmpty(methodToTriggerOnDeselected))
            {
                for (int i = 0; i < nottifyObjectsOnInteraction.Count; i++)
                {
                    if (nottifyObjectsOnInteraction[i].activeInHierarchy)
                        nottifyObjectsOnInteraction[i].SendMessage(methodToTriggerOnDeselected);
                }
            }

            if (Camera.main.GetComponent<SpaSalonController>() != null)
            {
                Camera.main.GetComponent<SpaSalonController>().OnToolDeselection(toolIndexInContainer);
            }

            if (canPlayActionCompletedSound)
            {
                SoundManager.Instance.PlaySound("action");
            }
        }
    }

    public void OnSwap()
    {
        if (sendMessageToChildren && !string.IsNullOrEmpty(methodToTriggerOnSwap))
        {
            for (int i = 0; i < nottifyObjectsOnInteraction.Count; i++)
            {
                if (nottifyObjectsOnInteraction[i].activeInHierarchy)
                    nottifyObjectsOnInteraction[i].SendMessage(methodToTriggerOnSwap);
            }
        }
    }

    public void OnToolSelected()
    {
        Debug.Log("Tool selected");
    }

    public void OnToolDeselected()
    {
        Debug.Log("Tool deselected");
    }

    /// <summary>
    /// Stops Update from moving the tool and clears selected. displaced is set so that a draggable
    /// drag-stay tool returns to initialPosition on its next release.
    /// </summary>
    public void OnLockOnPosition()
    {
        isOnLockPosition = true;
        displaced = true;
        selected = false;
    }
}
