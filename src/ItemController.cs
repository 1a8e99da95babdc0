/*
 * Represents one shop item. Clicking it logs a message and sends OnItemClick with its index to
 * sceneController; if no sceneController is assigned, nothing is sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemController : MonoBehaviour
{
    public int index;
    public string type;

    public GameObject lockIcon;
    public Image contentIcon;
    public Image secondaryContentIcon;
    public int lockState;

    public GameObject sceneController;

    public Sprite watchWideoIcon;
    public Sprite buyInAppIcon;

    void Start()
    {
        
    }

    public void ItemCLick()
    {
        Debug.Log("ITEM CLICK");
        if (sceneController!=null)
        {
            sceneController.SendMessage("OnItemClick", index);
        }
    }
}
