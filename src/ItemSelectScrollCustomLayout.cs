/*
 * Freezes a grid of items once Unity has laid it out, and restores automatic layout when the
 * object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class ItemSelectScrollCustomLayout : MonoBehaviour 
{
    public GameObject firstRowObject;
    public GameObject secondRowObject;

    void OnEnable()
    {
        StartCoroutine(DoLayout());
    }

    void OnDisable()
    {
        UndoLayout();
    }

    /// <summary>
    /// Each wait lets one frame's layout pass finish; the size fitter is turned off first and the
    /// grid one frame later, so children keep their computed positions and size after both
    /// components stop.
    /// </summary>
    private IEnumerator DoLayout()
    {
        yield return new WaitForEndOfFrame();
        this.gameObject.GetComponent<ContentSizeFitter>().enabled = false;
        yield return new WaitForEndOfFrame();
        this.gameObject.GetComponent<GridLayoutGroup>().enabled = false;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Re-enabling both components lets the content resize and re-grid the next time it is shown.
    /// </summary>
    public void UndoLayout()
    {
        gameObject.GetComponent<GridLayoutGroup>().enabled = true;
        gameObject.GetComponent<ContentSizeFitter>().enabled = true;
    }
}
