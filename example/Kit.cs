/*
 * Provides the helpers that every scene builder calls. Node is the base: it creates a named object
 * with a RectTransform, a size, a local position and an active flag, and the other helpers add
 * components on top of it. Canvas and Popup build the fixed popup hierarchy that scenes later
 * reach by path. Girl and Dressed build the character's parts and hand them to GirlSkinController
 * and DressUpLogic, while ItemsList, Groups and MakeTool build the shared list, group and tool
 * pieces. Sprites and textures are made in code from a name or a solid colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builds scene objects as a scene file would: named objects with rect transforms and components.
// The canvas's centre is the screen's centre, (640, 360); positions given here are local.
public static class Kit
{
    public static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, float width = 100, float height = 100, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        RectTransform rect = go.AddComponent<RectTransform>();
        // The size is set before parenting; SetParent with worldPositionStays false leaves it
        // unchanged.
        rect.sizeDelta = new Vector2(width, height);
        if (parent != null)
            rect.SetParent(parent.transform, false);
        // Because this is set after parenting, x, y and z are relative to the parent; with no
        // parent they are world values, as with the canvas at (640, 360).
        rect.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component, new()
    {
        return go.AddComponent<T>();
    }

    public static GameObject Picture(string name, GameObject parent, Sprite sprite, float x = 0, float y = 0, float width = 100, float height = 100, bool active = true)
    {
        // Picture always passes z 0, so callers that need depth set localPosition again
        // afterwards.
        GameObject go = Node(name, parent, x, y, width, height, 0, active);
        // The sprite may be null, and Show then prints it as none.
        Add<Image>(go).sprite = sprite;
        return go;
    }

    public static Sprite Art(string name)
    {
        // The sprite carries only its name, which is what Show prints for it.
        return new Sprite(name);
    }

    public static Texture2D Solid(string name, int width, int height, byte r, byte g, byte b, byte a)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        // Each pixel takes four bytes, so a 128×128 texture needs 65,536 bytes, the size
        // LoadRawTextureData expects for RGBA32 without mipmaps.
        byte[] data = new byte[width * height * 4];
        // Every pixel gets the same r, g, b and a, at offsets 0 to 3 of its four bytes.
        for (int i = 0; i < data.Length; i += 4)
        {
            data[i] = r;
            data[i + 1] = g;
            data[i + 2] = b;
            data[i + 3] = a;
        }
        texture.LoadRawTextureData(data);
        texture.name = name;
        return texture;
    }

    public static GameObject MainCamera()
    {
        GameObject camera = new GameObject("MainCamera");
        // The MainCamera tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        return camera;
    }

    // Canvas with its MenuManager, PopUps/PopUpMessage and LoadingMenu; the given dialogs are made
    // under PopUps and, with the message, are the popups that the back key closes.
    public static MenuManager Canvas(params string[] dialogs)
    {
        GameObject canvas = Node("Canvas", null, 640, 360, 1280, 720);
        MenuManager menuManager = Add<MenuManager>(canvas);
        GameObject popUps = Node("PopUps", canvas, 0, 0, 1280, 720);
        // PopUpMessage always comes first in disabledObjects, followed by the dialogs in argument
        // order; with no arguments the list holds only the message.
        List<GameObject> disabled = new List<GameObject> { Popup("PopUpMessage", popUps) };
        foreach (string dialog in dialogs)
            disabled.Add(Popup(dialog, popUps));
        menuManager.disabledObjects = disabled.ToArray();
        // LoadingMenu starts hidden, and its Animator sits on a child AnimationHolder rather than
        // on the menu itself.
        GameObject loading = Node("LoadingMenu", canvas, 0, 0, 1280, 720, 0, false);
        Add<Animator>(Node("AnimationHolder", loading));
        return menuManager;
    }

    // A popup or dialog: Menu with its Animator; its title and message texts lie at
    // AnimationHolder/Body/HeaderHolder/TextHeader and child 1/0/1/0/0.
    public static GameObject Popup(string name, GameObject parent)
    {
        GameObject popup = Node(name, parent, 0, 0, 800, 500);
        Add<Animator>(popup);
        Add<Menu>(popup);
        // Background is made first, so AnimationHolder becomes child 1. Inside Body, HeaderHolder
        // is made before ContentHolder, which yields the 1/0/1/0/0 path to TextMessage.
        Node("Background", popup);
        GameObject body = Node("Body", Node("AnimationHolder", popup));
        Add<Text>(Node("TextHeader", Node("HeaderHolder", body)));
        Add<Text>(Node("TextMessage", Node("TextBG", Node("ContentHolder", body))));
        return popup;
    }

    // A tool: its ToolController (index in its container, the methods it sends to the notified object
    // and that object's children) and the collider that takes the mouse.
    public static ToolController MakeTool(GameObject tool, int index, string selected, string deselected, string swap, GameObject notify)
    {
        ToolController controller = Add<ToolController>(tool);
        controller.toolIndexInContainer = index;
        controller.sendMessageToChildren = true;
        controller.methodToTriggerOnSelected = selected;
        controller.methodToTriggerOnDeselected = deselected;
        controller.methodToTriggerOnSwap = swap;
        // The notify list always holds exactly the one object passed in.
        controller.nottifyObjectsOnInteraction = new List<GameObject> { notify };
        Add<BoxCollider>(tool);
        return controller;
    }

    public static GameObject MenuPanel(string name, GameObject parent, bool active = true)
    {
        // This is a full 1280×720 panel; Home uses it for MainMenu and SettingsMenu.
        GameObject menu = Node(name, parent, 0, 0, 1280, 720, 0, active);
        Add<Animator>(menu);
        Add<Menu>(menu);
        return menu;
    }

    static Sprite[] Skins(string kind)
    {
        // The names are the kind plus 0, 1 and 2, for example Head0, Head1 and Head2.
        return new[] { Art(kind + "0"), Art(kind + "1"), Art(kind + "2") };
    }

    // The girl: skin parts of the picked skin (three of each kind); child 0 holds the eyes and
    // their blink animator.
    public static GirlSkinController Girl(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject girl = Node(name, parent, x, y, 400, 700);
        // Eyes is made first, so it is child 0 of the girl; its Animator starts in the Blink
        // state.
        GameObject eyes = Node("Eyes", girl, 0, 240, 200, 60);
        Add<Animator>(eyes).defaultState = "Blink";
        GirlSkinController skin = Add<GirlSkinController>(girl);
        skin.legs = Skins("Legs");
        skin.bodies = Skins("Body");
        skin.heads = Skins("Head");
        skin.eyebrows = Skins("Eyebrows");
        skin.necks = Skins("Neck");
        skin.noses = Skins("Nose");
        skin.eyes = Skins("Eyes");
        skin.leg = Picture("Legs", girl, null, 0, -250);
        skin.body = Picture("Body", girl, null, 0, -50);
        skin.neck = Picture("Neck", girl, null, 0, 120);
        // Head and nose share (0, 200); the FaceMask node made below has the head's size and
        // place, so it covers the head.
        skin.head = Picture("Head", girl, null, 0, 200, 256, 256);
        skin.nose = Picture("Nose", girl, null, 0, 200, 20, 20);
        // Eye and brow pictures are children of Eyes, so their positions are relative to (0, 240)
        // on the girl.
        skin.eyeLeft = Picture("EyeLeft", eyes, null, -60, 0, 40, 20);
        skin.eyeRight = Picture("EyeRight", eyes, null, 60, 0, 40, 20);
        skin.eyeBrowLeft = Picture("EyeBrowLeft", eyes, null, -60, 40, 60, 10);
        skin.eyeBrowRight = Picture("EyeBrowRight", eyes, null, 60, 40, 60, 10);
        skin.maskHolder = Node("FaceMask", girl, 0, 200, 256, 256);
        Add<RawImage>(skin.maskHolder);
        skin.defaultEmptySprite = Art("Empty");
        skin.defaultDress = Art("DefaultDress");
        skin.defaultHairFront = Art("DefaultHairFront");
        skin.defaultHairBack = Art("DefaultHairBack");
        return skin;
    }

    // The girl's clothes for DressUpLogic, each an image of its own.
    public static DressUpLogic Dressed(GirlSkinController girl)
    {
        GameObject go = girl.gameObject;
        // DressUpLogic goes on the girl's own object, next to GirlSkinController.
        DressUpLogic logic = Add<DressUpLogic>(go);
        Character c = new Character();
        // Each clothing image becomes a later child than the skin parts from Girl; FrontHair and
        // Hat, made last, are the girl's last children.
        c.backHair = Picture("BackHair", go, null, 0, 200).GetComponent<Image>();
        c.pants = Picture("Pants", go, null, 0, -120).GetComponent<Image>();
        c.corset = Picture("Corset", go, null, 0, -20).GetComponent<Image>();
        c.dress = Picture("Dress", go, null, 0, -60).GetComponent<Image>();
        c.sockLeft = Picture("SockLeft", go, null, -40, -280).GetComponent<Image>();
        c.sockRight = Picture("SockRight", go, null, 40, -280).GetComponent<Image>();
        c.shoeLeft = Picture("ShoeLeft", go, null, -40, -320).GetComponent<Image>();
        c.shoeRight = Picture("ShoeRight", go, null, 40, -320).GetComponent<Image>();
        c.bracelet = Picture("Bracelet", go, null, -120, -80).GetComponent<Image>();
        c.bag = Picture("Bag", go, null, 140, -100).GetComponent<Image>();
        c.necklace = Picture("Necklace", go, null, 0, 90).GetComponent<Image>();
        c.earrringLeft = Picture("EarringLeft", go, null, -130, 180).GetComponent<Image>();
        c.earringRight = Picture("EarringRight", go, null, 130, 180).GetComponent<Image>();
        c.frontHair = Picture("FrontHair", go, null, 0, 260).GetComponent<Image>();
        c.hat = Picture("Hat", go, null, 0, 330).GetComponent<Image>();
        logic.Character = c;
        return logic;
    }

    public static List<CategoryIndex> Mappings(params string[] names)
    {
        List<CategoryIndex> mappings = new List<CategoryIndex>();
        // Each index equals the name's position in the arguments. A duplicate name gets a second
        // entry with a different index, and no names give an empty list.
        for (int i = 0; i < names.Length; i++)
            mappings.Add(new CategoryIndex { index = i, categoryName = names[i] });
        return mappings;
    }

    // A holder of group slots, each with its frame, icon (child 1) and second icon (child 2).
    public static GameObject Groups(string name, GameObject parent, int slots, bool active)
    {
        // At x -560 the holder is 80 units from the left edge of the screen, and it is 600 units
        // high.
        GameObject group = Node(name, parent, -560, 0, 120, 600, 0, active);
        for (int i = 0; i < slots; i++)
        {
            // Slots step down 100 units from y 250: slot 0 sits at 250, slot 3 at -50 and slot 5
            // at -250.
            GameObject slot = Node("Slot" + i, group, 0, 250 - 100 * i, 90, 90);
            // Frame is made first as child 0, which makes Icon and Icon2 children 1 and 2.
            Node("Frame", slot);
            Picture("Icon", slot, null);
            Picture("Icon2", slot, null);
        }
        return group;
    }

    // The item list: ItemsPanel/ItemsList (closed), a scroll view whose content is Scroll → Content
    // with its layout, and the item prefab kept out of the scene.
    public static GameObject ItemsList(GameObject canvas, out GameObject content, out GameObject prefab)
    {
        GameObject holder = Node("ItemsList", Node("ItemsPanel", canvas, 0, 0, 1280, 720), 0, 0, 1280, 620, 0, false);
        GameObject scroll = Node("Scroll", holder, 0, 0, 1200, 560);
        // The ScrollRect sits on ItemsList and scrolls the Scroll node, which holds Content.
        Add<ScrollRect>(holder).content = scroll.GetComponent<RectTransform>();
        content = Node("Content", scroll, 0, 0, 1200, 560);
        Add<ItemSelectScrollCustomLayout>(content);
        Add<GridLayoutGroup>(content);
        Add<ContentSizeFitter>(content);

        // The prefab is made without a parent, so it is a root rather than a child of the canvas.
        prefab = Node("Item", null, 0, 0, 200, 200);
        ItemController item = Add<ItemController>(prefab);
        item.contentIcon = Picture("Icon", prefab, null).GetComponent<Image>();
        item.secondaryContentIcon = Picture("Icon2", prefab, null).GetComponent<Image>();
        // The 50×50 lock sits at (60, 60) in the 200×200 item, toward its upper right corner.
        item.lockIcon = Picture("Lock", prefab, null, 60, 60, 50, 50);
        // These two sprites are only stored here; the lock picture itself gets no sprite.
        item.watchWideoIcon = Art("VideoLock");
        item.buyInAppIcon = Art("InAppLock");
        Host.KeepOutOfScene(prefab);
        return holder;
    }
}
