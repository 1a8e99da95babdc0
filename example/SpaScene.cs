/*
 * Builds the spa salon. SpaSalonController sits on the camera and gets the face's paint layers,
 * pimples, brows, eye circles and textures. ToolsContaintersController on ContainerHolder gets
 * five containers, two swap holders and the previous and next buttons, which it shares with the
 * spa controller. Each tool is a picture with a ToolController from MakeTool plus a script aimed
 * at a face target; the bandage and tanning cream notify a child holding their script. The soap
 * layer is the shared target of the sponge, shower, towel, cream and natural mask brush.
 */
using System.Collections.Generic;
using AdvancedMobilePaint;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The SpaSalon scene: the face with its targets, five tool containers and their swap animation.
// The face's centre is at (640, 460); tools lie in front of it (z -1), hairs and pimples at z -0.5.
public static class SpaScene
{
    static GameObject Tool(string name, GameObject container, int index, string selected, string deselected, string swap)
    {
        // The sprite is named after the tool; Picture puts the tool at z 0, so z -1 is set
        // afterwards.
        GameObject tool = Picture(name, container, Art(name), 0, 0, 100, 100);
        tool.transform.localPosition = new Vector3(0, 0, -1);
        // The tool notifies itself, so the scripts added to it receive its messages.
        MakeTool(tool, index, selected, deselected, swap, tool);
        return tool;
    }

    static GameObject Layer(string name, GameObject parent, float x, float y, float width, float height, bool renderer)
    {
        // Every layer gets the paint component, a MeshCollider and a RawImage; only layers built
        // with renderer true, the soap and tanning layers, also get a MeshRenderer.
        GameObject layer = Node(name, parent, x, y, width, height);
        Add<AdvancedMobilePaint.AdvancedMobilePaint>(layer);
        Add<MeshCollider>(layer);
        Add<RawImage>(layer);
        if (renderer)
            Add<MeshRenderer>(layer);
        return layer;
    }

    static GameObject Brow(string name, GameObject target)
    {
        GameObject brow = Node(name, target, 0, 0, 80, 30);
        for (int i = 0; i < 5; i++)
        {
            // Five hairs, each 10×24, sit at x -30, -15, 0, 15 and 30.
            GameObject hair = Picture("Hair" + i, brow, Art("BrowHair"), -30 + 15 * i, 0, 10, 24);
            // The position is set again because Picture leaves z at 0.
            hair.transform.localPosition = new Vector3(-30 + 15 * i, 0, -0.5f);
            hair.tag = "Brow";
            Add<BoxCollider>(hair);
        }
        return brow;
    }

