/*
 * Drives a Unity dress-up screen. At Start it parses the item-definition text asset into
 * categories, keeping only those named in categoriesMappings, and fills the slot icons of the
 * first panel. After a short delay it sizes the item list to the canvas. OpenGroup rebuilds a list
 * of item entries for one mapped category and marks video- or purchase-locked items; OnItemClick
 * checks the lock, loads the sprite sheet from Resources, applies it to the character through
 * dressUpHolder and saves a "category#texture#localIndex" string in GlobalVariables. The field
 * currentGroup links these calls: OpenGroup sets it, and OnItemClick, OnUnlockItemVideo and
 * OnUnlockItemsBought read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DressUpSalonConroller : MonoBehaviour
{
    /// <summary>
    /// Receives every sprite change made in OnItemClick; the Character sprites are also cleared
    /// directly through it when outfits conflict.
    /// </summary>
    public DressUpLogic dressUpHolder;

    /// <summary>
    /// Text parsed by LoadItemsDeffinitions: one entry per line, with '%' lines naming a category
    /// and '#'-separated lines describing items.
    /// </summary>
    public TextAsset itemsDeffinitions;
    /// <summary>
    /// Replaced with a new list in Start and filled only by LoadItemsDeffinitions; every category
    /// and item lookup in this class indexes into it.
    /// </summary>
    public List<Category> categories;
    /// <summary>
    /// Links a slot number (the mapping's index field) to a category name. SetGroup and OpenGroup
    /// match on that index field, while OnItemClick, OnUnlockItemVideo and OnUnlockItemsBought use
    /// currentGroup directly as a list position, so the two agree only when the mapping at position
    /// n has index n.
    /// </summary>
    public List<CategoryIndex> categoriesMappings;
    /// <summary>
    /// Assigned to a character slot whenever an item is removed, or when a conflicting outfit piece
    /// is cleared.
    /// </summary>
    public Sprite defaultEmptySprite;

    /// <summary>
    /// Panel for slots 0 to 3; SetGroup(0) writes its icons.
    /// </summary>
    public GameObject group1;
    /// <summary>
    /// Panel for slots 4 to 9, written by SetGroup(1) into its children 0 to 5.
    /// </summary>
    public GameObject group2;
    /// <summary>
    /// Which panel is shown: 0 for group1, 1 for group2. The paging methods only move between these
    /// two values.
    /// </summary>
    public int currentGroupHolder;
    /// <summary>
    /// Slot whose item list was last built by OpenGroup; -1 until the first OpenGroup call.
    /// OnItemClick switches on it to decide which body part changes.
    /// </summary>
    public int currentGroup = -1;
    public GameObject menuButtons;

    /// <summary>
    /// Its first child's first child is the content object that OpenGroup fills with entries and
    /// that the unlock handlers walk.
    /// </summary>
    public GameObject itemsListHolder;
    public GameObject itemPrefab;
    /// <summary>
    /// Icon of the first list entry, the one that removes the item.
    /// </summary>
    public Sprite noItemSprite;

    /// <summary>
    /// Hold the sprites most recently applied by OnItemClick for the dress and the two hair layers.
    /// </summary>
    public Sprite dress;
    public Sprite backHair;
    public Sprite frontHair;

    public GameObject leaveSceneDialog;
    public GameObject listNativeAd;

    public bool inAppItemsUnlocked;

    /// <summary>
    /// Set by OnItemClick just before an ad is played, and read by OnUnlockItemVideo when the ad
    /// callback runs.
    /// </summary>
    public int itemIndexToUnlock = -1;

    /// <summary>
    /// Snapshot of three outfit values taken in Start; Reset writes them back after clearing the
    /// girl's settings.
    /// </summary>
    public string usedDress;
    public string usedhat;
    public string usedNecklace;

    public GameObject goToPreviousSceneDialog;

    private void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

        // Captured before any click can change GlobalVariables, so Reset can restore what was worn
        // on entry.
        usedDress = GlobalVariables.Instance.dress;
        usedhat = GlobalVariables.Instance.hat;
        usedNecklace = GlobalVariables.Instance.necklace;

        categories = new List<Category>();

        // Only categories listed in the scene's mappings are parsed; the rest of the definitions
        // file is skipped.
        List<string> categoriesInScene = new List<string>();

        for (int i = 0; i < categoriesMappings.Count; i++)
        {
            categoriesInScene.Add(categoriesMappings[i].categoryName);
        }
        
        // Must run before SetGroup, which reads categories to fill the slot icons.
        LoadItemsDeffinitions(categoriesInScene);

        SetGroup(0);

        // Resizing runs 0.1 s later instead of inside Start.
        Invoke("ChangeAnchor", 0.1f);
    }

    /// <summary>
    /// Fits the list area to the canvas. The list's parent and the PopUps object take the full
    /// canvas size, the list takes 88% of the height, and the list's first child takes 89% of the
    /// list height. Example: a 1080x1920 canvas gives a list of 1080x1689.6 and a child height of
    /// about 1503.7, while the child keeps its own width.
    /// </summary>
    public void ChangeAnchor()
    {
        //Change the anchor posision
        float width = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width;
        float heigth = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height;

        // The parent is sized before the list because both read the same canvas rect.
        itemsListHolder.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().sizeDelta = new Vector2(width, heigth);
        itemsListHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(width, heigth * .88f);

        // Only the height changes; the width is read back from the child itself.
        itemsListHolder.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemsListHolder.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().sizeDelta.x, itemsListHolder.GetComponent<RectTransform>().sizeDelta.y * 0.89f);
        GameObject.Find("Canvas/PopUps").GetComponent<RectTransform>().sizeDelta = new Vector2(width, heigth);
    }

    /// <summary>
    /// Restarts the dress-up on the current screen. SetGroup(0) repaints the first panel's icons,
    /// ResetGirlSettings clears GlobalVariables, and the dress, hat and necklace captured at Start
    /// are written back. Then the princess object redraws from GlobalVariables. The order matters:
    /// restoring before the reset would be wiped out.
    /// </summary>
    public void Reset()
    {
        SoundManager.Instance.PlaySound("button");

        SetGroup(0);

        GlobalVariables.Instance.ResetGirlSettings();

        GlobalVariables.Instance.dress = usedDress;
        GlobalVariables.Instance.hat = usedhat;
        GlobalVariables.Instance.necklace = usedNecklace;

        // Found by a fixed hierarchy path; renaming any object on it makes Find return null here.
        GameObject.Find("Canvas/MainMenu/AnimationHolder/PrincessFinalDressUp").GetComponent<GirlSkinController>().SetGirlClothes();
    }

    public void UnlockItems()
    {
    }

    /// <summary>
    /// Writes the confirmation text into the dialog's Text found at a fixed child path, then shows
    /// it through the MenuManager on the Canvas.
    /// </summary>
    public void HomeButtonClick()
    {
        leaveSceneDialog.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "您确定要返回主菜单吗？当前的进展将被删除。";
        GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(leaveSceneDialog);
    }

    //Get the sprite from theres specific categoy and item.
    public List<Sprite> LoadSpiltSpriteAt(int categoryIndex, int itemIndex)
    {
        // Returns a two-element list: [0] is the sprite from the item's textureName sheet and [1]
        // the sprite at the same position in its splitTextureName sheet. OnItemClick uses these as
        // front and back hair.
        List<Sprite> sprites = new List<Sprite>();
        // Resources.LoadAll returns every sprite sliced from the asset at
        // "Items/<category>/<texture>", in an array, or an empty array if nothing is there.
        Sprite[] all = Resources.LoadAll<Sprite>("Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
        Sprite[] split = Resources.LoadAll<Sprite>("Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].splitTextureName);
        // An empty sheet is only logged; the indexing below still requires both sheets to hold at
        // least index+1 sprites.
        if (all.Length == 0)
        {
            Debug.Log("NULL: Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
        }
        // Without isFromSprite the item's position in its category doubles as the sheet index.
        // With it, localIndex picks one slice from a shared sheet: item 7 with localIndex 2 uses
        // sprite 2.
        int index = itemIndex;
        if (categories[categoryIndex].items[itemIndex].isFromSprite)
        {
            index = categories[categoryIndex].items[itemIndex].localIndex;
        }

        sprites.Add(all[index]);
        sprites.Add(split[index]);
        return sprites;
    }

    /// <summary>
    /// Single-sprite loader shared by most body parts. It picks the sheet slice with the same
    /// itemIndex/localIndex rule as LoadSpiltSpriteAt and logs, but still returns, a null slice.
    /// </summary>
    public Sprite LoadSpriteAt(int categoryIndex, int itemIndex)
    {
        Sprite[] data = Resources.LoadAll<Sprite>("Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
        if (data.Length == 0)
        {
            Debug.Log("NULL: Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
        }
        int index = itemIndex;
        if (categories[categoryIndex].items[itemIndex].isFromSprite)
        {
            index = categories[categoryIndex].items[itemIndex].localIndex;
        }
        Sprite result = data[index];
        if (result==null)
        {
            Debug.Log("NO SPRITE FOUND!");
        }
        return result;
    }

    /// <summary>
    /// Returns the slice right after the item's own, so left and right pieces must sit next to each
    /// other in the sheet. Example: localIndex 4 gives the left sock at 4 through LoadSpriteAt and
    /// the right sock at 5 here. The sheet must therefore hold at least index+2 sprites.
    /// </summary>
    public Sprite LoadSymetricSpriteAt(int categoryIndex, int itemIndex)
    {
        Sprite[] data = Resources.LoadAll<Sprite>("Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
        if (data.Length == 0)
        {
            Debug.Log("NULL: Items/" + categories[categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
        }
        int index = itemIndex;
        if (categories[categoryIndex].items[itemIndex].isFromSprite)
        {
            index = categories[categoryIndex].items[itemIndex].localIndex;
        }
        Sprite result = data[index+1];
        if (result == null)
        {
            Debug.Log("NO SPRITE FOUND!");
        }
        return result;
    }

    /// <summary>
    /// Looks the category up by name before loading. If no category has that name, the search falls
    /// back to category 0 for the item data, while the Resources path still uses the given name.
    /// </summary>
    public Sprite LoadSpriteAt(string categoryName, int itemIndex)
    {
        int targetCategory = 0;
        for (int i = 0; i < categories.Count; i++)
        {
            if (categories[i].name == categoryName)
            {
                targetCategory = i;
                break;
            }
        }

        Sprite[] data = Resources.LoadAll<Sprite>("Items/" + categoryName + "/" + categories[targetCategory].items[itemIndex].textureName);
        int index = itemIndex;
        if (categories[targetCategory].items[itemIndex].isFromSprite)
        {
            index = categories[targetCategory].items[itemIndex].localIndex;
        }
        Sprite result = data[index];
        if (result == null)
        {
            Debug.Log("NO SPRITE FOUND!");
        }
        return result;
    }

    //This wil populate the category entrances
    public void LoadItemsDeffinitions(List<string> wantedCategories)
    {
        // Lines are split on '\n' only. A line is skipped if it contains "//" anywhere, or if it
        // is empty.
        string[] lines = itemsDeffinitions.text.Split('\n');

        // currentCategory is the list position that item lines are appended to;
        // currentStateCategory is true while the lines under an unwanted header are being skipped.
        int currentCategory = 0;
        bool currentStateCategory = false;

        for (int i = 0; i < lines.Length; i++)
        {
            if (!lines[i].Contains("//") && !string.IsNullOrEmpty(lines[i]))
            {
                // A header line: the category name is the text after the first '%'. Example:
                // "%Hats" gives "Hats".
                if (lines[i].Contains("%"))
                {
                    string name = lines[i].Split('%')[1];

                    // With a null filter every category is kept; otherwise headers not in the list
                    // switch on skipping until the next header.
                    if (wantedCategories != null)
                    {
                        if (!wantedCategories.Contains(name))
                        {
                            currentStateCategory = true;
                            continue;
                        }
                        else
                        {
                            currentStateCategory = false;
                        }
                    }
                    else
                    {
                        currentStateCategory = false;
                    }

                    // A repeated header finds the existing category and points currentCategory at
                    // it, so its items are appended. A new name leaves currentCategory equal to
                    // the old Count, which becomes the new category's position once it is added.
                    if (categories.Count > 0)
                    {
                        currentCategory = 0;
                        for (int j = 0; j < categories.Count; j++)
                        {
                            if (categories[j].name == name)
                            {
                                break;
                            }
                            else
                            {
                                currentCategory++;
                            }
                        }
                        if (currentCategory == categories.Count)
                        {
                            Category cat = new Category() { name = name, items = new List<Item>() };
                            categories.Add(cat);
                            // Lock configuration is loaded once, only when a category is first
                            // created.
                            GlobalVariables.Instance.LoadItemsLockConfiguration(name);
                        }
                    }
                    else
                    {
                        // On the first header the list is empty and currentCategory is still 0,
                        // which is the new category's position.
                        Category cat = new Category() { name = name, items = new List<Item>() };
                        categories.Add(cat);
                        GlobalVariables.Instance.LoadItemsLockConfiguration(name);
                    }
                }
                else
                {
                    if (currentStateCategory)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(lines[i]))
                    {
                        // Item fields by position: 0 name, 1 index, 2 textureName, 3 lockType, 4
                        // isFrontMask, 5 isFromSprite. When isFromSprite is true, the optional
                        // fields are 6 localIndex, 7 isSymmetricPair, 8 isSplitPair and 9
                        // splitTextureName. int.Parse and bool.Parse throw on malformed fields,
                        // which stops the whole load.
                        string[] item = lines[i].Split('#');

                        Item itemData = new Item()
                        {
                            name = item[0],
                            index = int.Parse(item[1]),
                            textureName = item[2],
                            lockType = int.Parse(item[3]),
                            isFrontMask = bool.Parse(item[4]),
                            isFromSprite = bool.Parse(item[5])
                        };
                        if (itemData.isFromSprite)
                        {
                            if (item.Length >= 7)
                            {
                                itemData.localIndex = int.Parse(item[6]);
                            }
                            if (item.Length >= 8)
                            {
                                if (item.Length >= 9)
                                {
                                    itemData.isSymmetricPair = bool.Parse(item[7]);
                                    itemData.isSplitPair = bool.Parse(item[8]);
                                    // A split pair is never also marked symmetric, and it takes
                                    // its second sheet name from field 9.
                                    if (itemData.isSplitPair)
                                    {
                                        itemData.isSymmetricPair = false;
                                        itemData.splitTextureName = item[9];
                                    }
                                }
                                else
                                {
                                    itemData.isSymmetricPair = bool.Parse(item[7]);
                                }
                            }
                        }
                        // The lock type read from the file is always overwritten. When
                        // GlobalVariables holds lock statuses, the entry at the item's index is
                        // used, so that index must be within the status list; otherwise the lock
                        // is 0.
                        if (GlobalVariables.Instance.itemsLockStatuses.Count > 0)
                        {
                            itemData.lockType = GlobalVariables.Instance.itemsLockStatuses[itemData.index];
                        }
                        else
                        {
                            itemData.lockType = 0;
                        }
                        // After the in-app purchase every item parsed from then on is free.
                        if (inAppItemsUnlocked)
                        {
                            itemData.lockType = 0;
                        }

                        // Items go to the category set by the last wanted header; item lines
                        // before any header go to category 0.
                        categories[currentCategory].items.Add(itemData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks purchased items as unlocked and, if the list is open, hides the lock icon on every
    /// entry except the first. The first entry is the empty slot and may have no lock to hide.
    /// </summary>
    public void OnUnlockItemsBought()
    {
        inAppItemsUnlocked=true;
        if (itemsListHolder.activeInHierarchy)
        {
            for (int i = 0; i < categories.Count; i++)
            {
                if (categories[i].name == categoriesMappings[currentGroup].categoryName)
                {
                    break;
                }
            }
            // The loop runs childCount-1 times and reads child i+1, so it covers children 1 to
            // childCount-1.
            for (int i = 0; i < itemsListHolder.transform.GetChild(0).GetChild(0).childCount - 1; i++)
            {
                if (itemsListHolder.transform.GetChild(0).GetChild(0).GetChild(i + 1).gameObject.GetComponent<ItemController>() != null)
                {
                    itemsListHolder.transform.GetChild(0).GetChild(0).GetChild(i + 1).gameObject.GetComponent<ItemController>().lockIcon.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Ad-completion callback passed by OnItemClick. It records the unlock in GlobalVariables under
    /// the current slot's category and itemIndexToUnlock, then hides the lock of the entry whose
    /// ItemController.index matches. Nothing happens if the list was closed while the ad played.
    /// </summary>
    public void OnUnlockItemVideo()
    {
        if (itemsListHolder.activeInHierarchy)
        {
            int targetCategory = 0;
            for (int i = 0; i < categories.Count; i++)
            {
                if (categories[i].name == categoriesMappings[currentGroup].categoryName)
                {
                    targetCategory = i;
                    break;
                }
            }
            GlobalVariables.Instance.UnlockVideoItem(categories[targetCategory].name, itemIndexToUnlock);
            // Starts at child 1 to skip the empty entry.
            for (int i = 1; i < itemsListHolder.transform.GetChild(0).GetChild(0).childCount; i++)
            {
                if (itemsListHolder.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.GetComponent<ItemController>().index == itemIndexToUnlock)
                {
                    itemsListHolder.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.GetComponent<ItemController>().lockIcon.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Applies the chosen item to the slot in currentGroup. Index -1 removes the item. Index 0 also
    /// reaches the Hair slot from its first list entry, because OpenGroup gives that entry 0
    /// instead of -1. After the lock checks, each slot case loads its sprites, saves
    /// "category#texture#localIndex" (for example "Hats#sheet#3") in GlobalVariables and updates
    /// dressUpHolder. The list is always closed at the end.
    /// </summary>
    public void OnItemClick(int index)
    {
        SoundManager.Instance.PlaySound("button");
        // Left at 0 for index -1; the slot cases do not read it in that case.
        int targetCategory = 0;
        if (index != -1)
        {
            for (int i = 0; i < categories.Count; i++)
            {
                if (categories[i].name == categoriesMappings[currentGroup].categoryName)
                {
                    targetCategory = i;
                    break;
                }
            }
            // Lock types: 0 free, 1 needs a watched video, 2 needs the in-app purchase. Any other
            // value falls through and equips.
            int lockType = categories[targetCategory].items[index].lockType;
            switch (lockType)
            {
                case 0:
                    {

                        break;
                    }
                case 1:
                    {
                        bool unlocked = false;
                        // Video unlocks are matched on both category name and the clicked index.
                        for (int i = 0; i < GlobalVariables.Instance.listOfItemsUnlockedByVideo.Count; i++)
                        {
                            if (GlobalVariables.Instance.listOfItemsUnlockedByVideo[i].categoryName == categories[targetCategory].name && GlobalVariables.Instance.listOfItemsUnlockedByVideo[i].itemIndex == index)
                            {
                                unlocked = true;
                                break;
                            }
                        }
                        // Nothing is equipped yet: the item is remembered and OnUnlockItemVideo
                        // runs as the ad callback.
                        if (!unlocked)
                        {
                            itemIndexToUnlock = index;
                            SingletonMonoBehaviour<AndroidInterface>.Instance.PlayAd(() => { OnUnlockItemVideo(); });
                            return;
                        }
                        break;
                    }
                case 2:
                    {
                        // Without the purchase the click ends here and nothing changes.
                        if (!inAppItemsUnlocked)
                        {
                            GameObject.Find("Canvas").GetComponent<MenuManager>();
                            return;
                        }
                        break;
                    }
            }
        }
        switch (currentGroup)
        {
            case 0:
                {
                    // Hair uses two layers from the split loader: [0] front, [1] back. Both saved
                    // strings share the item's localIndex but name different sheets.
                    if (index != -1)
                    {
                        List<Sprite> hair = LoadSpiltSpriteAt(targetCategory, index);
                        frontHair = hair[0];
                        backHair = hair[1];
                        dressUpHolder.ChangeBackHair(backHair);
                        dressUpHolder.ChangeFrontHair(frontHair);
                        GlobalVariables.Instance.frontHair = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        GlobalVariables.Instance.backHair = categories[targetCategory].name + "#" + categories[targetCategory].items[index].splitTextureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                    }
                    else
                    {
                        // Only the saved strings are cleared; the hair sprites on the character
                        // stay as they were.
                        GlobalVariables.Instance.frontHair = string.Empty;
                        GlobalVariables.Instance.backHair = string.Empty;
                    }
                    break;
                }
            case 1:
                {
                    Sprite hat;
                    if (index != -1)
                    {
                        hat = LoadSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.hat = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                    }
                    else
                    {
                        hat = defaultEmptySprite;
                        GlobalVariables.Instance.hat = string.Empty;
                    }
                    dressUpHolder.ChangeHat(hat);
                    break;
                }
            case 2:
                {
                    Sprite corset;
                    if (index != -1)
                    {
                        corset = LoadSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.corrset = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                        dressUpHolder.Character.dress.sprite = defaultEmptySprite;
                        GlobalVariables.Instance.dress = string.Empty;
                    }
                    else
                    {
                        corset = defaultEmptySprite;
                        GlobalVariables.Instance.corrset = string.Empty;
                    }
                    dressUpHolder.ChangeCorset(corset);
                    break;
                }
            case 3:
                {
                    Sprite pants;
                    if (index != -1)
                    {
                        pants = LoadSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.skirt = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                        dressUpHolder.Character.dress.sprite = defaultEmptySprite;
                        GlobalVariables.Instance.dress = string.Empty;
                    }
                    else
                    {
                        pants = defaultEmptySprite;
                        GlobalVariables.Instance.skirt = string.Empty;
                    }
                    dressUpHolder.ChangePants(pants);
                    break;
                }
            case 4:
                {
                    if (index != -1)
                    {
                        // The dress is loaded by category name rather than by targetCategory,
                        // using the mapping of currentGroup.
                        dress = LoadSpriteAt(categoriesMappings[currentGroup].categoryName, index);
                        GlobalVariables.Instance.dress = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                        // A dress removes the corset and pants, the reverse of the corset and
                        // pants cases.
                        dressUpHolder.Character.corset.sprite = defaultEmptySprite;
                        dressUpHolder.Character.pants.sprite = defaultEmptySprite;
                        GlobalVariables.Instance.skirt = string.Empty;
                        GlobalVariables.Instance.corrset = string.Empty;
                    }
                    else
                    {
                        dress = defaultEmptySprite;
                        GlobalVariables.Instance.dress = string.Empty;
                    }
                    dressUpHolder.ChangeDress(dress);
                    break;
                }
            case 5:
                {
                    Sprite sockLeft;
                    Sprite sockRight;
                    if (index != -1)
                    {
                        // Socks and shoes take left and right from consecutive slices.
                        sockLeft = LoadSpriteAt(targetCategory, index);
                        sockRight = LoadSymetricSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.sock = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                    }
                    else
                    {
                        sockLeft = defaultEmptySprite;
                        sockRight = defaultEmptySprite;
                        GlobalVariables.Instance.sock = string.Empty;
                    }
                    dressUpHolder.ChangeSockLeft(sockLeft);
                    dressUpHolder.ChangeSockRight(sockRight);
                    break;
                }
            case 6:
                {
                    Sprite shoeLeft;
                    Sprite shoeRight;
                    if (index != -1)
                    {
                        shoeLeft = LoadSpriteAt(targetCategory, index);
                        shoeRight = LoadSymetricSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.shoe = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                    }
                    else
                    {
                        shoeLeft = defaultEmptySprite;
                        shoeRight = defaultEmptySprite;
                        GlobalVariables.Instance.shoe = string.Empty;
                    }
                    dressUpHolder.ChangeLeftShoe(shoeLeft);
                    dressUpHolder.ChangeRightShoe(shoeRight);
                    break;
                }
            case 7:
                {
                    Sprite bracelet;
                    if (index != -1)
                    {
                        bracelet = LoadSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.bracelet = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                    }
                    else
                    {
                        bracelet = defaultEmptySprite;
                        GlobalVariables.Instance.bracelet = string.Empty;
                    }
                    dressUpHolder.ChangeBracelet(bracelet);
                    break;
                }
            case 8:
                {
                    Sprite bag;
                    if (index != -1)
                    {
                        bag = LoadSpriteAt(targetCategory, index);
                        GlobalVariables.Instance.bag = categories[targetCategory].name + "#" + categories[targetCategory].items[index].textureName + "#" + categories[targetCategory].items[index].localIndex;
                        SoundManager.Instance.PlaySound("shout");
                    }
                    else
                    {
                        bag = defaultEmptySprite;
                        GlobalVariables.Instance.bag = string.Empty;
                    }
                    dressUpHolder.ChangeBag(bag);
                    break;
                }
        }
        // Plays the close sound and hides the list after every equip or removal, including index
        // -1.
        CloseItemHolder();
    }

    /// <summary>
    /// Pages forward. From panel 0 it hides group1, shows group2 and paints its icons. From panel 1
    /// it leaves the scene through the preload scene, with "FinalScreen" as the next scene.
    /// </summary>
    public void OpenNextGroupContainer()
    {
        SoundManager.Instance.PlaySound("button");
        if (currentGroupHolder == 0)
        {
            // Inside this branch the first switch always takes case 0, and after the increment the
            // second always takes case 1.
            switch (currentGroupHolder)
            {
                case 0:
                    {
                        group1.SetActive(false);
                        break;
                    }
                case 1:
                    {
                        group2.SetActive(false);
                        break;
                    }
            }
            currentGroupHolder++;
            switch (currentGroupHolder)
            {
                case 0:
                    {
                        group1.SetActive(true);
                        break;
                    }
                case 1:
                    {
                        group2.SetActive(true);
                        break;
                    }
            }
            SetGroup(currentGroupHolder);
        }
        else if (currentGroupHolder == 1)
        {
            // The target must be set before the load, since PreloadScript reads nextScene after
            // the switch.
            PreloadScript.nextScene = "FinalScreen";
            Application.LoadLevel("PreloadScene");
        }
    }

    /// <summary>
    /// Pages back from panel 1 to panel 0; on panel 0 it instead asks for confirmation through
    /// goToPreviousSceneDialog, with its text set at a fixed child path.
    /// </summary>
    public void OpenPreviousGroupContainer()
    {
        SoundManager.Instance.PlaySound("button");
        if (currentGroupHolder == 1)
        {
            switch (currentGroupHolder)
            {
                case 0:
                    {
                        group1.SetActive(false);
                        break;
                    }
                case 1:
                    {
                        group2.SetActive(false);
                        break;
                    }
            }
            currentGroupHolder--;
            switch (currentGroupHolder)
            {
                case 0:
                    {
                        group1.SetActive(true);
                        break;
                    }
                case 1:
                    {
                        group2.SetActive(true);
                        break;
                    }
            }
            SetGroup(currentGroupHolder);
        }
        else
        {
            goToPreviousSceneDialog.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<UnityEngine.UI.Text>().text = "你确定要回到上一步吗？当前的进展将被删除。";
            GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(goToPreviousSceneDialog);
        }
    }

    public void ToggleMenuButtons()
    {
        SoundManager.Instance.PlaySound("button");
        if (menuButtons.activeInHierarchy)
        {
            menuButtons.SetActive(false);
        }
        else
        {
            menuButtons.SetActive(true);
        }
    }

    /// <summary>
    /// Paints the slot icons of one panel. For each slot number it finds the mapping with that
    /// index and then the category with that name, and shows the first item's sprite in the slot's
    /// child 1. Slots with no mapping or no parsed category keep their old icon. Index 0 covers
    /// slots 0 to 3 in group1, and index 1 covers slots 4 to 9 in group2's children 0 to 5.
    /// </summary>
    public void SetGroup(int index)
    {
        switch (index)
        {
            case 0:
                {
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < categoriesMappings.Count; j++)
                        {
                            if (categoriesMappings[j].index == i)
                            {
                                for (int k = 0; k < categories.Count; k++)
                                {
                                    if (categories[k].name == categoriesMappings[j].categoryName)
                                    {
                                        Sprite sprite = LoadSpriteAt(k, 0);
                                        group1.transform.GetChild(i).GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
                                        // Hair shows two layers: child 1 gets the back half and
                                        // child 2 the front half. The back half is loaded with the
                                        // slot number i as item index, so only a Hair slot at 0
                                        // shows both halves of item 0.
                                        if (categoriesMappings[j].categoryName == "Hair")
                                        {
                                            group1.transform.GetChild(i).GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().sprite = LoadSpiltSpriteAt(k, i)[1];
                                            group1.transform.GetChild(i).GetChild(2).gameObject.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
                                        }
                                        break;
                                    }
                                }
                                // Only the first mapping with a matching index is used.
                                break;
                            }
                        }
                    }
                    break;
                }
            case 1:
                {
                    for (int i = 4; i < 10; i++)
                    {
                        for (int j = 0; j < categoriesMappings.Count; j++)
                        {
                            if (categoriesMappings[j].index == i)
                            {
                                for (int k = 0; k < categories.Count; k++)
                                {
                                    if (categories[k].name == categoriesMappings[j].categoryName)
                                    {
                                        Sprite sprite = LoadSpriteAt(k, 0);
                                        group2.transform.GetChild(i - 4).GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the item list for slot index. Reopening the last slot while entries exist only
    /// reactivates and shifts it. Otherwise it destroys the old entries, adds an empty entry, then
    /// one entry per item of the mapped category with its icon and lock state. Finally it sets
    /// currentGroup, which the click and unlock handlers rely on.
    /// </summary>
    public void OpenGroup(int index)
    {
        SoundManager.Instance.PlaySound("button");
        if (currentGroup==index&&itemsListHolder.transform.GetChild(0).GetChild(0).childCount > 0)
        {
            itemsListHolder.SetActive(true);
            // Moves the content down by half of childCount*210, relative to its current position;
            // integer division applies, so 9 entries give 945.
            itemsListHolder.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(itemsListHolder.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, itemsListHolder.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y - ((itemsListHolder.transform.GetChild(0).GetChild(0).childCount * 210)/2), 0);
            return;
        }
        currentGroup = index;

        for (int i = 0; i < itemsListHolder.transform.GetChild(0).GetChild(0).childCount; i++)
        {
            // Destroy takes effect later in the frame, so DetachChildren empties the child list at
            // once and the count used below includes only new entries.
            Destroy(itemsListHolder.transform.GetChild(0).GetChild(0).GetChild(i).gameObject);
        }
        itemsListHolder.transform.GetChild(0).GetChild(0).DetachChildren();

        string categoryToLoad = string.Empty;

        for (int i = 0; i < categoriesMappings.Count; i++)
        {
            if (categoriesMappings[i].index == index)
            {
                categoryToLoad = categoriesMappings[i].categoryName;
                break;
            }
        }

        // Always the first entry. Hair gets index 0, so clicking it puts on the first hair item;
        // the other slots get -1, so it removes the item.
        GameObject emptyItem = Instantiate(itemPrefab, itemsListHolder.transform.position, Quaternion.identity);
        emptyItem.transform.SetParent(itemsListHolder.transform.GetChild(0).GetChild(0));
        // SetParent keeps world scale by default, so the scale is set back to one under the list.
        emptyItem.transform.GetComponent<RectTransform>().localScale = Vector3.one;
        if (categoryToLoad == "Hair")
        {
            emptyItem.GetComponent<ItemController>().index = 0;
        }
        else
        {
            emptyItem.GetComponent<ItemController>().index = -1;
        }
        emptyItem.GetComponent<ItemController>().contentIcon.GetComponent<UnityEngine.UI.Image>().sprite = noItemSprite;
        emptyItem.GetComponent<ItemController>().sceneController = gameObject;
        emptyItem.GetComponent<ItemController>().lockIcon.SetActive(false);

        for (int i = 0; i < categories.Count; i++)
        {
            if (categories[i].name == categoryToLoad)
            {
                for (int j = 0; j < categories[i].items.Count; j++)
                {
                    GameObject item = Instantiate(itemPrefab, itemsListHolder.transform.position, Quaternion.identity);
                    item.transform.SetParent(itemsListHolder.transform.GetChild(0).GetChild(0));
                    item.transform.GetComponent<RectTransform>().localScale = Vector3.one;
                    // The entry carries the index field from the definitions; OnItemClick uses the
                    // value it receives as a position in the category's item list.
                    item.GetComponent<ItemController>().index = categories[i].items[j].index;
                    // The icon is loaded by position j.
                    item.GetComponent<ItemController>().contentIcon.GetComponent<UnityEngine.UI.Image>().sprite = LoadSpriteAt(categoryToLoad, j);
                    item.GetComponent<ItemController>().sceneController = gameObject;
                    item.GetComponent<ItemController>().secondaryContentIcon.enabled = false;
                    item.GetComponent<ItemController>().secondaryContentIcon.gameObject.SetActive(false);

                    // Hair entries also show the back half in the secondary icon; other categories
                    // hide it.
                    if (categoryToLoad == "Hair")
                    {
                        item.GetComponent<ItemController>().secondaryContentIcon.enabled = true;
                        item.GetComponent<ItemController>().secondaryContentIcon.sprite = LoadSpiltSpriteAt(i, j)[1];
                        item.GetComponent<ItemController>().secondaryContentIcon.gameObject.SetActive(true);
                    }

                    int lockType = categories[i].items[j].lockType;

                    switch (lockType)
                    {
                        case 0:
                            {
                                item.GetComponent<ItemController>().lockIcon.SetActive(false);
                                break;
                            }
                        case 1:
                            {
                                bool unlocked = false;
                                for (int k = 0; k < GlobalVariables.Instance.listOfItemsUnlockedByVideo.Count; k++)
                                {
                                    // Unlike OnItemClick, this check matches the video unlock
                                    // against the position j.
                                    if (GlobalVariables.Instance.listOfItemsUnlockedByVideo[k].categoryName == categoryToLoad && GlobalVariables.Instance.listOfItemsUnlockedByVideo[k].itemIndex == j)
                                    {
                                        unlocked = true;
                                        break;
                                    }
                                }
                                if (!unlocked)
                                {
                                    item.GetComponent<ItemController>().lockIcon.SetActive(true);
                                    item.GetComponent<ItemController>().lockIcon.GetComponent<UnityEngine.UI.Image>().sprite = item.GetComponent<ItemController>().watchWideoIcon;
                                }
                                else
                                {
                                    item.GetComponent<ItemController>().lockIcon.SetActive(false);
                                }
                                break;
                            }
                        case 2:
                            {
                                if (!inAppItemsUnlocked)
                                {
                                    item.GetComponent<ItemController>().lockIcon.SetActive(true);
                                    item.GetComponent<ItemController>().lockIcon.GetComponent<UnityEngine.UI.Image>().sprite = item.GetComponent<ItemController>().buyInAppIcon;
                                }
                                else
                                {
                                    item.GetComponent<ItemController>().lockIcon.SetActive(false);
                                }
                                break;
                            }
                        default:
                            {
                                item.GetComponent<ItemController>().lockIcon.SetActive(false);
                                break;
                            }
                    }
                }
                break;
            }
        }
        itemsListHolder.SetActive(true);
        // Same downward shift as the reopen path, using the rebuilt child count: 1 empty entry
        // plus 8 items gives 9*210/2 = 945.
        itemsListHolder.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().localPosition = new Vector3(itemsListHolder.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, itemsListHolder.transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y - ((itemsListHolder.transform.GetChild(0).GetChild(0).childCount * 210) / 2), 0);
    }

    /// <summary>
    /// Also called at the end of every OnItemClick.
    /// </summary>
    public void CloseItemHolder()
    {
        SoundManager.Instance.PlaySound("close");

        itemsListHolder.SetActive(false);
    }

}
