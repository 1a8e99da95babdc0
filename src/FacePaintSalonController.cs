/*
 * Runs a face-paint salon scene. At start it parses a text asset of item definitions into
 * categories, keeping only the names listed in categoriesMappings and dropping entries in
 * texturesToExclude, then puts each category's first sprite on the buttons of three panels.
 * Opening a group rebuilds a scrolling item list from prefabs and marks items locked behind a
 * video or a purchase. Picking an item either loads a mask texture for the brush or sets earring
 * or necklace sprites and records them in GlobalVariables. currentGroup (a mapping index) and
 * currentGroupHolder (the visible panel) are shared state that most handlers read. Leaving forward
 * copies the painted pixels into GlobalVariables and loads the next scene through PreloadScene.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AdvancedMobilePaint;

public class FacePaintSalonController : MonoBehaviour
{
	/// <summary>
	/// Item index held between OnItemClick starting an ad and OnUnlockItemVideo running in the ad
	/// callback; it stays -1 until the first ad.
	/// </summary>
	public int              itemIndexToUnlock = -1;
	/// <summary>
	/// When false, Blink keeps rescheduling itself but leaves the eye objects as they are.
	/// </summary>
	public bool             canBlink = true;

	/// <summary>
	/// Line-based text read by LoadItemsDeffinitions: lines containing "//" and empty lines are
	/// skipped, a line with '%' starts a category, and other lines are '#'-separated item records.
	/// </summary>
	public TextAsset 	  itemsDeffinitions;
	/// <summary>
	/// Filled in Start; categories appear in the order their headers first occur in the definitions
	/// text.
	/// </summary>
	public List<Category> categories;
	/// <summary>
	/// Index into categoriesMappings of the list OpenGroup last built. Restart sets it to -1 so the
	/// next OpenGroup call always rebuilds.
	/// </summary>
	public int            currentGroup;

	/// <summary>
	/// Given to the painter at Start, and given to the brush as both brush and target after a mask
	/// is picked.
	/// </summary>
	public Texture2D      currentFaceMask;
	public Sprite         currentEarring, currentHeadPeace, currentNecklace;
	public Texture2D      defaultEmptyTexture;

	public GameObject itemsListHolder, itemPrefab;
	public bool       isFrontMask;
	public GameObject faceMaskHolder, brushHolder;
	public GameObject leftEarring, rightEarring;
	public GameObject necklaceHolder, hatHolder;

	/// <summary>
	/// Each entry pairs a button index with a category name. The names decide which categories get
	/// parsed, and OnItemClick branches on the index: 0-7 are masks, 8 is earrings and 9 is
	/// necklaces.
	/// </summary>
	public List<CategoryIndex> categoriesMappings;
	/// <summary>
	/// Three panels of category buttons; only the one chosen by currentGroupHolder is active.
	/// </summary>
	public GameObject group1, group2, group3;

	/// <summary>
	/// 0, 1 or 2 for the panel shown; moving forward past 2 leaves the scene.
	/// </summary>
	public int currentGroupHolder;

	public bool isTutorial;
	public Sprite defaultEmptySprite;
	public Sprite noItemSprite;
	public GameObject tutorialHolder;

	public GameObject blockInteractionObject;
	public GameObject menuButtons;

	/// <summary>
	/// When true, items load with lockType 0, and lockType 2 items are neither marked nor blocked.
	/// </summary>
	public bool inAppItemsUnlocked;

	/// <summary>
	/// Current blink state. A closed frame lasts 0.5 seconds and an open frame 2 to 5 seconds.
	/// </summary>
	public bool eyesShut;
	public GameObject eyeOpenLeft;
	public GameObject eyeOpenRight;
	public GameObject eyeClosedLeft;
	public GameObject eyeClosedRight;

	public GameObject leaveSceneDialog;
	/// <summary>
	/// Texture names per category whose items are dropped during parsing, so they never receive an
	/// item index.
	/// </summary>
	public List<ExcludeItems> texturesToExclude;
	public GameObject goToPreviosSalonDialog;
	// Use this for initialization
	void Start ()
	{
		// The mapping names are gathered first so that only those categories are parsed.
		categories = new List<Category> ();
		List<string> wantedCategories = new List<string> ();
		for (int i = 0; i < categoriesMappings.Count; i++) {
			wantedCategories.Add (categoriesMappings [i].categoryName);
		}
		LoadItemsDeffinitions (wantedCategories);

		faceMaskHolder.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint> ().SetDrawingTexture (currentFaceMask);



		// SetGroup reads categories, so it has to run after parsing.
		SetGroup (0);
		Invoke("Blink",2.0f);
		Invoke ("ChangeAnchor", 0.1f);

	}
	/// <summary>
	/// Sizes the list holder's parent and Canvas/PopUps to the full Canvas rect. The list holder
	/// gets 88% of that height and its first child 89% of the holder; on a 1920-high canvas that is
	/// 1689.6 and then 1503.7, with the child's width left unchanged.
	/// </summary>
	public void ChangeAnchor()
	{
	 
		float x = GameObject.Find ("Canvas").GetComponent<RectTransform> ().rect.width;
		float y = GameObject.Find ("Canvas").GetComponent<RectTransform> ().rect.height;
		itemsListHolder.GetComponent<RectTransform>().parent.GetComponent<RectTransform>().sizeDelta = new Vector2(x,y);
		itemsListHolder.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y * 0.88f);
		itemsListHolder.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemsListHolder.GetComponent<RectTransform>().GetChild(0).GetComponent<RectTransform>().sizeDelta.x, itemsListHolder.GetComponent<RectTransform>().sizeDelta.y * 0.89f);
		GameObject.Find ("Canvas/PopUps").GetComponent<RectTransform> ().sizeDelta = new Vector2 (x,y);
	}
	/// <summary>
	/// Swaps the open and closed eye objects and schedules itself again, so the single call in
	/// Start keeps the loop going for the object's lifetime.
	/// </summary>
	void Blink()
	{

		if (canBlink) {
			if (!eyesShut) {
				eyeOpenLeft.SetActive (false);
				eyeOpenRight.SetActive (false);
				eyeClosedLeft.SetActive (true);
				eyeClosedRight.SetActive (true);
				eyesShut = true;
			} else {
				eyeOpenLeft.SetActive (true);
				eyeOpenRight.SetActive (true);
				eyeClosedLeft.SetActive (false);
				eyeClosedRight.SetActive (false);
				eyesShut = false;
			}
		}
		// When canBlink is false eyesShut does not change, so the loop keeps the same delay every
		// round.
		if (eyesShut) {
			Invoke ("Blink", 0.5f);
			return;
		}
		Invoke ("Blink", UnityEngine.Random.Range(2f,5f));
	}
	/// <summary>
	/// Returns to the first panel, clears the earring, necklace and hat sprites, resets the girl
	/// settings in GlobalVariables and gives the painter the empty texture.
	/// </summary>
	public void Restart()
	{
		SoundManager.Instance.PlaySound ("button");
		group2.SetActive (false);
		group3.SetActive (false);
		group1.SetActive (true);
		SetGroup (0);
		currentGroupHolder = 0;
		// -1 matches no mapping index, so the next OpenGroup call cannot take its reuse shortcut.
		currentGroup = -1;
		leftEarring.GetComponent<Image>().sprite = defaultEmptySprite;
		rightEarring.GetComponent<Image>().sprite = defaultEmptySprite;
		necklaceHolder.GetComponent<Image> ().sprite = defaultEmptySprite;
		hatHolder.GetComponent<Image> ().sprite = defaultEmptySprite;
		GlobalVariables.Instance.ResetGirlSettings ();
		faceMaskHolder.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint> ().SetDrawingTexture (defaultEmptyTexture);
		brushHolder.SetActive (false);
	}

	/// <summary>
	/// Loads every sprite in the resource Items/&lt;category&gt;/&lt;textureName&gt; and returns
	/// the one at the item's localIndex, as used for sliced sheets. Unlike the name overload, it
	/// never checks isFromSprite.
	/// </summary>
	public Sprite LoadSpriteAt(int categoryIndex, int itemIndex)
	{
		Debug.Log ("Items/" + categories [categoryIndex].name + "/" + categories [categoryIndex].items [itemIndex].textureName);
		Sprite[] sprites = Resources.LoadAll<Sprite>("Items/" + categories [categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
		if (sprites.Length == 0) {
			Debug.Log ("NULL: Items/" + categories [categoryIndex].name + "/" + categories[categoryIndex].items[itemIndex].textureName);
		}
		Sprite wantedSprite = sprites [categories [categoryIndex].items [itemIndex].localIndex];
		if (wantedSprite == null) {
			Debug.Log ("NO SPRITE FOUND!");
		}
		
		return wantedSprite;
	}

	/// <summary>
	/// Finds the category by name and falls back to position 0 if no name matches. itemIndex is a
	/// position in that category's item list.
	/// </summary>
	public Sprite LoadSpriteAt(string categoryName, int itemIndex)
	{
		Sprite wantedSprite = null;
		int categoryIndex = 0;
		for (int i = 0; i < categories.Count; i++) {
			if (categories [i].name == categoryName) {
				categoryIndex = i;
				break;
			}
		}
		Debug.Log ("LOAD PATH: Items/" + categoryName + "/" + categories [categoryIndex].items [itemIndex].textureName +" index "+ itemIndex);

		Debug.Log ("INDEX " + itemIndex + "LOCAL " + categories[categoryIndex].items [itemIndex].localIndex);
		Sprite[] sprites = Resources.LoadAll<Sprite>("Items/" + categoryName + "/" + categories [categoryIndex].items [itemIndex].textureName);
		// A plain texture yields a single sprite, so element 0 is used. Sprite-sheet items pick
		// their slice by localIndex.
		if (!categories [categoryIndex].items [itemIndex].isFromSprite) {
			wantedSprite = sprites [0];
		}
		else
		{
			wantedSprite = sprites [categories [categoryIndex].items [itemIndex].localIndex];
		}
		if (wantedSprite == null) {
			Debug.Log ("NO SPRITE FOUND!");
		}

		return wantedSprite;
	}

	/// <summary>
	/// Walks the lines once. A header sets shouldAdd, which works as a skip flag: true after an
	/// unwanted header, so the item lines that follow are ignored until the next header. When
	/// wantedCategories is null, every category is kept.
	/// </summary>
	public void LoadItemsDeffinitions(List<string> wantedCategories)
	{
		string[] defs = itemsDeffinitions.text.Split ('\n');
		int existingCategoryIndex = 0;
		bool shouldAdd = false;
		int itemIndex = 0;



		for (int i = 0; i < defs.Length; i++) {
			if (!defs [i].Contains ("//") && !string.IsNullOrEmpty(defs[i])) {
				
				if (defs [i].Contains ("%")) {
					// The name is the text after the first '%'; for example "%Masks%" gives
					// "Masks".
					string wantedCategory = defs[i].Split('%')[1];
					if (wantedCategories != null) {
						if (!wantedCategories.Contains (wantedCategory)) {
							shouldAdd = true;
							continue;
						} else {
							shouldAdd = false;
						}
					} else {
						shouldAdd = false;
					}

					

					// existingCategoryIndex ends at the matching category, or at categories.Count
					// when there is none, which is the index the new category receives, so later
					// items land in it.
					if (categories.Count > 0) {
						existingCategoryIndex = 0;
						for (int j = 0; j < categories.Count; j++) {
							if (categories [j].name == wantedCategory) {
								break;
							}
							existingCategoryIndex++;
						}

						if (existingCategoryIndex == categories.Count) {
							Category cItem = new Category ();
							cItem.name = wantedCategory;
							cItem.items = new List<Item> ();
							categories.Add (cItem);
							// A new category loads its lock configuration from GlobalVariables,
							// and item numbering restarts at 0.
							GlobalVariables.Instance.LoadItemsLockConfiguration (wantedCategory);
							itemIndex = 0;

						}
					} else {
						Category cItem = new Category ();
						cItem.name = wantedCategory;
						cItem.items = new List<Item> ();
						categories.Add (cItem);
						GlobalVariables.Instance.LoadItemsLockConfiguration (wantedCategory);
						itemIndex = 0;

					}
				}
				 else if (!shouldAdd && !string.IsNullOrEmpty(defs[i])){
					// Record fields: 0 name, 2 texture name, 3 lock type, 4 front-mask flag, 5
					// sprite-sheet flag. Sprite-sheet items may add 6 local index, 7 symmetric
					// pair, 8 split pair and 9 split texture name. Field 1 is not read. For
					// example, "a#b#c#1#true#true#3" gives textureName "c" and localIndex 3.
					string[] fields = defs [i].Split ('#');
					Item item = new Item ();
					item.name = fields [0];
					item.index = itemIndex;
					item.textureName = fields [2];
					item.lockType = int.Parse (fields [3]);
					item.isFrontMask = bool.Parse (fields [4]);
					item.isFromSprite = bool.Parse (fields [5]);
					if (item.isFromSprite)
					{
						if (fields.Length >= 7) {
							item.localIndex = int.Parse (fields [6]);
						}
						if (fields.Length >= 8) {
							
							if (fields.Length >= 9) {
								item.isSymmetricPair = bool.Parse (fields [7]);
								item.isSplitPair = bool.Parse (fields [8]);
								// A split pair clears the symmetric flag and takes its second
								// texture name from field 9.
								if (item.isSplitPair) {
									item.isSymmetricPair = false;
									item.splitTextureName = fields [9];
								}
							} else {
								item.isSymmetricPair = bool.Parse (fields [7]);
							}
						}
					}
					// Once lock statuses exist, the lock type from the text is replaced by the
					// stored status at this item's index; otherwise it becomes 0.
					// inAppItemsUnlocked then forces 0.
					if (GlobalVariables.Instance.itemsLockStatuses.Count > 0) {
						item.lockType = GlobalVariables.Instance.itemsLockStatuses [item.index];
					} else {
						item.lockType = 0;
					}
					if (inAppItemsUnlocked) {
						item.lockType = 0;
					}





					// Only the exclusion entry whose categoryName matches the current category is
					// checked against the texture name.
					bool shouldExclude = false;
					for (int exIndex = 0; exIndex < texturesToExclude.Count; exIndex++) {
						if (categories [existingCategoryIndex].name == texturesToExclude [exIndex].categoryName) {
							for (int tIndex = 0; tIndex < texturesToExclude [exIndex].textureName.Count; tIndex++) {
								if (texturesToExclude [exIndex].textureName [tIndex] == item.textureName) {
									shouldExclude = true;
									break;
								}
							}
						}
						if (shouldExclude) {
							break;
						}
					}
					// Excluded items do not advance itemIndex, so the kept items are numbered
					// without gaps.
					if (!shouldExclude) {
						categories [existingCategoryIndex].items.Add (item);
						itemIndex++;
					}

				} 
			}
		}

	}


	/// <summary>
	/// Sets the purchase flag. If the list is open, it hides the lock icon on every row after the
	/// first one, which is the "no item" row OpenGroup creates. Rows live under child 0 of child 0
	/// of itemsListHolder.
	/// </summary>
	public void OnUnlockItemsBought()
	{
		inAppItemsUnlocked = true;
		if (itemsListHolder.activeInHierarchy) {
			for (int j = 0; j < categories.Count; j++) {
				if (categories [j].name == categoriesMappings [currentGroup].categoryName) {
					break;
				}
			}
			for (int i = 0; i < itemsListHolder.transform.GetChild (0).GetChild (0).childCount - 1; i++) {
				if (itemsListHolder.transform.GetChild (0).GetChild (0).GetChild (i + 1).gameObject.GetComponent<ItemController> () != null) {
					itemsListHolder.transform.GetChild (0).GetChild (0).GetChild (i + 1).gameObject.GetComponent<ItemController> ().lockIcon.SetActive (false);
				}
			}
		}
	}
	/// <summary>
	/// Runs from the ad callback. It records itemIndexToUnlock for the category of currentGroup
	/// (position 0 if none matches) in GlobalVariables, then hides that row's lock icon. The loop
	/// starts at 1 to skip the "no item" row.
	/// </summary>
	public void OnUnlockItemVideo()
	{
		if (itemsListHolder.activeInHierarchy) {
			int categoryIndex = 0;
			for (int j = 0; j < categories.Count; j++) {
				if (categories [j].name == categoriesMappings [currentGroup].categoryName) {
					categoryIndex = j;
					break;
				}
			}
			GlobalVariables.Instance.UnlockVideoItem (categories [categoryIndex].name, itemIndexToUnlock);
			for (int i = 1; i < itemsListHolder.transform.GetChild (0).GetChild (0).childCount; i++) {
				if (itemsListHolder.transform.GetChild (0).GetChild (0).GetChild (i).gameObject.GetComponent<ItemController> ().index == itemIndexToUnlock) {
					itemsListHolder.transform.GetChild (0).GetChild (0).GetChild (i).gameObject.GetComponent<ItemController> ().lockIcon.SetActive (false);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Reopening the same group while rows exist only shows the list again. Otherwise the old rows
	/// are destroyed and the list is rebuilt for the category mapped to index.
	/// </summary>
	public void OpenGroup(int index)
	{
		SoundManager.Instance.PlaySound ("button");
		if (currentGroup == index && itemsListHolder.transform.GetChild (0).GetChild (0).childCount > 0) {
			Debug.Log ("NOT DESTROYING");
			itemsListHolder.SetActive (true);
			return;
		}
		currentGroup = index;


		for (int i = 0; i < itemsListHolder.transform.GetChild (0).GetChild (0).childCount; i++) {
			Destroy (itemsListHolder.transform.GetChild (0).GetChild (0).GetChild (i).gameObject);
		}
		// Destroy only takes effect at the end of the frame. Detaching keeps the old rows out of
		// childCount, which the positioning at the end relies on.
		itemsListHolder.transform.GetChild (0).GetChild (0).DetachChildren ();
		string categoryName = string.Empty;

		for (int i = 0; i < categoriesMappings.Count; i++) {
			if (categoriesMappings [i].index == index) {
				categoryName = categoriesMappings [i].categoryName;
				break;
			}
		}
		// The first row is a "no item" entry with index -1 and no lock; OnItemClick treats -1 as
		// clearing the slot.
		GameObject itemControllerObject = Instantiate(itemPrefab, itemsListHolder.transform.position, Quaternion.identity);
		itemControllerObject.transform.SetParent (itemsListHolder.transform.GetChild(0).GetChild(0));
		itemControllerObject.transform.GetComponent<RectTransform> ().localScale = Vector3.one;
		itemControllerObject.GetComponent<ItemController> ().index = -1;
		itemControllerObject.GetComponent<ItemController> ().contentIcon.GetComponent<Image> ().sprite = noItemSprite;
		itemControllerObject.GetComponent<ItemController> ().sceneController = this.gameObject;
		itemControllerObject.GetComponent<ItemController> ().lockIcon.SetActive (false);
		GameObject newItem = null;

		for (int i = 0; i < categories.Count; i++) {
			if (categories [i].name == categoryName) {
				

				for (int j = 0; j < categories [i].items.Count; j++) {
					newItem = Instantiate (itemPrefab, itemsListHolder.transform.position, Quaternion.identity);
					newItem.transform.SetParent (itemsListHolder.transform.GetChild (0).GetChild (0));
					newItem.transform.GetComponent<RectTransform> ().localScale = Vector3.one;
					// The row carries the parsed item index, which OnItemClick later uses to index
					// the category's items.
					newItem.GetComponent<ItemController> ().index = categories [i].items [j].index;
					newItem.GetComponent<ItemController> ().contentIcon.GetComponent<Image> ().sprite = LoadSpriteAt (categoryName, j);
					newItem.GetComponent<ItemController> ().sceneController = this.gameObject;
					// 0 is unlocked. 1 is locked behind a video unless GlobalVariables lists this
					// category and position j as unlocked by video. 2 is locked behind a purchase
					// until inAppItemsUnlocked. Any other value is shown unlocked.
					switch (categories [i].items [j].lockType) {
						case 0:
						newItem.GetComponent<ItemController> ().lockIcon.SetActive (false);
							break;
						case 1:
						bool shouldDisableLockVideo = false;
						for (int unlockedIndex = 0; unlockedIndex < GlobalVariables.Instance.listOfItemsUnlockedByVideo.Count; unlockedIndex++) {
							if (GlobalVariables.Instance.listOfItemsUnlockedByVideo [unlockedIndex].categoryName == categoryName && GlobalVariables.Instance.listOfItemsUnlockedByVideo [unlockedIndex].itemIndex == j) {
								shouldDisableLockVideo = true;
								break;
							}
						}
						if (!shouldDisableLockVideo) {
							newItem.GetComponent<ItemController> ().lockIcon.SetActive (true);
							newItem.GetComponent<ItemController> ().lockIcon.GetComponent<Image> ().sprite = newItem.GetComponent<ItemController> ().watchWideoIcon;
						}
						else
						{
							newItem.GetComponent<ItemController> ().lockIcon.SetActive (false);
						}
							break;
						case 2:
						if (!inAppItemsUnlocked) {
							newItem.GetComponent<ItemController> ().lockIcon.SetActive (true);
							newItem.GetComponent<ItemController> ().lockIcon.GetComponent<Image> ().sprite = newItem.GetComponent<ItemController> ().buyInAppIcon;
						}
						else
						{
							newItem.GetComponent<ItemController> ().lockIcon.SetActive (false);
						}
							break;
					default:
						newItem.GetComponent<ItemController> ().lockIcon.SetActive (false);
						break;
					
					}
				}
				break;
			}
		}
		itemsListHolder.SetActive (true);
		// Shifts the content down by half of childCount × 210. With the "no item" row plus 5
		// items, that is 6 × 210 / 2 = 630 units.
		itemsListHolder.transform.GetChild (0).GetChild (0).gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (itemsListHolder.transform.GetChild (0).GetChild (0).gameObject.GetComponent<RectTransform>().localPosition.x, itemsListHolder.transform.GetChild (0).GetChild (0).gameObject.GetComponent<RectTransform>().localPosition.y - (itemsListHolder.transform.GetChild (0).GetChild (0).childCount * 210f)/2f, 0f);
	}

	/// <summary>
	/// Hides the current panel, shows the next one and fills its buttons. Once past panel 2, it
	/// saves the painted mask and loads PreloadScene with "DressUp" as the next scene.
	/// </summary>
	public void OpenNextGroupContainer()
	{
		SoundManager.Instance.PlaySound ("button");
		brushHolder.SetActive (false);
		if (currentGroupHolder < 2) {

			switch (currentGroupHolder) {
				case 0:
				group1.SetActive (false);
					break;
				case 1:
				group2.SetActive (false);
					break;
				case 2:
				group3.SetActive (false);
					break;
			}
			currentGroupHolder += 1;
			switch (currentGroupHolder) {
				case 0:
				group1.SetActive (true);
					break;
				case 1:
				group2.SetActive (true);
					break;
				case 2:
				group3.SetActive (true);
					break;
			}
			SetGroup (currentGroupHolder);
			return;
		}

		SaveCurrentFaceMask ();
		PreloadScript.nextScene = "DressUp";
		Application.LoadLevel ("PreloadScene");

	}

	/// <summary>
	/// Writes the message into the leave dialog through a fixed child path, then shows it through
	/// the Canvas MenuManager.
	/// </summary>
	public void HomeButtonClick()
	{
		(leaveSceneDialog.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (0).GetChild (0)).gameObject.GetComponent<Text> ().text = "您确定要返回主菜单吗？当前的进展将被删除。";
		GameObject.Find ("Canvas").GetComponent<MenuManager> ().ShowPopUpMenu (leaveSceneDialog);
	}

	/// <summary>
	/// Mirrors OpenNextGroupContainer. On the first panel it shows the previous-salon dialog
	/// instead of moving.
	/// </summary>
	public void OpenPreviousGroupContainer()
	{
		SoundManager.Instance.PlaySound ("button");
		brushHolder.SetActive (false);
		if (currentGroupHolder > 0) {
			switch (currentGroupHolder) {
				case 0:
				group1.SetActive (false);
					break;
				case 1:
				group2.SetActive (false);
					break;
				case 2:
				group3.SetActive (false);
					break;
			}
			currentGroupHolder -= 1;
			switch (currentGroupHolder) {
				case 0:
				group1.SetActive (true);
					break;
				case 1:
				group2.SetActive (true);
					break;
				case 2:
				group3.SetActive (true);
					break;
			}
			SetGroup (currentGroupHolder);
			return;
		}
		(goToPreviosSalonDialog.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (0).GetChild (0)).gameObject.GetComponent<Text> ().text = "你确定要回到上一步吗？当前的进展将被删除。";
		GameObject.Find ("Canvas").GetComponent<MenuManager> ().ShowPopUpMenu (goToPreviosSalonDialog);
	}

	/// <summary>
	/// Panel 0 covers mapping indices 0-3, panel 1 covers 4-7 and panel 2 covers 8-10. Each button
	/// i gets the first item's sprite of its category on child 1 of button i%4; for example, index
	/// 9 goes to the second button of group3.
	/// </summary>
	public void SetGroup(int index)
	{
		switch (index) {
			case 0:
			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < categoriesMappings.Count; j++) {
					if (categoriesMappings [j].index == i) {
						for (int k = 0; k < categories.Count; k++) {
							if (categories [k].name == categoriesMappings [i].categoryName) {
								Sprite sprite = LoadSpriteAt (k, 0);
								group1.transform.GetChild (i).GetChild (1).gameObject.GetComponent<Image> ().sprite = sprite;
								break;
							}
						}
						break;
					}
				}
			}
				break;
			case 1:
			for (int i = 4; i < 8; i++) {
				for (int j = 0; j < categoriesMappings.Count; j++) {
					if (categoriesMappings [j].index == i) {
						for (int k = 0; k < categories.Count; k++) {
							if (categories [k].name == categoriesMappings [i].categoryName) {
								Sprite sprite = LoadSpriteAt (k, 0);
								group2.transform.GetChild (i%4).GetChild (1).gameObject.GetComponent<Image> ().sprite = sprite;
								break;
							}
						}
						break;
					}
				}
			}
				break;
			case 2:
			for (int i = 8; i < 11; i++) {
				for (int j = 0; j < categoriesMappings.Count; j++) {
					if (categoriesMappings [j].index == i) {
						for (int k = 0; k < categories.Count; k++) {
							if (categories [k].name == categoriesMappings [i].categoryName) {
								Sprite sprite = LoadSpriteAt (k, 0);
								group3.transform.GetChild (i%4).GetChild (1).gameObject.GetComponent<Image> ().sprite = sprite;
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

	/// <summary>
	/// Converts a mapping index to a position in categories through the category name. It returns 0
	/// when either lookup fails.
	/// </summary>
	private int MapToCategoryIndex(int ind)
	{
		string cat = string.Empty;
		int retVal = 0;
		for (int i = 0; i < categoriesMappings.Count; i++) {
			if (categoriesMappings [i].index == ind) {
				cat = categoriesMappings [i].categoryName;
				break;
			}
		}
		for (int i = 0; i < categories.Count; i++) {
			if (categories [i].name == cat) {
				retVal = i;
				break;
			}
		}
		return retVal;
	}

	/// <summary>
	/// Index -1 comes from the "no item" row and skips the lock checks.
	/// </summary>
	public void OnItemClick(int index)
	{
		Debug.Log ("ON ITEM CLICK RECIVED FOR " + index);
		SoundManager.Instance.PlaySound ("button");
		if (index != -1) {
			int categoryIndex = MapToCategoryIndex (currentGroup);
			for (int i = 0; i < categories.Count; i++) {
				if (categories [i].name == categoriesMappings [currentGroup].categoryName) {
					categoryIndex = i;
					break;
				}
			}

			Debug.Log ("CURRENT GROUP " + currentGroup + "its category no " + MapToCategoryIndex (currentGroup) + " item index is " + index);
			// A video-locked item not yet unlocked stores its index, plays an ad and returns. The
			// ad callback only unlocks the item, so the item must be tapped again to apply it. A
			// purchase-locked item returns while inAppItemsUnlocked is false, leaving the list
			// open.
			switch (categories [MapToCategoryIndex (currentGroup)].items [index].lockType) {
				case 0:
					break;
				case 1:
				bool shouldUnlockByVideo = true;
				for (int j = 0; j < GlobalVariables.Instance.listOfItemsUnlockedByVideo.Count; j++) {
					if (GlobalVariables.Instance.listOfItemsUnlockedByVideo [j].categoryName == categories [categoryIndex].name) {
						if (GlobalVariables.Instance.listOfItemsUnlockedByVideo [j].itemIndex == index) {
							shouldUnlockByVideo = false;
							break;
						}
					}
				}
				if (shouldUnlockByVideo) {
					itemIndexToUnlock = index;
					SingletonMonoBehaviour<AndroidInterface>.Instance.PlayAd (() => {
						OnUnlockItemVideo ();
					});
					return;
				}
					break;
				case 2:
				if (!inAppItemsUnlocked) {
					return;
				}
					break;
			}

		}

		// Mapping indices 0-7 are face masks loaded from Resources as textures. Index -1 hides the
		// brush and clears the painter.
		switch (currentGroup) {
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			if (index != -1) {
				Debug.Log ("Current path Items/" + categories [MapToCategoryIndex (currentGroup)].name + "/" + categories [MapToCategoryIndex (currentGroup)].items [index].textureName);
				Texture2D wantedMask = Resources.Load ("Items/" + categories [MapToCategoryIndex (currentGroup)].name + "/" + categories [MapToCategoryIndex (currentGroup)].items [index].textureName) as Texture2D;
				if (wantedMask == null) {
					Debug.LogError ("TEX IS NULL!");
				}
				currentFaceMask = wantedMask;

				brushHolder.SetActive (true);
				// While the tutorial is on, picking a mask plays the apply animation and blocks
				// other input until OnToolDeselection.
				if (isTutorial) {
					tutorialHolder.SetActive (true); 
					tutorialHolder.GetComponent<Animator> ().Play ("MaskApplyTutorial");
					blockInteractionObject.SetActive (true);
				}
			} else {
				brushHolder.SetActive (false);
				faceMaskHolder.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint> ().SetDrawingTexture (defaultEmptyTexture);
			}
			// After -1, currentFaceMask still holds the previous texture, so the hidden brush
			// keeps referencing it.
			brushHolder.transform.GetChild (0).gameObject.GetComponent<BrushController> ().brush = currentFaceMask;
			brushHolder.transform.GetChild (0).gameObject.GetComponent<BrushController> ().targetDrawTexture = currentFaceMask;
				break;
			case 8:
			if (index != -1) {
				currentEarring = LoadSpriteAt (MapToCategoryIndex (currentGroup), index);
				// Stored as "category#texture#localIndex", the same values LoadSpriteAt uses to
				// find the sprite again.
				GlobalVariables.Instance.earrring = categories [MapToCategoryIndex (currentGroup)].name + "#" + categories [MapToCategoryIndex (currentGroup)].items [index].textureName + "#" + categories [MapToCategoryIndex (currentGroup)].items [index].localIndex;
				SoundManager.Instance.PlaySound ("shout");
			} else {
				currentEarring = defaultEmptySprite;
				GlobalVariables.Instance.earrring = string.Empty;
			}


			// Both ears always show the same sprite.
			leftEarring.GetComponent<Image>().sprite = currentEarring;
			rightEarring.GetComponent<Image>().sprite = currentEarring;
			brushHolder.SetActive (false);
					tutorialHolder.SetActive (false);
					blockInteractionObject.SetActive (false);
				break;
			case 9:
			if (index != -1) {
				currentNecklace = LoadSpriteAt (MapToCategoryIndex (currentGroup), index);
				GlobalVariables.Instance.necklace = categories [MapToCategoryIndex (currentGroup)].name + "#" + categories [MapToCategoryIndex (currentGroup)].items [index].textureName + "#" + categories [MapToCategoryIndex (currentGroup)].items [index].localIndex;
				SoundManager.Instance.PlaySound ("shout");
			} else {
				currentNecklace = defaultEmptySprite;
				GlobalVariables.Instance.necklace = string.Empty;
			}

			necklaceHolder.GetComponent<Image>().sprite = currentNecklace;
			brushHolder.SetActive (false);
					tutorialHolder.SetActive (false);
					blockInteractionObject.SetActive (false);
				break;
		}
		// Every path that reaches this point closes the list; locked items return earlier and
		// leave it open.
		CloseItemHolder ();
	}

	public void CloseItemHolder()
	{	
		itemsListHolder.SetActive (false);
		SoundManager.Instance.PlaySound ("close");
	}

	/// <summary>
	/// Ends the tutorial for good: once isTutorial is cleared, later mask picks skip the tutorial
	/// animation.
	/// </summary>
	public void OnToolDeselection()
	{
		if (isTutorial) {
			isTutorial = false;
			tutorialHolder.SetActive (false);
			blockInteractionObject.SetActive (false);
		}
	}

	public void ToggleMenuButtons()
	{
		SoundManager.Instance.PlaySound ("button");
		if (menuButtons.activeInHierarchy) {
			menuButtons.SetActive (false);
			return;
		}
		menuButtons.SetActive (true);
	}

	/// <summary>
	/// Copies the painter's pixel bytes into a new array in GlobalVariables. OpenNextGroupContainer
	/// calls this just before loading the DressUp scene.
	/// </summary>
	public void SaveCurrentFaceMask()
	{
		GlobalVariables.Instance.faceMask = new byte[faceMaskHolder.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint> ().pixels.Length];
		Array.Copy (faceMaskHolder.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint> ().pixels, GlobalVariables.Instance.faceMask, faceMaskHolder.GetComponent<AdvancedMobilePaint.AdvancedMobilePaint> ().pixels.Length);
	}


}
