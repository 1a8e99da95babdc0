/*
 * Builds the five menu scenes. Intro and Splash each put a timed animator event on a single object
 * that fires 2 seconds in, and Preload holds only its script. Home builds the sound manager with
 * one AudioSource per name in Sounds, the global configuration holders, a canvas with main and
 * settings menus, and a sound button. Select builds a canvas with the salon and skin selection
 * panels, a two-state menu button and confetti.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

// The scenes of the menus: Intro, PreloadScene, Splash, HomeScreen and SelectMenu.
public static class MenuScenes
{
    public static void Intro()
    {
        MainCamera();
        GameObject intro = Node("IntroLoading", null);
        Add<IntroLoading>(intro);
        Animator animator = Add<Animator>(intro);
        animator.defaultState = "Intro";
        // The event 2 s into the Intro state names LoadSpashScreen and carries no argument, unlike
        // Splash's event, which passes HomeScreen.
        animator.AddEvent("Intro", 2f, "LoadSpashScreen");
    }

    public static void Preload()
    {
        MainCamera();
        Add<PreloadScript>(Node("PreloadScript", null));
    }

    // The ad framework's own splash is not in this project: its animation asks the menu manager
    // for the home screen.
    public static void Splash()
    {
        MainCamera();
        GameObject canvas = Node("Canvas", null, 640, 360, 1280, 720);
        // The array is empty rather than null, so this canvas has no popups for the back key to
        // close.
        Add<MenuManager>(canvas).disabledObjects = new GameObject[0];
        Animator animator = Add<Animator>(canvas);
        animator.defaultState = "Splash";
        // The event carries the scene name HomeScreen as its argument, the name under which
        // Session registers Home.
        animator.AddEvent("Splash", 2f, "LoadScene", "HomeScreen");
    }

    /// <summary>
    /// There are twenty-two names, and each becomes a child object of SoundManager with its own
    /// AudioSource, keyed by name in Home.
    /// </summary>
    static readonly string[] Sounds =
    {
        "Default", "Button", "Idle", "Close", "ChooseYourSalon", "BeautySalon", "FacialPaint", "DressUpSalon",
        "PickYourGirl", "MakeMyFace", "ItemsSwipe", "ItemsPick", "Shower", "NaturalMask", "Steam", "WowNoMore",
        "OuchINeeded", "CoolBrows", "Scissors", "ActionComplete", "Camera", "Shout"
    };

    public static void Home()
    {
        MainCamera();
        GameObject sounds = new GameObject("SoundManager");
        SoundManager soundManager = Add<SoundManager>(sounds);
        Dictionary<string, AudioSource> source = new Dictionary<string, AudioSource>();
        // Indexing a Dictionary with a missing key throws KeyNotFoundException, so every name read
        // below must appear in Sounds.
        foreach (string name in Sounds)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(sounds.transform);
            source[name] = Add<AudioSource>(child);
        }
        soundManager.defaultSound = source["Default"];
        soundManager.buttonClick = source["Button"];
        soundManager.idleSound = source["Idle"];
        soundManager.closeSound = source["Close"];
        soundManager.chooseYourSalonVoice = source["ChooseYourSalon"];
        soundManager.beautySalonVoice = source["BeautySalon"];
        soundManager.facialPaintVoice = source["FacialPaint"];
        soundManager.dressUpSalonVoice = source["DressUpSalon"];
        soundManager.pickYourGirlVoice = source["PickYourGirl"];
        soundManager.makeMyFaceVoice = source["MakeMyFace"];
        soundManager.itemsSwipeSound = source["ItemsSwipe"];
        soundManager.itemsPickSound = source["ItemsPick"];
        soundManager.showerSound = source["Shower"];
        soundManager.naturalMaskVoice = source["NaturalMask"];
        soundManager.steamSound = source["Steam"];
        soundManager.wowNoMoreVoice = source["WowNoMore"];
        soundManager.ouchINeededVoice = source["OuchINeeded"];
        soundManager.coolBrowsVoice = source["CoolBrows"];
        soundManager.scissorsSound = source["Scissors"];
        soundManager.actionCompleteSound = source["ActionComplete"];
        soundManager.cameraSound = source["Camera"];
        soundManager.shoutVoice = source["Shout"];
        // The three shout clips are made from names only.
        soundManager.shouts = new List<AudioClip> { new AudioClip("Wow"), new AudioClip("Beautiful"), new AudioClip("Amazing") };

        // Both components read resources by name; Resources.Load returns null when no TextAsset of
        // that name exists.
        Add<GlobalVariables>(new GameObject("GlobalVariables")).itemLockConfiguration = Resources.Load<TextAsset>("ItemsLockConfiguration");
        Add<GameController>(new GameObject("GameController")).itemConfigurationFile = Resources.Load<TextAsset>("ItemsDefinitions");

        MenuManager menuManager = Canvas();
        GameObject canvas = menuManager.gameObject;
        // Home is the one builder here that sets canExit.
        menuManager.canExit = true;
        menuManager.contactUs = Node("ContactUs", canvas, 560, 300, 80, 80);
        Add<MenuController>(canvas);
        GameObject menus = Node("Menus", canvas, 0, 0, 1280, 720);
        // MainMenu is made active and set as the current menu, while SettingsMenu starts hidden.
        menuManager.currentMenu = MenuPanel("MainMenu", menus).GetComponent<Menu>();
        MenuPanel("SettingsMenu", menus, false);
        // At (-560, 300) the button sits at (80, 660) on screen; its icon is a child that starts
        // shown.
        GameObject soundButton = Node("SoundButton", canvas, -560, 300, 80, 80);
        SoundButtonController soundButtonController = Add<SoundButtonController>(soundButton);
        soundButtonController.soundIcon = Node("SoundOffIcon", soundButton);
    }

    public static void Select()
    {
        MainCamera();
        MenuManager menuManager = Canvas();
        GameObject canvas = menuManager.gameObject;
        MenuController menu = Add<MenuController>(canvas);
        menu.salonSleectionHolder = Node("SalonSelection", canvas, 0, 0, 1280, 720);
        menu.skinSelectPanel = Node("SkinSelection", canvas, 0, 0, 1280, 720, 0, false);
        menu.menuButton = Node("MenuButton", canvas, 560, 300, 80, 80);
        // Closed starts shown and Open starts hidden.
        Node("Closed", menu.menuButton);
        Node("Open", menu.menuButton, 0, 0, 100, 100, 0, false);
        Add<ParticleSystem>(Node("Confetti", canvas));
    }
}
