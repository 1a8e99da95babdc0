/*
 * Wraps a UI panel whose open and closed state is driven by an Animator bool named "IsOpen", and
 * stretches the panel to its anchors on Awake.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    private Animator _animtor;
    /// <summary>
    /// Reads and writes the Animator parameter directly, so it only works after Awake has cached
    /// the Animator on this object.
    /// </summary>
    public bool IsOpen
    {
        get { return _animtor.GetBool("IsOpen"); }
        set { _animtor.SetBool("IsOpen", value); }
    }

    public void Awake()
    {        
        _animtor = GetComponent<Animator>();

        var rect = GetComponent<RectTransform>();

        // Resets the rect size to full screen.
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }

    public void ResetObject()
    {
        gameObject.SetActive(false);   
    }

    public void DisableObject(string gameObjectName)
    {
        // GameObject.Find returns only active objects, so an inactive or missing name does
        // nothing.
        GameObject objectToDisable = GameObject.Find(gameObjectName);
        if (objectToDisable != null)
        {
            if (objectToDisable.activeSelf == true)
            {
                objectToDisable.SetActive(false);
            }
        }
    }
}
