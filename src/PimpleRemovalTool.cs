/*
 * Removes pimples by casting a ray from the tool tip each frame while the tool is selected. Any
 * object the ray hits that is tagged "Pimple" and whose parent is targetObject gets hidden.
 * Selecting and deselecting move the shared blinkCounter on the camera's SpaSalonController, and
 * deselecting plays a sound once every child of dirtTarget is hidden.
 */
using UnityEngine;
using AdvancedMobilePaint;


public class PimpleRemovalTool : MonoBehaviour
{
    public GameObject targetObject;
    public bool isOnTarget;
    public string soundName;
    public bool isSelected;
    public GameObject toolTip;

    void Start()
    {
        
    }

    void Update()
    {
        if (isSelected)
        {
            // The ray points along +z from the tip, so pimples need 3D colliders in front of it;
            // only the nearest hit is examined each frame.
            Ray ray = new Ray(toolTip.transform.position, Vector3.forward);
            RaycastHit hit = new RaycastHit();

            Physics.Raycast(ray, out hit);
            if (hit.collider != null && hit.collider.gameObject.tag == "Pimple" && hit.collider.gameObject.transform.parent == targetObject.transform)
            {
                hit.collider.gameObject.SetActive(false);
            }

        }
    }

    public void OnSelected()
    {
        isSelected = true;

        Camera.main.GetComponent<SpaSalonController>().canBlink = false;
        Camera.main.GetComponent<SpaSalonController>().blinkCounter++;
    }

    public void OnDeselected()
    {
        isSelected = false;

        bool allRemoved = true;
        // Any active child sets allRemoved to false; when there are no children at all, the sound
        // still plays.
        for (int i = 0; i < Camera.main.GetComponent<SpaSalonController>().dirtTarget.transform.childCount; i++)
        {
            if (Camera.main.GetComponent<SpaSalonController>().dirtTarget.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                allRemoved = false;
            }
        }

        if (allRemoved)
        {
            SoundManager.Instance.PlaySound("pimples");
        }

        Camera.main.GetComponent<SpaSalonController>().blinkCounter--;
        if (Camera.main.GetComponent<SpaSalonController>().blinkCounter == 0)
        {
            Camera.main.GetComponent<SpaSalonController>().canBlink = true;
        }
    }

    public void OnSwap()
    {
        isSelected = false;

        Camera.main.GetComponent<SpaSalonController>().canBlink = true;
    }
}
