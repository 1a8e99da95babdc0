/*
 * Lets the player drag a bandage onto a target, snap it there and then peel it off again. While
 * the bandage is selected, Update checks each frame whether it is within targetOffset of the
 * target on both axes, and if so calls OnTarget. OnTarget hides the flat image, shows the folded
 * one, centres the bandage on the target and sets flags on the parent's ToolController.
 * OnDeselected and OnSwap write back the anchored position that the first OnSelected saved, so
 * OnSelected must run before either of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class BandageController : MonoBehaviour
{
    public bool selected;
    public GameObject target;
    public GameObject bandageFolded;
    public float targetOffset = 0.5f;
    public bool isOnTarget;
    /// <summary>
    /// Captured by the first OnSelected and written back by every reset path.
    /// </summary>
    private Vector3 initailPosition;

    void Start()
    {

    }

    void Update()
    {
        if (isOnTarget == false && selected)
        {
            // The capture zone is a square, not a circle. With targetOffset 0.5, a bandage at
            // (1.2, 0.9) and a target at (1.0, 1.0), the gaps are 0.2 and 0.1, both under 0.5, so
            // it snaps.
            if (Mathf.Abs(this.transform.position.x - target.transform.position.x) < targetOffset && Mathf.Abs(this.transform.position.y - target.transform.position.y) < targetOffset)
            {
                OnTarget();
            }
        }

    }

    public void OnSelected()
    {
        // The first call only records the start position and returns; later calls act only while
        // the bandage sits on the target.
        if (selected == false)
        {
            initailPosition = this.gameObject.GetComponent<RectTransform>().anchoredPosition3D;
            selected = true;
            return;
        }

        if (isOnTarget)
        {
            // The flag is cleared here, so the target image is hidden only by the first selection
            // after snapping.
            if (this.transform.parent.GetComponent<ToolController>().isDragStayInteractReturn)
            {
                this.transform.parent.GetComponent<ToolController>().isDragStayInteractReturn = false;
                target.GetComponent<UnityEngine.UI.Image>().enabled = false;
            }
            this.gameObject.GetComponent<Animator>().Play("Idle");
        }
    }


    public void OnDeselected()
    {
        if (isOnTarget == false)
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = initailPosition;
            this.gameObject.GetComponent<Image>().enabled = true;
            bandageFolded.SetActive(false);

            selected = false;
        }
        else
        {
            this.transform.parent.GetComponent<ToolController>().isDragStayInteractReturn = false;
            this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = initailPosition;
            this.gameObject.GetComponent<Image>().enabled = true;
            bandageFolded.SetActive(false);

            isOnTarget = false;

            // OnTarget clears only the parent ToolController's selected flag and not this one, so
            // removing a snapped bandage normally plays the sound.
            if (selected)
            {
                SoundManager.Instance.PlaySound("ouch!");
            }
        }

    }

    public void OnTarget()
    {
        if (isOnTarget == false)
        {
            isOnTarget = true;
            this.transform.parent.GetComponent<ToolController>().isDragStayInteractReturn = true;
            this.gameObject.GetComponent<Image>().enabled = false;
            bandageFolded.SetActive(true);

            this.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, this.transform.position.z);

            this.transform.parent.GetComponent<ToolController>().selected = false;

            this.gameObject.GetComponent<Animator>().Play("BandageRemovalHint");
        }
    }

    public void OnSwap()
    {
        // Does the same reset as OnDeselected but plays no sound, and returns the animator to Idle
        // when the bandage leaves the target.
        if (isOnTarget == false)
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = initailPosition;
            this.gameObject.GetComponent<Image>().enabled = true;
            bandageFolded.SetActive(false);

            selected = false;
        }
        else
        {
            this.transform.parent.GetComponent<ToolController>().isDragStayInteractReturn = false;
            this.gameObject.GetComponent<RectTransform>().anchoredPosition3D = initailPosition;
            this.gameObject.GetComponent<Image>().enabled = true;
            bandageFolded.SetActive(false);

            isOnTarget = false;
            this.gameObject.GetComponent<Animator>().Play("Idle");
        }
    }
}
