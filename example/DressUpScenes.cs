/*
 * Builds two scenes by wiring new objects into controller fields. DressUp nests a dressable girl
 * under the canvas and gives its controller item data, category indices, group holders, the item
 * list and a native ad. Final makes a plain canvas, a background picture and a dressed girl for
 * FinalScreenController.
 */
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The DressUp scene (groups, item list with its native ad, the girl to dress) and the FinalScreen.
public static class DressUpScenes
{
    public static void DressUp()
    {
        MainCamera();
        DressUpSalonConroller controller = Add<DressUpSalonConroller>(new GameObject("DressUpSalonController"));
        MenuManager menuManager = Canvas("LeaveDialog", "PreviousSalonDialog");
        GameObject canvas = menuManager.gameObject;
        Add<MenuController>(canvas);
        // Transform.Find returns null for a name that was not passed to Canvas above, and reading
        // gameObject then throws, so these paths must match the dialog names.
        controller.leaveSceneDialog = canvas.transform.Find("PopUps/LeaveDialog").gameObject;
        controller.goToPreviousSceneDialog = canvas.transform.Find("PopUps/PreviousSalonDialog").gameObject;

        // The girl ends up at Canvas/MainMenu/AnimationHolder/PrincessFinalDressUp, 100 units
        // below the canvas centre.
        GameObject holder = Node("AnimationHolder", Node("MainMenu", canvas, 0, 0, 1280, 720), 0, 0, 1280, 720);
        GirlSkinController girl = Girl("PrincessFinalDressUp", holder, 0, -100);
        controller.dressUpHolder = Dressed(girl);

        controller.itemsDeffinitions = Resources.Load<TextAsset>("ItemsDefinitions");
        // Each index follows argument order: Hair is 0, Shoes 6 and Bags 8.
        controller.categoriesMappings = Mappings("Hair", "Hats", "Corsets", "Skirts", "Dresses", "Socks", "Shoes", "Bracelets", "Bags");
        controller.defaultEmptySprite = Art("Empty");
        controller.noItemSprite = Art("NoItem");
        // Group1 gets four slots and starts shown; Group2 gets six and starts hidden.
        controller.group1 = Groups("Group1", canvas, 4, true);
        controller.group2 = Groups("Group2", canvas, 6, false);
        controller.menuButtons = Node("MenuButtons", canvas, 560, 150, 100, 200, 0, false);
        GameObject content, prefab;
        controller.itemsListHolder = ItemsList(canvas, out content, out prefab);
        controller.itemPrefab = prefab;
        // The native ad sits in the list's scroll; its holder, two levels up, is the list.
        controller.listNativeAd = Node("NativeAd", controller.itemsListHolder.transform.GetChild(0).gameObject, 0, 200, 1200, 150);
        Add<ScrollNativeAdHelper>(controller.listNativeAd);
    }

    public static void Final()
    {
        MainCamera();
        FinalScreenController controller = Add<FinalScreenController>(new GameObject("FinalScreenController"));
        MenuManager menuManager = Canvas();
        GameObject canvas = menuManager.gameObject;
        Add<MenuController>(canvas);
        controller.backgrounds = new[] { "Beach", "Garden", "Stage" };
        // The picture covers the whole canvas and has no sprite; the controller is given
        // background names only, not sprites.
        controller.background = Picture("Background", canvas, null, 0, 0, 1280, 720);
        GirlSkinController girl = Girl("GirlModel", canvas, 0, -100);
        Dressed(girl);
        // This object carries both GirlSkinController and the DressUpLogic that Dressed added.
        controller.girlModel = girl.gameObject;
    }
}
