/*
 * Builds the face paint scene. The controller gets the canvas dialogs, item data with ten category
 * indices, and two blank 512×512 textures. It also gets the girl's face mask holder as its paint
 * target, jewellery and eye pictures on the girl, three group holders, the item list and the
 * tutorial pieces. The brush is built detached and wired as a tool that notifies itself. It joins
 * the canvas only after the girl, and its target is set once the mask exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The FacePaintSalon scene: group holders, the item list, the brush and the girl's 512×512 face
// mask layer (centre (640, 460)); the brush waits at (1090, 360).
public static class FacePaintScene
{
    public static void Build()
    {
        MainCamera();
        GameObject salon = new GameObject("FacePaintSalon");
        FacePaintSalonController controller = Add<FacePaintSalonController>(salon);
        MenuManager menuManager = Canvas("LeaveDialog", "PreviousSalonDialog");
        GameObject canvas = menuManager.gameObject;
        Add<MenuController>(canvas);
        controller.leaveSceneDialog = canvas.transform.Find("PopUps/LeaveDialog").gameObject;
        controller.goToPreviosSalonDialog = canvas.transform.Find("PopUps/PreviousSalonDialog").gameObject;

        controller.itemsDeffinitions = Resources.Load<TextAsset>("ItemsDefinitions");
        controller.categoriesMappings = Mappings("FaceMaskAnimals", "FaceMaskFlowers", "FaceMaskHeroes", "FaceMaskStars",
            "FaceMaskHearts", "FaceMaskButterflies", "FaceMaskTribal", "FaceMaskPirates", "Earrings", "Necklaces");
        // Only the texture AnimalsMask3 in the category FaceMaskAnimals is listed for exclusion.
        controller.texturesToExclude = new List<ExcludeItems>
        {
            new ExcludeItems { categoryName = "FaceMaskAnimals", textureName = new List<string> { "AnimalsMask3" } }
        };
        // Both textures are 512×512 RGBA32 with every byte 0, so every pixel is fully transparent.
        controller.currentFaceMask = Solid("FaceMaskLayer", 512, 512, 0, 0, 0, 0);
        controller.defaultEmptyTexture = Solid("EmptyFaceMask", 512, 512, 0, 0, 0, 0);
        controller.defaultEmptySprite = Art("Empty");
        controller.noItemSprite = Art("NoItem");
        controller.isTutorial = true;

        // The brush is made before the face mask layer so that it follows the mouse before the layer
        // reads the brush tip in each frame; it joins the canvas after the girl, drawn on top.
        controller.brushHolder = Node("BrushHolder", null, 450, 0, 100, 100, 0, false);
        GameObject brushTool = Picture("Brush", controller.brushHolder, Art("Brush"), 0, 0, 80, 80);
        brushTool.transform.localPosition = new Vector3(0, 0, -1);
        // The brush gets index 0 and no swap method, and the brush itself receives OnSelected and
        // OnDeselected.
        MakeTool(brushTool, 0, "OnSelected", "OnDeselected", null, brushTool);
        BrushController brush = Add<BrushController>(brushTool);
        brush.brushTip = Node("BrushTip", brushTool, 0, 0, 10, 10, 0, false);

        GirlSkinController girl = Girl("Girl", canvas, 0, -100);
        // maskHolder is the girl's 256×256 FaceMask node at (0, 200), which already carries a
        // RawImage; the paint component and the collider go on it here.
        GameObject mask = girl.maskHolder;
        Add<AdvancedMobilePaint.AdvancedMobilePaint>(mask);
        Add<MeshCollider>(mask);
        controller.faceMaskHolder = mask;
        controller.leftEarring = Picture("EarringLeft", girl.gameObject, null, -130, 180);
        controller.rightEarring = Picture("EarringRight", girl.gameObject, null, 130, 180);
        controller.necklaceHolder = Picture("Necklace", girl.gameObject, null, 0, 90);
        controller.hatHolder = Picture("Hat", girl.gameObject, null, 0, 330);
        controller.eyeOpenLeft = Picture("EyeOpenLeft", girl.gameObject, Art("EyeOpen"), -60, 240, 40, 20);
        controller.eyeOpenRight = Picture("EyeOpenRight", girl.gameObject, Art("EyeOpen"), 60, 240, 40, 20);
        // The closed eyes start hidden at the same places as the open ones.
        controller.eyeClosedLeft = Picture("EyeClosedLeft", girl.gameObject, Art("EyeClosed"), -60, 240, 40, 20, false);
        controller.eyeClosedRight = Picture("EyeClosedRight", girl.gameObject, Art("EyeClosed"), 60, 240, 40, 20, false);

        controller.group1 = Groups("Group1", canvas, 4, true);
        controller.group2 = Groups("Group2", canvas, 4, false);
        controller.group3 = Groups("Group3", canvas, 3, false);
        GameObject content, prefab;
        controller.itemsListHolder = ItemsList(canvas, out content, out prefab);
        controller.itemPrefab = prefab;

        // With worldPositionStays false, the holder keeps the local (450, 0) it got while it had
        // no parent, so it sits at 640 + 450 = 1090 across and 360 up on screen; the holder is
        // still inactive.
        controller.brushHolder.transform.SetParent(canvas.transform, false);
        brush.targetObject = mask;

        // At z -2 it lies in front of the brush tool at -1; both it and BlockInteraction start
        // hidden.
        controller.tutorialHolder = Node("TutorialHolder", canvas, 0, 0, 200, 200, -2, false);
        Add<Animator>(controller.tutorialHolder);
        controller.blockInteractionObject = Node("BlockInteraction", canvas, 0, 0, 1280, 720, 0, false);
        controller.menuButtons = Node("MenuButtons", canvas, 560, 150, 100, 200, 0, false);
    }
}
