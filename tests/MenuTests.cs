/*
 * Tests start-up, the home and select menus, the sound manager and generic menu actions, each
 * driven by Game's commands. Scene changes are checked by name after waits that bracket the load
 * timings, many of which go through PreloadScene and its static nextScene. Sound checks read the
 * "sound:" lines the game prints, with Said clearing the log between steps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void StartUpGoesFromIntroThroughSplashToHome()
    {
        // From start, Intro is up at 1.9 s, Splash at 2.1 s and HomeScreen at 4.2 s.
        Start();
        Do("wait 1.9");
        Assert.Equal("Intro", Scene);
        Do("wait 0.2");
        Assert.Equal("Splash", Scene);
        Do("wait 2.1");
        Assert.Equal("HomeScreen", Scene);
        Assert.Contains("scene: Intro\nscene: Splash\nscene: HomeScreen\n", Said());
    }

    [Fact]
    public void PreloadSceneWithNoNextSceneGoesToSplash()
    {
        Home();
        // Start cleared nextScene, so the preload scene falls back to Splash after about 2.6 s.
        Do("click Canvas LoadScene PreloadScene", "wait 2.4");
        Assert.Equal("PreloadScene", Scene);
        Do("wait 0.2");
        Assert.Equal("Splash", Scene);
    }

    [Fact]
    public void HomeAndSelectMenuGoThroughPreloadSceneAndKeepOneSoundManager()
    {
        Select();
        Assert.Equal("SelectMenu", Scene);
        Assert.Contains("scene: PreloadScene\nscene: SelectMenu\nsound: ChooseYourSalon", Said());
        Do("click Canvas LoadHome", "wait 0.1");
        Assert.Equal("PreloadScene", Scene);
        Do("wait 2.6");
        Assert.Equal("HomeScreen", Scene);
        // Coming back home must not add a second SoundManager.
        Assert.Single(Host.SceneObjects(), g => g.name == "SoundManager");
    }

    [Fact]
    public void PickingSalonAndGirlLoadsTheSalonThroughPreloadScene()
    {
        Select();
        // Set here so the test can check that LoaddSalon clears it.
        GlobalVariables.Instance.earrring = "Earrings#EarringSet#0";
        Said();
        // Salon 1 is face paint. The mode is set at once, and within a second the button, salon
        // and pick-girl sounds have played.
        Do("click Canvas SelectSalon 1");
        Assert.Equal(1, GlobalVariables.Instance.mode);
        Do("wait 1");
        Assert.Equal("sound: Button\nsound: FacialPaint\nsound: PickYourGirl\n", Said());
        // The skin selection appears between 0.9 and 1.05 s after the click and hides the salon
        // selection.
        Do("click Canvas OpenSkinSleection", "wait 0.9");
        Assert.False(Active("Canvas/SkinSelection"));
        Do("wait 0.15");
        Assert.True(Active("Canvas/SkinSelection"));
        Assert.False(Active("Canvas/SalonSelection"));
        Do("click Canvas LoaddSalon 2");
        Assert.Equal(2, GlobalVariables.Instance.skin);
        Assert.Equal("", GlobalVariables.Instance.earrring);
        // The load starts between 0.9 and 1.1 s after the girl is picked, going through
        // PreloadScene with face paint next.
        Do("wait 0.9");
        Assert.Equal("SelectMenu", Scene);
        Do("wait 0.2");
        Assert.Equal("PreloadScene", Scene);
        Assert.Equal("FacePaintSalon", PreloadScript.nextScene);
    }

    [Fact]
    public void PickingGirlWithoutSalonLoadsNothing()
    {
        Select();
        Do("click Canvas LoaddSalon 0", "wait 1.5");
        Assert.Equal("SelectMenu", Scene);
    }

    [Fact]
    public void SoundToggleStopsAllSourcesAndIsRememberedAtNextStart()
    {
        Home();
        Assert.True(Get<AudioSource>("SoundManager/Idle").isPlaying);
        Assert.False(Active("Canvas/SoundButton/SoundOffIcon"));
        // Turning sound off stops playing sources, shows the off icon and saves SoundOn=0 in
        // PlayerPrefs.txt.
        Do("click Canvas/SoundButton ToogleSound");
        Assert.Equal(0, SoundManager.soundOn);
        Assert.True(Active("Canvas/SoundButton/SoundOffIcon"));
        Assert.False(Get<AudioSource>("SoundManager/Idle").isPlaying);
        Assert.Contains("SoundOn=0", File.ReadAllText("PlayerPrefs.txt"));
        Said();
        Do("click SoundManager PlaySound button");
        Assert.Equal("", Said());

        // Restarting with the saved prefs keeps sound off, so Idle doesn't start.
        Home(keepPrefs: true);
        Assert.DoesNotContain("sound: Idle", Said());
        Assert.True(Active("Canvas/SoundButton/SoundOffIcon"));
        // Turning sound back on plays Idle and then the button sound.
        Do("click Canvas/SoundButton ToogleSound");
        Assert.Equal(1, SoundManager.soundOn);
        Assert.Equal("sound: Idle\nsound: Button\n", Said());
    }

    [Fact]
    public void SoundsPlayAndStopByNameAndUnknownNamesPlayTheDefault()
    {
        Home();
        Said();
        // steam plays Steam and close plays Close, while the unknown closeSound falls back to
        // Default.
        Do("click SoundManager PlaySound steam", "click SoundManager PlaySound closeSound", "click SoundManager PlaySound close");
        Assert.Equal("sound: Steam\nsound: Default\nsound: Close\n", Said());
        Do("click SoundManager StopSound steam");
        Assert.False(Get<AudioSource>("SoundManager/Steam").isPlaying);
        // Mute silences PlaySound until Unmute.
        Do("click SoundManager Mute", "click SoundManager PlaySound button");
        Assert.Equal("", Said());
        Do("click SoundManager Unmute", "click SoundManager PlaySound button");
        Assert.Equal("sound: Button\n", Said());
    }

    [Fact]
    public void EveryShoutIntervalthShoutPlaysARandomShout()
    {
        Home();
        SoundManager sounds = Get<SoundManager>("SoundManager");
        // With shoutInterval at 3, only the third request of each three plays, using a clip from
        // shouts.
        sounds.shoutInterval = 3;
        Said();
        Do("click SoundManager PlaySound shout", "click SoundManager PlaySound shout");
        Assert.Equal("", Said());
        Do("click SoundManager PlaySound shout");
        Assert.Equal("sound: Shout\n", Said());
        Assert.Contains(Get<AudioSource>("SoundManager/Shout").clip, sounds.shouts);
        Do("click SoundManager PlaySound shout", "click SoundManager PlaySound shout", "click SoundManager PlaySound shout");
        Assert.Equal("sound: Shout\n", Said());
    }

    [Fact]
    public void MenusOpenAndCloseAndPopUpsHideAfterTheirAnimation()
    {
        Home();
        // Showing one menu closes the one that was open.
        Do("click Canvas ShowMenu Canvas/Menus/SettingsMenu");
        Assert.True(Get<Menu>("Canvas/Menus/SettingsMenu").IsOpen);
        Assert.False(Active("Canvas/Menus/MainMenu"));
        Do("click Canvas ShowMenu Canvas/Menus/MainMenu");
        Assert.False(Active("Canvas/Menus/SettingsMenu"));
        Assert.True(Get<Menu>("Canvas/Menus/MainMenu").IsOpen);
        Do("click Canvas CloseMenu Canvas/Menus/MainMenu");
        Assert.False(Active("Canvas/Menus/MainMenu"));

        Do("click Canvas ShowPopUpMenu Canvas/PopUps/PopUpMessage");
        Assert.True(Get<Menu>("Canvas/PopUps/PopUpMessage").IsOpen);
        Said();
        // Closing plays Close. The pop-up stops being open by 1.1 s but stays active until its
        // animation ends, by 1.25 s.
        Do("click Canvas ClosePopUpMenu Canvas/PopUps/PopUpMessage", "wait 1.1");
        Assert.Equal("sound: Close\n", Said());
        Assert.False(Get<Menu>("Canvas/PopUps/PopUpMessage").IsOpen);
        Assert.True(Active("Canvas/PopUps/PopUpMessage"));
        Do("wait 0.15");
        Assert.False(Active("Canvas/PopUps/PopUpMessage"));
    }

    [Fact]
    public void PopUpTextsLoadingAndObjectSwitches()
    {
        Home();
        const string body = "Canvas/PopUps/PopUpMessage/AnimationHolder/Body/";
        // The text after the method name becomes the header text or the message text.
        Do("click Canvas ShowPopUpDialogTitleText Leave now?", "click Canvas ShowPopUpMessageCustomMessageText All is lost.");
        Assert.Equal("Leave now?", Get<UnityEngine.UI.Text>(body + "HeaderHolder/TextHeader").text);
        Assert.Equal("All is lost.", Get<UnityEngine.UI.Text>(body + "ContentHolder/TextBG/TextMessage").text);
        Assert.True(Active("Canvas/PopUps/PopUpMessage"));
        // After the pop-up hides, key B shows it again with this header.
        Do("click Canvas ClosePopUpMenu Canvas/PopUps/PopUpMessage", "wait 1.3", "key B");
        Assert.Equal("Video not available", Get<UnityEngine.UI.Text>(body + "HeaderHolder/TextHeader").text);
        Assert.True(Active("Canvas/PopUps/PopUpMessage"));

        Do("click Canvas StartLoading");
        Assert.Equal("Arriving", Get<Animator>("Canvas/LoadingMenu/AnimationHolder").currentState);
        Assert.False(Active("Canvas/ContactUs"));
        Do("click Canvas EnableObject Canvas/ContactUs");
        Assert.True(Active("Canvas/ContactUs"));
        Do("click Canvas DisableObject Canvas/ContactUs");
        Assert.False(Active("Canvas/ContactUs"));
        // DisableObject acts on the object named by path, whichever object is clicked.
        Do("click Canvas EnableObject Canvas/ContactUs", "click Canvas/Menus/MainMenu DisableObject Canvas/ContactUs");
        Assert.False(Active("Canvas/ContactUs"));
        // ResetObject deactivates the object it is clicked on.
        Do("click Canvas/Menus/MainMenu ResetObject");
        Assert.False(Active("Canvas/Menus/MainMenu"));
    }

    [Fact]
    public void LoadingSceneByNameNeedsAName()
    {
        Home();
        Said();
        // Without a scene name, LoadScene prints an error and stays put, whereas LoadSceneAsync
        // switches at once.
        Do("click Canvas LoadScene");
        Assert.Contains("Can't load scene: Level name to set", Said());
        Assert.Equal("HomeScreen", Scene);
        Do("click Canvas LoadSceneAsync SelectMenu");
        Assert.Equal("SelectMenu", Scene);
    }

    [Fact]
    public void BackKeyClosesOpenPopUpsFirstThenQuitsFromHome()
    {
        Home();
        // Escape first closes an open pop-up without quitting; once the pop-up has hidden, Escape
        // on the home screen quits.
        Do("click Canvas ShowPopUpMenu Canvas/PopUps/PopUpMessage", "key Escape");
        Assert.False(Get<Menu>("Canvas/PopUps/PopUpMessage").IsOpen);
        Assert.False(Host.quit);
        Do("wait 1.3", "key Escape");
        Assert.True(Host.quit);
        Assert.EndsWith("quit\n", Said());
    }

    [Fact]
    public void BackKeyInSelectMenuGoesHome()
    {
        Select();
        Do("key Escape", "wait 2.6");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void MenuButtonIconTogglesAndParticlesPlay()
    {
        Select();
        // Each toggle swaps the Closed and Open icons.
        Do("click Canvas ToogleMenuButtonIcon");
        Assert.False(Active("Canvas/MenuButton/Closed"));
        Assert.True(Active("Canvas/MenuButton/Open"));
        Do("click Canvas ToogleMenuButtonIcon");
        Assert.True(Active("Canvas/MenuButton/Closed"));
        Assert.False(Active("Canvas/MenuButton/Open"));
        Do("click Canvas PlayParticleSystem Canvas/Confetti");
        Assert.True(Get<ParticleSystem>("Canvas/Confetti").isPlaying);
    }

    [Fact]
    public void PermissionStatusAndDisableLog()
    {
        Home();
        GlobalVariables globals = GlobalVariables.Instance;
        globals.doingStorageRequest = true;
        // The status carries a result and a permission joined by #. GRANTED sets storageGranted
        // and ends the pending request, and DENIED clears storageGranted.
        Do("click GlobalVariables OnPermissionStatus GRANTED#STORAGE");
        Assert.True(globals.storageGranted);
        Assert.False(globals.doingStorageRequest);
        Do("click GlobalVariables OnPermissionStatus DENIED#STORAGE");
        Assert.False(globals.storageGranted);
        Said();
        // After DisableLog, the game prints nothing more.
        Do("click GlobalVariables DisableLog x", "click SoundManager PlaySound button");
        Assert.Equal("", Said());
    }
}
