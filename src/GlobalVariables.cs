/*
 * Holds app-wide state in one persistent MonoBehaviour singleton: the chosen skin and mode, one
 * outfit string per clothing slot, the painted face mask bytes, item lock data and storage
 * permission flags. Scenes read and write these fields through Instance, and the outfit strings
 * use the "category#itemName#index" form that GirlSkinController parses.
 * LoadItemsLockConfiguration fills itemsLockStatuses for one category from a text asset.
 * OnPermissionStatus takes permission results as "REQUEST#TYPE" strings. ItemVideoUnlock records
 * which category and item index were unlocked by video.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalVariables : MonoBehaviour
{
	public string notificationMessage = "Girls are waiting for new facial painting...(Pitati Marka ili Vesnu za tekst).";
	public string pictureDirectoryName = "Face Paint Costume Party Salon";
    public static string applicationID;

	//Last selected options for girl skin.
	public static GlobalVariables Instance;
	/// <summary>
	/// Index into GirlSkinController's parallel body sprite arrays.
	/// </summary>
	public int skin;

	public int mode;

	/// <summary>
	/// Each slot holds "category#itemName#index" or an empty string for nothing chosen.
	/// </summary>
	public string hat = string.Empty;
	public string earrring = string.Empty;
	public string necklace = string.Empty;
	public string backHair = string.Empty;
	public string frontHair = string.Empty;
	public string corrset = string.Empty;
	public string skirt = string.Empty;
	public string dress = string.Empty;
	public string sock = string.Empty;
	public string shoe = string.Empty;
	public string bracelet = string.Empty;
	public string bag = string.Empty;

	/// <summary>
	/// Raw RGBA32 bytes for a 512 × 512 texture, turned back into a texture by GirlSkinController.
	/// </summary>
	[HideInInspector]
	public byte[] faceMask;

	/// <summary>
	/// One integer per item of currentCategory, in file order, filled by
	/// LoadItemsLockConfiguration.
	/// </summary>
	[HideInInspector]
    public List<int> itemsLockStatuses;
    public string currentCategory;
    public TextAsset itemLockConfiguration;    
    public List<ItemVideoUnlock> listOfItemsUnlockedByVideo;

    public bool storageGranted;
    public bool doingStorageRequest;

	private void Awake()
	{
        // The first instance becomes Instance and survives scene loads. A later instance leaves
        // Instance unchanged but still runs the two assignments below on itself.
        if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

        applicationID = "com.Girls.Beauty.Spa.Makeup.Artist";
        // Replaces any list assigned in the Inspector, so video unlocks start empty on every
        // Awake.
        listOfItemsUnlockedByVideo = new List<ItemVideoUnlock>();
	}
		
	/// <summary>
	/// Clears only the outfit slots; skin, mode, faceMask and lock data are kept.
	/// </summary>
	public void ResetGirlSettings()
	{
		hat = string.Empty;
		earrring = string.Empty;
		necklace = string.Empty;
		backHair = string.Empty;
		frontHair = string.Empty;
		corrset = string.Empty;
		skirt = string.Empty;
		dress = string.Empty;
		sock = string.Empty;
		shoe = string.Empty;
		bracelet = string.Empty;
		bag = string.Empty;
	}

    /// <summary>
    /// Scans itemLockConfiguration line by line. Lines containing '#' are skipped entirely. A line
    /// with '%' is a category header, and a non-blank line under the matching header adds the
    /// integer after its first '_'. For example, with category "Hats", the lines "%Hats", "cap_1",
    /// "bow_0", "%Shoes" give [1, 0]. The list is rebuilt on each call.
    /// </summary>
    public void LoadItemsLockConfiguration(string category)
    {
        currentCategory = category;
        itemsLockStatuses = new List<int>();

        var lines = itemLockConfiguration.text.Split('\n');
        bool inCurrentCategory = false;
        for (int i = 0; i < lines.Length; i++)
        {
            if(!lines[i].Contains("#"))
            {
                if(inCurrentCategory)
                {
                    if (lines[i].Contains("%"))
                    {
                        // Drops the header's first character, the '%' when it leads the line.
                        string tempCategoryName = lines[i].Substring(1, lines[i].Length - 1);
                        if (!string.IsNullOrEmpty(tempCategoryName))
                        {
                            // This is a substring test, so "Hat" would also match a "%Hats"
                            // header; the first matching header turns collection on and the next
                            // non-matching one turns it off.
                            if (tempCategoryName.Contains(currentCategory))
                            {
                                inCurrentCategory = true;
                            }
                            else
                            {
                                inCurrentCategory = false;
                            }
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(lines[i]))
                    {
                        // The text before the first '_' is ignored. A line with no '_' or a
                        // non-integer after it throws, which leaves the list partly filled.
                        itemsLockStatuses.Add(Int32.Parse(lines[i].Split('_')[1]));
                    }
                }
                else
                {
                    // Outside the current category only headers matter; item lines are passed
                    // over.
                    if (lines[i].Contains("%"))
                    {
                        string tempCategoryName = lines[i].Substring(1, lines[i].Length - 1);
                        if (!string.IsNullOrEmpty(tempCategoryName))
                        {
                            if (tempCategoryName.Contains(currentCategory))
                            {
                                inCurrentCategory = true;
                            }
                            else
                            {
                                inCurrentCategory = false;
                            }
                        }
                    }
                }
            }
        }
    }

    public void UnlockVideoItem(string category, int index)
    {
        var tempItem = new ItemVideoUnlock();
        tempItem.categoryName = category;
        tempItem.itemIndex = index;

        listOfItemsUnlockedByVideo.Add(tempItem);
    }

    /// <summary>
    /// The message is expected as "REQUEST#TYPE", such as "GRANTED#STORAGE". Only the STORAGE type
    /// changes storageGranted; other types, or requests other than GRANTED and DENIED, leave it as
    /// it was.
    /// </summary>
    public void OnPermissionStatus(string message)
    {
        // Cleared first, so the pending flag drops even if the message has no '#' and the indexing
        // below throws.
        doingStorageRequest = false;

        var splittedMessage = message.Split('#');
        var request = splittedMessage[0];
        var type = splittedMessage[1];

        if (request == "GRANTED")
        {
            if (type == "STORAGE")
            {
                storageGranted = true;
            }
        }
        else if (request == "DENIED")
        {
            if (type == "STORAGE")
            {
                storageGranted = false;
            }
        }
    }

    /// <summary>
    /// The message argument is ignored; this turns off Unity's global logger for every later Debug
    /// call.
    /// </summary>
    public void DisableLog(string msg)
    {
        Debug.unityLogger.logEnabled = false;
    }
}

/// <summary>
/// One video unlock: the category name and the item's index within that category.
/// </summary>
public class ItemVideoUnlock
{
    public string categoryName;
    public int itemIndex;
}