    public static void Build()
    {
        // MainCamera returns the camera object, so the controller sits on it and the tools holder
        // reaches it through spa.gameObject.
        SpaSalonController spa = Add<SpaSalonController>(MainCamera());
        MenuManager menuManager = Canvas("LeaveDialog");
        GameObject canvas = menuManager.gameObject;
        Add<MenuController>(canvas);
        // The girl is only drawn here; none of her parts are handed to the controllers.
        Girl("Girl", canvas, 0, -100);

        GameObject face = Node("Face", canvas, 0, 100, 256, 256);
        spa.soapTarget = Layer("SoapLayer", face, 0, 0, 256, 256, true);
        // This layer has the same size and place as the soap layer, so the two overlap fully.
        spa.tanningSurface = Layer("TanningSurface", face, 0, 0, 256, 256, true);
        spa.dirtTarget = Node("Pimples", face, 0, 0, 256, 256);
        // The array holds ten (x, y) pairs read two at a time: pimple 0 sits at (0, 120), pimple 3
        // at (-100, -20) and pimple 9 at (0, -30).
        float[] pimples = { 0, 120, -40, 120, 40, 120, -100, -20, 100, -20, -80, -60, 80, -60, -40, -95, 40, -95, 0, -30 };
        for (int i = 0; i < 10; i++)
        {
            GameObject pimple = Picture("Pimple" + i, spa.dirtTarget, null, pimples[2 * i], pimples[2 * i + 1], 16, 16);
            pimple.transform.localPosition = new Vector3(pimples[2 * i], pimples[2 * i + 1], -0.5f);
            pimple.tag = "Pimple";
            Add<BoxCollider>(pimple);
        }
        GameObject browTarget1 = Node("TweezersTarget1", face, -60, 80, 80, 30);
        GameObject browTarget2 = Node("TweezersTarget2", face, 60, 80, 80, 30);
        // Mirroring with x scale -1 flips the second brow: hair 0 at local x -30 ends at face x
        // -90 under the first target and at 90 under the second.
        browTarget2.transform.localScale = new Vector3(-1, 1, 1);
        spa.fuzzyBrow1 = Brow("Brow1", browTarget1);
        spa.fuzzyBrow2 = Brow("Brow2", browTarget2);
        spa.eyeCircle1 = Layer("EyeCircle1", face, -60, 10, 60, 24, false);
        spa.eyeCircle2 = Layer("EyeCircle2", face, 60, 10, 60, 24, false);
        // The same mirroring applies to the second eye circle at x 60.
        spa.eyeCircle2.transform.localScale = new Vector3(-1, 1, 1);
        spa.eyeOpenLeft = Picture("EyeOpenLeft", face, Art("EyeOpen"), -60, 40, 40, 20);
        spa.eyeOpenRight = Picture("EyeOpenRight", face, Art("EyeOpen"), 60, 40, 40, 20);
        // The closed eyes start hidden over the open ones; the cucumber spawner's eye targets
        // below are the open pictures.
        spa.eyeClosedLeft = Picture("EyeClosedLeft", face, Art("EyeClosed"), -60, 40, 40, 20, false);
        spa.eyeClosedRight = Picture("EyeClosedRight", face, Art("EyeClosed"), 60, 40, 40, 20, false);
        GameObject bandageTarget = Picture("BandageTarget", face, Art("Scratch"), 0, -70, 60, 24);
        GameObject tanningHint = Node("TanningHint", face, 0, 0, 256, 256, -1, false);
        // The hint is not draggable; when selected, it sends OnStartedPainting to its notified
        // objects and their children, which become the tube once the list is set below.
        ToolController hint = Add<ToolController>(tanningHint);
        hint.isDragable = false;
        hint.sendMessageToChildren = true;
        hint.methodToTriggerOnSelected = "OnStartedPainting";
        Add<BoxCollider>(tanningHint);
        spa.tutorialPointer = Node("TutorialPointer", canvas, 0, 0, 80, 80, -2, false);
        Add<Animator>(spa.tutorialPointer);

        // These textures are opaque and 128×128; the dark circle texture, 120×48, is twice the
        // 60×24 circle layers in each direction.
        spa.dirtTexture = Solid("Dirt", 128, 128, 120, 90, 60, 255);
        // clearTexture and clearTexture2 are two separate transparent textures, and the tanning
        // cream shares the first.
        spa.clearTexture = Solid("Clear", 128, 128, 0, 0, 0, 0);
        spa.clearTexture2 = Solid("Clear2", 128, 128, 0, 0, 0, 0);
        spa.eyeCircleTexture = Solid("DarkCircle", 120, 48, 60, 40, 60, 255);
        spa.acne = new List<Sprite> { Art("Acne0"), Art("Acne1"), Art("Acne2") };
        spa.acneSteam = new List<Sprite> { Art("AcneSteam0"), Art("AcneSteam1"), Art("AcneSteam2") };

        GameObject interfaceHolder = Node("InterfaceHolder", canvas, 0, 0, 1280, 720);
        // At y -250 on the canvas, the row of tools sits 110 units above the screen bottom.
        GameObject holder = Node("ContainerHolder", interfaceHolder, 0, -250, 1000, 150);
        ToolsContaintersController tools = Add<ToolsContaintersController>(holder);
        tools.spaController = spa.gameObject;
        tools.leaveSceneDialog = canvas.transform.Find("PopUps/LeaveDialog").gameObject;
        tools.swapHolder1 = Node("SwapHolder1", holder, 0, 0, 1000, 150);
        // The second holder starts 3000 units to the right, far outside the 1280-wide canvas.
        tools.swapHolder2 = Node("SwapHolder2", holder, 3000, 0, 1000, 150);
        // The swap animation carries the old container off and the new one in, then calls
        // SwapDone and puts the empty holders back.
        Animator swap = Add<Animator>(holder);
        // At 0.3 s holder 1 is 3000 units to the left and holder 2 is at the centre; at 0.4 s
        // holder 1 is back at 0 and holder 2 is at 3000 again.
        swap.AddPose("SwapHolders", 0.3f, tools.swapHolder1.transform, new Vector3(-3000, 0, 0));
        swap.AddPose("SwapHolders", 0.3f, tools.swapHolder2.transform, Vector3.zero);
        swap.AddEvent("SwapHolders", 0.3f, "SwapDone");
        swap.AddPose("SwapHolders", 0.4f, tools.swapHolder1.transform, Vector3.zero);
        swap.AddPose("SwapHolders", 0.4f, tools.swapHolder2.transform, new Vector3(3000, 0, 0));
        tools.containers = new List<GameObject>();
        // Container 0 starts at the centre and the other four start 3000 units to the right, off
        // screen.
        for (int i = 0; i < 5; i++)
            tools.containers.Add(Node("Container" + i, holder, i == 0 ? 0 : 3000, 0, 1000, 150));
        spa.buttonPrevious = Picture("ButtonPrevious", interfaceHolder, Art("Previous"), -580, -250, 80, 80);
        spa.buttonNext = Picture("ButtonNext", interfaceHolder, Art("Next"), 580, -250, 80, 80);
        Add<Button>(spa.buttonPrevious);
        Add<Button>(spa.buttonNext);
        // The same two button objects go to both controllers.
        tools.buttonSwapPrevious = spa.buttonPrevious;
        tools.buttonSwapNext = spa.buttonNext;
        GameObject menuHolder = Node("MenuHolder", interfaceHolder, 560, 300, 100, 100);
        menuHolder.GetComponent<RectTransform>().offsetMax = new Vector2(0, -120);
        spa.menuButtons = Node("MenuButtons", menuHolder, 0, -150, 100, 200, 0, false);

        // Container 0: the tutorial's sponge, shower and towel on the soap layer.
        List<GameObject> c = tools.containers;
        SpongeController sponge = Add<SpongeController>(Tool("Sponge", c[0], 0, "OnSelected", "OnDeselected", null));
        sponge.targetObject = spa.soapTarget;
        // The foam texture is 16×16 opaque white; the cream and natural mask textures below are
        // also 16×16.
        sponge.targetDrawTexture = Solid("Foam", 16, 16, 255, 255, 255, 255);
        GameObject showerTool = Tool("Shower", c[0], 1, "StartShower", "StopShower", null);
        ShowerController shower = Add<ShowerController>(showerTool);
        shower.waterParticle = Add<ParticleSystem>(Node("Water", showerTool));
        shower.showerTarget = spa.soapTarget;
        // Both shower target fields point at the soap layer.
        shower.targetObject = spa.soapTarget;
        shower.showertexture = Solid("Water", 16, 16, 150, 200, 255, 255);
        Add<TowelController>(Tool("Towel", c[0], 2, "OnSelected", "OnDeselected", null)).targetObject = spa.soapTarget;

        // Container 1: steam, pimple remover and cream.
        GameObject steamTool = Tool("Steam", c[1], 0, "StartSteam", "StopSteam", null);
        SteamController steam = Add<SteamController>(steamTool);
        steam.steamParticle = Add<ParticleSystem>(Node("SteamCloud", steamTool));
        steam.pimplesTarget = spa.dirtTarget;
        steam.toolTip = Node("Tip", steamTool, 0, 0, 10, 10);
        GameObject removerTool = Tool("PimpleRemover", c[1], 1, "OnSelected", "OnDeselected", null);
        PimpleRemovalTool remover = Add<PimpleRemovalTool>(removerTool);
        remover.targetObject = spa.dirtTarget;
        // Tips are active 10×10 nodes at the tool's centre, unlike the brush tip, which starts
        // hidden.
        remover.toolTip = Node("Tip", removerTool, 0, 0, 10, 10);
        GeneralTool cream = Add<GeneralTool>(Tool("Cream", c[1], 2, "OnSelected", "OnDeselected", null));
        cream.targetObject = spa.soapTarget;
        cream.targetDrawTexture = Solid("Cream", 16, 16, 240, 220, 200, 255);

        // Container 2: the natural mask brush and the cucumber spawner with its two slices.
        GameObject brushTool = Tool("NaturalMask", c[2], 0, "OnSelected", "OnDeselected", null);
        BrushController brush = Add<BrushController>(brushTool);
        brush.brushTip = Node("BrushTip", brushTool, 0, 0, 10, 10, 0, false);
        brush.targetObject = spa.soapTarget;
        brush.targetDrawTexture = Solid("NaturalMask", 16, 16, 120, 200, 120, 255);
        GameObject spawnerTool = Tool("Cucumbers", c[2], 1, "OnSpawnCucumber", "OnDeselection", null);
        // The spawner is not dragged; selecting it sends OnSpawnCucumber.
        spawnerTool.GetComponent<ToolController>().isDragable = false;
        CucumberController spawner = Add<CucumberController>(spawnerTool);
        spawner.isSpawner = true;
        // Spawner and slices share the range 40, and the eye targets are the open-eye pictures at
        // x -60 and 60.
        spawner.targetActiveRange = 40;
        spawner.targetEye1 = spa.eyeOpenLeft;
        spawner.targetEye2 = spa.eyeOpenRight;
        spa.cucumberHolder = spawnerTool;
        for (int i = 1; i <= 2; i++)
        {
            // Both slices use index 1, the spawner's own index, and send OnInteraction when
            // selected.
            GameObject slice = Tool("Slice" + i, spawnerTool, 1, "OnInteraction", "OnDeselection", null);
            // The slices are children of the spawner at z -2, in front of the tools at -1, and
            // start hidden.
            slice.transform.localPosition = new Vector3(0, 0, -2);
            slice.SetActive(false);
            CucumberController sliceController = Add<CucumberController>(slice);
            // Each slice points back to the spawner, which holds them as cucumber1 and cucumber2.
            sliceController.spawner = spawner;
            sliceController.targetActiveRange = 40;
            if (i == 1)
                spawner.cucumber1 = slice;
            else
                spawner.cucumber2 = slice;
        }

        // Container 3: tweezers for the brows and the bandage for its target.
        GameObject tweezersTool = Tool("Tweezers", c[3], 0, "OnToolSelected", "OnToolDeselected", "OnSwipe");
        TweezersController tweezers = Add<TweezersController>(tweezersTool);
        // The targets are the two brow holders, not the brows inside them.
        tweezers.targets = new List<GameObject> { browTarget1, browTarget2 };
        tweezers.toolAnimator = Add<Animator>(tweezersTool);
        tweezers.particles = Add<ParticleSystem>(Node("Sparkles", tweezersTool));
        tweezers.toolTip = Node("Tip", tweezersTool, 0, 0, 10, 10);
        // Bandage is a plain node at z -1 with no picture; the strip inside it carries the sprite
        // and the script.
        GameObject bandageTool = Node("Bandage", c[3], 0, 0, 100, 100, -1);
        GameObject strip = Picture("BandageStrip", bandageTool, Art("Bandage"), 0, 0, 80, 30);
        // The ToolController sits on Bandage but notifies the strip, where BandageController
        // lives.
        MakeTool(bandageTool, 1, "OnSelected", "OnDeselected", "OnSwap", strip);
        BandageController bandage = Add<BandageController>(strip);
        bandage.target = bandageTarget;
        // The folded picture is a hidden child of the strip, with the same size.
        bandage.bandageFolded = Picture("Folded", strip, Art("BandageFolded"), 0, 0, 80, 30, false);
        bandage.targetOffset = 30;
        Add<Animator>(strip);

        // Container 4: the dark-circle remover and the tanning cream with its hint.
        GameObject circleTool = Tool("CircleRemover", c[4], 0, "OnToolSelected", "OnToolDeselected", null);
        CircleRemoverTool circles = Add<CircleRemoverTool>(circleTool);
        // A single tool serves both eye circle layers.
        circles.targets = new List<GameObject> { spa.eyeCircle1, spa.eyeCircle2 };
        circles.toolTip = Node("Tip", circleTool, 0, 0, 10, 10);
        GameObject tanningTool = Node("TanningCream", c[4], 0, 0, 100, 100, -1);
        GameObject tube = Node("CreamTube", tanningTool, 0, 0, 100, 100);
        Picture("Cap", tube, Art("Cap"));
        Picture("Label", tube, Art("Label"));
        // Only the selection method is set, and the tool notifies the tube that holds the cream's
        // script.
        MakeTool(tanningTool, 1, "OnSelected", null, null, tube);
        // The list is set here because the tube did not yet exist when the hint was made.
        hint.nottifyObjectsOnInteraction = new List<GameObject> { tube };
        TanningCreameControler tanning = Add<TanningCreameControler>(tube);
        tanning.targetObject = spa.tanningSurface;
        // The cream shares the scene's clear texture and knows the hint object.
        tanning.hintObject = tanningHint;
        tanning.clearTexture = spa.clearTexture;
        tanning.color = new Color(0.8f, 0.55f, 0.35f, 1);
        // The cream may go on the lower half of the face only.
        tanning.mask = Solid("TanningMask", 64, 64, 255, 255, 255, 255);
        byte[] mask = tanning.mask.GetRawTextureData();
        // The loop starts at 64 × 32 × 4 = 8192 bytes, the end of the first 32 rows, and sets
        // every later alpha byte to 0. Rows 32–63 become transparent and rows 0–31 stay opaque;
        // Unity's raw data starts at the bottom row, so the opaque half is the lower one.
        for (int i = 64 * 32 * 4; i < mask.Length; i += 4)
            mask[i + 3] = 0;
        tanning.mask.LoadRawTextureData(mask);
    }
}
