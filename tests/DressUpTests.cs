/*
 * Drives the dress-up salon and the final screen it leads to through the Game helpers, then checks
 * sprite names, the item keys kept on GlobalVariables.Instance and the loaded scene. Most tests
 * enter with Game.Salon(2). Tests that need face-paint results build them first with
 * FromFacePaint, which paints a mask, puts on accessories and walks face paint forward into
 * dress-up. Pick opens a category and clicks an item by its place in the list.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class DressUpTests
{
    /// <summary>
    /// Prefix for the girl's body parts in the dress-up scene; a part name is appended to it.
    /// </summary>
    const string Girl = "Canvas/MainMenu/AnimationHolder/PrincessFinalDressUp/";
    /// <summary>
    /// Prefix for the item list; the place number goes after "#". Place 0 is the no-item entry, so
    /// place 1 is the category's first item.
    /// </summary>
    const string Items = "Canvas/ItemsPanel/ItemsList/Scroll/Content/#";

    static void Pick(int group, int place)
    {
        // The 0.04 s wait lets the opened list build its items before one of them is clicked.
        Do("click DressUpSalonController OpenGroup " + group, "wait 0.04", "click " + Items + place + " ItemCLick");
    }

    // Through face paint with earrings, a necklace and a painted mask, on to DressUp.
    static void FromFacePaint()
    {
        // Face paint with skin 2, which is why the dress-up head and eyes come out as Head2 and
        // Eyes2.
        Salon(1, 2);
        // Groups 8 and 9 put on the first earrings and the second necklace, and group 3 picks the
        // first mask to paint.
        Do("click FacePaintSalon OpenGroup 8", "wait 0.04", "click " + Items + "1 ItemCLick");
        Do("click FacePaintSalon OpenGroup 9", "wait 0.04", "click " + Items + "2 ItemCLick");
        Do("click FacePaintSalon OpenGroup 3", "wait 0.04", "click " + Items + "1 ItemCLick");
        // Drags the brush from x 1090 over the face so the mask has painted pixels.
        Do("press 1090 360", "move 640 460", "release");
        // Three steps go through groups 2 and 3 and past the last group, which saves the mask and
        // loads PreloadScene. The 2.6 s wait lets it open DressUp.
        Do("click FacePaintSalon OpenNextGroupContainer", "click FacePaintSalon OpenNextGroupContainer",
            "click FacePaintSalon OpenNextGroupContainer", "wait 2.6");
    }

    [Fact]
    public void DressUpGirlWearsTheSkinFaceMaskAndAccessoriesFromFacePaint()
    {
        FromFacePaint();
        Assert.Equal("DressUp", Scene);
        Assert.Equal("Head2", Sprite(Girl + "Head"));
        Assert.Equal("Eyes2", Sprite(Girl + "Eyes/EyeLeft"));
        // The mask texture must hold the same raw bytes that face paint saved to faceMask.
        Texture2D mask = (Texture2D)Get<RawImage>(Girl + "FaceMask").texture;
        Assert.Equal(GlobalVariables.Instance.faceMask, mask.GetRawTextureData());
        // Clears the log so the next Said holds only the show output.
        Said();
        Do("show " + Girl + "FaceMask");
        Assert.Matches("RawImage unnamed, [1-9][0-9]* pixels not transparent", Said());
        Assert.Equal("Earring0", Sprite(Girl + "EarringLeft"));
        Assert.Equal("Earring0", Sprite(Girl + "EarringRight"));
        Assert.Equal("Necklace1", Sprite(Girl + "Necklace"));
        // Parts that face paint didn't set stay at their defaults.
        Assert.Equal("DefaultDress", Sprite(Girl + "Dress"));
        Assert.Equal("DefaultHairFront", Sprite(Girl + "FrontHair"));
        Assert.Equal("Empty", Sprite(Girl + "Hat"));
    }

    [Fact]
    public void EachCategoryDressesItsPartAndDressAndSeparatesExcludeEachOther()
    {
        Salon(2);
        // Group 0 is hair: one pick sets both front and back hair and records the back-hair key.
        Pick(0, 1);
        Assert.Equal("Front0", Sprite(Girl + "FrontHair"));
        Assert.Equal("Back0", Sprite(Girl + "BackHair"));
        Assert.Equal("Hair#HairBack#0", GlobalVariables.Instance.backHair);
        Pick(1, 1);
        Assert.Equal("Hat0", Sprite(Girl + "Hat"));
        Pick(2, 1);
        Pick(3, 1);
        Assert.Equal("Corset0", Sprite(Girl + "Corset"));
        Assert.Equal("Skirt0", Sprite(Girl + "Pants"));
        // A dress replaces the corset and skirt, clearing both sprites and both global keys;
        // picking a corset afterwards takes the dress off again.
        Pick(4, 1);
        Assert.Equal("Dress0", Sprite(Girl + "Dress"));
        Assert.Equal("Empty", Sprite(Girl + "Corset"));
        Assert.Equal("Empty", Sprite(Girl + "Pants"));
        Assert.Equal("", GlobalVariables.Instance.corrset + GlobalVariables.Instance.skirt);
        Pick(2, 2);
        Assert.Equal("Corset1", Sprite(Girl + "Corset"));
        Assert.Equal("Empty", Sprite(Girl + "Dress"));
        Assert.Equal("", GlobalVariables.Instance.dress);
        Pick(5, 2);
        Assert.Equal("Sock1Left", Sprite(Girl + "SockLeft"));
        Assert.Equal("Sock1Right", Sprite(Girl + "SockRight"));
        Assert.Equal("Socks#SockSet#2", GlobalVariables.Instance.sock);
        Pick(6, 1);
        Assert.Equal("Shoe0Left", Sprite(Girl + "ShoeLeft"));
        Assert.Equal("Shoe0Right", Sprite(Girl + "ShoeRight"));
        Pick(7, 1);
        Assert.Equal("Bracelet0", Sprite(Girl + "Bracelet"));
        Pick(8, 1);
        Assert.Equal("Bag0", Sprite(Girl + "Bag"));
        // The no-item entry removes the hat and clears its key.
        Pick(1, 0);
        Assert.Equal("Empty", Sprite(Girl + "Hat"));
        Assert.Equal("", GlobalVariables.Instance.hat);
    }

    [Fact]
    public void HairListShowsFrontAndBackAndItsNoneItemIsTheFirstHair()
    {
        Salon(2);
        Do("click DressUpSalonController OpenGroup 0", "wait 0.04");
        ItemController first = Get<ItemController>(Items + "1");
        Assert.Equal("Front0", first.contentIcon.sprite.name);
        Assert.Equal("Back0", first.secondaryContentIcon.sprite.name);
        Assert.True(first.secondaryContentIcon.gameObject.activeSelf);
        // The group slot shows back hair on Icon and front hair on Icon2, the reverse of the list
        // item's icons.
        Assert.Equal("Back0", Sprite("Canvas/Group1/Slot0/Icon"));
        Assert.Equal("Front0", Sprite("Canvas/Group1/Slot0/Icon2"));
        // Picking the hair list's no-item entry puts the first front hair on.
        Do("click " + Items + "0 ItemCLick");
        Assert.Equal("Front0", Sprite(Girl + "FrontHair"));
    }

    [Fact]
    public void ResetRestoresWhatSheCameWithAndGroupsLeadToTheFinalScreen()
    {
        FromFacePaint();
        Pick(1, 1);
        Pick(4, 1);
        Pick(8, 1);
        // Reset drops the dress-up picks and keeps what she came with from face paint, down to the
        // necklace key.
        Do("click DressUpSalonController Reset");
        Assert.Equal("Empty", Sprite(Girl + "Hat"));
        Assert.Equal("DefaultDress", Sprite(Girl + "Dress"));
        Assert.Equal("Empty", Sprite(Girl + "Bag"));
        Assert.Equal("Necklace1", Sprite(Girl + "Necklace"));
        Assert.Equal("Necklaces#NecklaceSet#1", GlobalVariables.Instance.necklace);

        // From group 1, stepping back opens the previous-salon dialog instead of changing groups.
        Do("click DressUpSalonController OpenPreviousGroupContainer");
        Assert.True(Active("Canvas/PopUps/PreviousSalonDialog"));
        Do("click DressUpSalonController OpenNextGroupContainer");
        Assert.True(Active("Canvas/Group2"));
        Assert.Equal("Dress0", Sprite("Canvas/Group2/Slot0/Icon"));
        Assert.Equal("Sock0Left", Sprite("Canvas/Group2/Slot1/Icon"));
        Do("click DressUpSalonController OpenPreviousGroupContainer");
        Assert.True(Active("Canvas/Group1"));
        // Two steps from group 1 pass group 2 and then the last group, which loads PreloadScene
        // with FinalScreen next.
        Do("click DressUpSalonController OpenNextGroupContainer", "click DressUpSalonController OpenNextGroupContainer");
        Assert.Equal("PreloadScene", Scene);
        Assert.Equal("FinalScreen", PreloadScript.nextScene);
        Do("wait 2.6");
        Said();
        // The painted mask carries over to the final screen's girl.
        Do("show Canvas/GirlModel/FaceMask");
        Assert.Matches("RawImage unnamed, [1-9][0-9]* pixels not transparent", Said());
    }

    [Fact]
    public void FinalScreenShowsTheGirlCyclesBackgroundsAndLeads()
    {
        Salon(2);
        Pick(4, 1);
        Pick(6, 1);
        Do("click Canvas LoadFinalScreen", "wait 2.7");
        Assert.Equal("FinalScreen", Scene);
        Assert.Contains("game finished", Said());
        Assert.Equal("Dress0", Sprite("Canvas/GirlModel/Dress"));
        Assert.Equal("Shoe0Right", Sprite("Canvas/GirlModel/ShoeRight"));
        Assert.Equal("Beach", Sprite("Canvas/Background"));
        // Backgrounds go Beach, Garden, and back to Beach after two more clicks, so the cycle
        // wraps after three.
        Do("click FinalScreenController CircleBackgrounds");
        Assert.Equal("Garden", Sprite("Canvas/Background"));
        Do("click FinalScreenController CircleBackgrounds", "click FinalScreenController CircleBackgrounds");
        Assert.Equal("Beach", Sprite("Canvas/Background"));
        Do("click FinalScreenController StopBlink");
        Assert.False(Get<Animator>("Canvas/GirlModel/Eyes").enabled);
        Do("click FinalScreenController PlayBlink");
        Assert.True(Get<Animator>("Canvas/GirlModel/Eyes").enabled);
        // Salon 0 is the spa, which the preload scene is set to open next.
        Do("click Canvas LoaddSalonFromFinal 0");
        Assert.Equal("SpaSalon", PreloadScript.nextScene);
        Do("wait 2.6", "click Canvas LoadHome", "wait 2.6");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void BackKeysCloseListThenMenuThenGoBackAndFinalScreenGoesHome()
    {
        Salon(2);
        Do("click DressUpSalonController OpenGroup 1", "click DressUpSalonController ToggleMenuButtons", "key Escape");
        Assert.False(Active("Canvas/ItemsPanel/ItemsList"));
        Do("key Escape");
        Assert.False(Active("Canvas/MenuButtons"));
        // After the list and the menu have closed, a third Escape leaves dress-up for face paint;
        // from the final screen, Escape goes home.
        Do("key Escape", "wait 2.6");
        Assert.Equal("FacePaintSalon", Scene);
        Do("click Canvas LoaddSalonFromFinal 2", "wait 2.6", "click Canvas LoadFinalScreen", "wait 2.6", "key Escape", "wait 2.6");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void DraggingTheListScrollsItsNativeAdOutOfViewOnceItsTopIsSixAboveTheListTop()
    {
        Salon(2);
        Do("click DressUpSalonController OpenGroup 1", "wait 0.04");
        ScrollNativeAdHelper ad = Get<ScrollNativeAdHelper>("Canvas/ItemsPanel/ItemsList/Scroll/NativeAd");
        // Dragging up by 400 moves the list content by the same amount, taking the ad out of view
        // while the list itself stays at y 360.
        Do("press 640 250", "move 640 450", "move 640 650");
        Assert.False(ad.visible);
        Assert.Equal(360, At("Canvas/ItemsPanel/ItemsList").transform.position.y);
        Do("move 640 250", "release");
        Assert.True(ad.visible);
        Vector3[] corners = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners[1].y is
        // the list's top edge.
        Get<RectTransform>("Canvas/ItemsPanel/ItemsList").GetWorldCorners(corners);
        Transform transform = ad.transform;
        // Taking the ad's top as its position plus 75, this puts the top 6 above the list top,
        // which hides the ad after a frame; 5.5 above keeps it visible.
        transform.position = new Vector3(640, corners[1].y - 75 + 6, 0);
        Do("wait 0.03");
        Assert.False(ad.visible);
        transform.position = new Vector3(640, corners[1].y - 75 + 5.5f, 0);
        Do("wait 0.03");
        Assert.True(ad.visible);
    }

    [Fact]
    public void RemovingNativeAdsFitsTheDressUpListToTheCanvas()
    {
        Salon(2);
        // Shrinks the panel and list first, so the asserts can tell whether RemoveNativeAds
        // resized them.
        Get<RectTransform>("Canvas/ItemsPanel").sizeDelta = new Vector2(10, 10);
        Get<RectTransform>("Canvas/ItemsPanel/ItemsList").sizeDelta = new Vector2(10, 10);
        Do("click Canvas RemoveNativeAds");
        Assert.Equal((1280f, 720f), XY(Get<RectTransform>("Canvas/ItemsPanel").sizeDelta));
        // The panel fills the 1280x720 canvas, and the list gets 88% of the height: 633.6.
        Assert.Equal((1280f, 720 * 0.88f), XY(Get<RectTransform>("Canvas/ItemsPanel/ItemsList").sizeDelta));
    }
}
