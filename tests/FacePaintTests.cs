/*
 * Tests the face-paint salon: categories loaded from the lock configuration, the item list with
 * its no-item entry and lock icons, brush painting, video and in-app locks, group steps and the
 * mask handed on to dress-up. Each test enters with Game.Salon(1). The local Salon property then
 * finds the scene's FacePaintSalonController. Because that property hides Game's method of the
 * same name, the tests call Game.Salon by its full name. Open and Pick click the controller's
 * OpenGroup and then a list item by place.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class FacePaintTests
{
    const string Items = "Canvas/ItemsPanel/ItemsList/Scroll/Content/#";

    /// <summary>
    /// Looks the controller up on each use, so it always comes from the current scene.
    /// </summary>
    static FacePaintSalonController Salon { get { return Get<FacePaintSalonController>("FacePaintSalon"); } }

    static ItemController Item(int place) { return Get<ItemController>(Items + place); }

    /// <summary>
    /// The 0.04 s wait lets the list build before items are read or clicked.
    /// </summary>
    static void Open(int group) { Do("click FacePaintSalon OpenGroup " + group, "wait 0.04"); }

    static void Pick(int group, int place)
    {
        Open(group);
        Do("click " + Items + place + " ItemCLick");
    }

    static string DialogText(string dialog)
    {
        // Walks fixed child indices down to the message Text, so the lookup breaks if the dialog's
        // children are reordered.
        return At(dialog).transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text;
    }

    [Fact]
    public void FacePaintLoadsItsCategoriesWithLockStatesLeavesOutExcludedTexturesAndShowsGroupIcons()
    {
        Game.Salon(1);
        // There are ten categories. A lockType of 0 is free, 1 needs a rewarded video and 2 needs
        // an in-app purchase, as the lock icons in the next test show.
        Assert.Equal(10, Salon.categories.Count);
        Category animals = Salon.categories[0];
        Assert.Equal("FaceMaskAnimals", animals.name);
        // Textures that the configuration excludes are left out, leaving two animal masks.
        Assert.Equal(new[] { "AnimalsMask1", "AnimalsMask2" }, animals.items.ConvertAll(i => i.textureName));
        Assert.Equal(1, animals.items[1].lockType);
        Assert.Equal(2, Salon.categories[1].items[1].lockType);
        Assert.Equal(new[] { 0, 1, 2 }, Salon.categories[8].items.ConvertAll(i => i.lockType));
        Assert.Equal(1, Salon.categories[8].items[1].localIndex);
        Assert.Equal("AnimalsMask1", Sprite("Canvas/Group1/Slot0/Icon"));
        Assert.Equal("StarsMask1", Sprite("Canvas/Group1/Slot3/Icon"));
        // Two steps reach group 3, whose slots show earrings and necklaces.
        Do("click FacePaintSalon OpenNextGroupContainer", "click FacePaintSalon OpenNextGroupContainer");
        Assert.Equal("Earring0", Sprite("Canvas/Group3/Slot0/Icon"));
        Assert.Equal("Necklace0", Sprite("Canvas/Group3/Slot1/Icon"));

        // A lock configuration that ends in a line break still loads its last category.
        GlobalVariables globals = GlobalVariables.Instance;
        // A line break added to the end of the configuration must not lose the last category,
        // Bags.
        globals.itemLockConfiguration = new TextAsset { text = globals.itemLockConfiguration.text + "\n" };
        globals.LoadItemsLockConfiguration("Bags");
        Assert.Equal(new[] { 0, 2 }, globals.itemsLockStatuses);
    }

    [Fact]
    public void CategoryListStartsWithNoneAndShowsLockIconsByType()
    {
        Game.Salon(1);
        Open(0);
        // Opening the list twice still gives three children (the no-item entry and two masks), so
        // reopening doesn't stack new items on the old ones.
        Open(0);
        Assert.Equal(3, At("Canvas/ItemsPanel/ItemsList/Scroll/Content").transform.childCount);
        Assert.Equal(-1, Item(0).index);
        Assert.Equal("NoItem", Item(0).contentIcon.sprite.name);
        Assert.False(Item(0).lockIcon.activeSelf);
        Assert.Equal("AnimalsMask1", Item(1).contentIcon.sprite.name);
        Assert.False(Item(1).lockIcon.activeSelf);
        // Place 2 is item 1 of the animals category, lockType 1, so it shows VideoLock; the same
        // place in group 1 has lockType 2 and shows InAppLock.
        Assert.True(Item(2).lockIcon.activeSelf);
        Assert.Equal("VideoLock", Item(2).lockIcon.GetComponent<Image>().sprite.name);
        Open(1);
        Assert.Equal("InAppLock", Item(2).lockIcon.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void MaskIsPaintedWithTheBrushAndAccessoriesGoOnAndOff()
    {
        Game.Salon(1);
        // Picking a mask closes the list and brings out the brush and the tutorial hint.
        Pick(3, 1);
        Assert.False(Active("Canvas/ItemsPanel/ItemsList"));
        Assert.True(Active("Canvas/BrushHolder"));
        Assert.True(Active("Canvas/TutorialHolder"));
        Assert.Equal("StarsMask1", Get<BrushController>("Canvas/BrushHolder/Brush").targetDrawTexture.name);
        // Starting to paint hides the tutorial and closes the girl's eyes, which open again on
        // release.
        Do("press 1090 360", "move 640 460");
        Assert.False(Active("Canvas/TutorialHolder"));
        Assert.True(Active("Canvas/Girl/EyeClosedLeft"));
        Do("release");
        Assert.True(Painted("Canvas/Girl/FaceMask") > 0);
        Assert.True(Active("Canvas/Girl/EyeOpenLeft"));
        Assert.Equal(1090, At("Canvas/BrushHolder/Brush").transform.position.x, 1);

        // Picking an accessory puts the brush away, and place 1 is stored as item 0 in the key.
        Pick(8, 1);
        Assert.Equal("Earring0", Sprite("Canvas/Girl/EarringLeft"));
        Assert.Equal("Earring0", Sprite("Canvas/Girl/EarringRight"));
        Assert.Equal("Earrings#EarringSet#0", GlobalVariables.Instance.earrring);
        Assert.False(Active("Canvas/BrushHolder"));
        Pick(9, 2);
        Assert.Equal("Necklace1", Sprite("Canvas/Girl/Necklace"));
        Assert.Equal("Necklaces#NecklaceSet#1", GlobalVariables.Instance.necklace);
        Pick(8, 0);
        Assert.Equal("Empty", Sprite("Canvas/Girl/EarringLeft"));
        Assert.Equal("", GlobalVariables.Instance.earrring);
        // The mask group's no-item entry clears all painted pixels.
        Pick(3, 0);
        Assert.False(Active("Canvas/BrushHolder"));
        Assert.Equal(0, Painted("Canvas/Girl/FaceMask"));
    }

    [Fact]
    public void VideoItemUnlocksForGoodAfterTheAdAndInAppItemStaysLocked()
    {
        Game.Salon(1);
        Said();
        // Clicking a video-locked item plays the ad, and a full watch unlocks the item without
        // applying it, so the brush stays hidden.
        Pick(0, 2);
        Assert.Contains("rewarded video: shown and watched to the end", Said());
        Assert.False(Item(2).lockIcon.activeSelf);
        Assert.False(Active("Canvas/BrushHolder"));
        // The unlock is recorded by category name and item index, so it outlasts reopening the
        // list.
        Assert.Contains(GlobalVariables.Instance.listOfItemsUnlockedByVideo, u => u.categoryName == "FaceMaskAnimals" && u.itemIndex == 1);
        Open(0);
        Assert.False(Item(2).lockIcon.activeSelf);
        // A second click applies the item without another ad.
        Do("click " + Items + "2 ItemCLick");
        Assert.DoesNotContain("rewarded video", Said());
        Assert.True(Active("Canvas/BrushHolder"));

        // An in-app item keeps the list open, keeps its lock and shows no video.
        Pick(1, 2);
        Assert.True(Active("Canvas/ItemsPanel/ItemsList"));
        Assert.True(Item(2).lockIcon.activeSelf);
        Assert.DoesNotContain("rewarded video", Said());
        Do("click FacePaintSalon OnUnlockItemsBought");
        // The click command refuses anything that isn't a button, so the purchase callback doesn't
        // run and the lock stays.
        Assert.Equal("OnUnlockItemsBought is not a button\n", Said());
        Open(1);
        Assert.True(Item(2).lockIcon.activeSelf);
    }

    [Fact]
    public void GroupsMoveOnAndBackDialogsAskAndTheLastGroupSavesTheMaskForDressUp()
    {
        Game.Salon(1);
        Do("click FacePaintSalon OpenPreviousGroupContainer");
        Assert.True(Active("Canvas/PopUps/PreviousSalonDialog"));
        Assert.Equal("你确定要回到上一步吗？当前的进展将被删除。", DialogText("Canvas/PopUps/PreviousSalonDialog"));
        // The home button opens the leave dialog.
        Do("click FacePaintSalon HomeButtonClick");
        Assert.Equal("您确定要返回主菜单吗？当前的进展将被删除。", DialogText("Canvas/PopUps/LeaveDialog"));
        Do("click FacePaintSalon OpenNextGroupContainer");
        Assert.False(Active("Canvas/Group1"));
        Assert.True(Active("Canvas/Group2"));
        // Next and then previous from group 2 lands on group 2 again, with group 3 hidden.
        Do("click FacePaintSalon OpenNextGroupContainer", "click FacePaintSalon OpenPreviousGroupContainer");
        Assert.True(Active("Canvas/Group2"));
        Assert.False(Active("Canvas/Group3"));

        Pick(8, 1);
        Pick(3, 1);
        // Restart removes the accessories and the paint and returns to group 1.
        Do("press 1090 360", "move 640 460", "release", "click FacePaintSalon Restart");
        Assert.Equal("Empty", Sprite("Canvas/Girl/EarringLeft"));
        Assert.Equal("", GlobalVariables.Instance.earrring);
        Assert.Equal(0, Painted("Canvas/Girl/FaceMask"));
        Assert.True(Active("Canvas/Group1"));
        Assert.False(Active("Canvas/Group2"));

        Pick(3, 1);
        Do("press 1090 360", "move 640 460", "release");
        byte[] painted = Get<AdvancedMobilePaint.AdvancedMobilePaint>("Canvas/Girl/FaceMask").pixels;
        // Three steps from group 1 pass the last group, which copies the mask pixels to faceMask
        // and loads PreloadScene for DressUp.
        Do("click FacePaintSalon OpenNextGroupContainer", "click FacePaintSalon OpenNextGroupContainer", "click FacePaintSalon OpenNextGroupContainer");
        Assert.Equal(painted, GlobalVariables.Instance.faceMask);
        // 512 by 512 pixels at 4 bytes each: 1,048,576 bytes.
        Assert.Equal(512 * 512 * 4, GlobalVariables.Instance.faceMask.Length);
        Assert.Equal("PreloadScene", Scene);
        Assert.Equal("DressUp", PreloadScript.nextScene);
    }

    [Fact]
    public void ItemListLayoutIsFrozenOnceBuiltAndFreedWhenTheListCloses()
    {
        Game.Salon(1);
        const string content = "Canvas/ItemsPanel/ItemsList/Scroll/Content";
        Do("click FacePaintSalon OpenGroup 0");
        // Opening the list disables the ContentSizeFitter at once and the GridLayoutGroup a frame
        // later; CloseItemHolder enables both again.
        Assert.False(Get<ContentSizeFitter>(content).enabled);
        Assert.True(Get<GridLayoutGroup>(content).enabled);
        Do("wait 0.03");
        Assert.False(Get<GridLayoutGroup>(content).enabled);
        Do("click FacePaintSalon CloseItemHolder");
        Assert.True(Get<ContentSizeFitter>(content).enabled);
        Assert.True(Get<GridLayoutGroup>(content).enabled);
    }

    [Fact]
    public void BackKeyClosesListThenMenuThenGoesBackToTheSpa()
    {
        Game.Salon(1);
        Open(0);
        // The first Escape closes the list but leaves the menu buttons. The second closes the
        // menu, and the third goes back to the spa.
        Do("click FacePaintSalon ToggleMenuButtons", "key Escape");
        Assert.False(Active("Canvas/ItemsPanel/ItemsList"));
        Assert.True(Active("Canvas/MenuButtons"));
        Do("key Escape");
        Assert.False(Active("Canvas/MenuButtons"));
        Do("key Escape", "wait 2.6");
        Assert.Equal("SpaSalon", Scene);
    }

    [Fact]
    public void RemovingNativeAdsFitsTheListAndPopUpsToTheCanvas()
    {
        Game.Salon(1);
        Get<RectTransform>("Canvas/ItemsPanel/ItemsList").sizeDelta = new Vector2(10, 10);
        Get<RectTransform>("Canvas/PopUps").sizeDelta = new Vector2(10, 10);
        Do("click Canvas RemoveNativeAds");
        Assert.Equal((1280f, 720 * 0.88f), XY(Get<RectTransform>("Canvas/ItemsPanel/ItemsList").sizeDelta));
        Assert.Equal((1280f, 720f), XY(Get<RectTransform>("Canvas/PopUps").sizeDelta));
        // The scroll view is 89% of the list height, 720 × 0.88 × 0.89 ≈ 563.9, compared to one
        // decimal place.
        Assert.Equal(720 * 0.88f * 0.89f, Get<RectTransform>("Canvas/ItemsPanel/ItemsList/Scroll").sizeDelta.y, 1);
    }
}
