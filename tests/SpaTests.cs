/*
 * Exercises the spa salon scene end to end through the static Game helpers: each fact loads the
 * salon with Salon(0), drives it with scripted press, move, release, click, key and wait commands,
 * and checks active objects, sprites, animator states, painted amounts and sounds reported by
 * Said. Tools are picked up by pressing at their slot x at y 110. That x is 365, 640 or 915 in the
 * first containers, and 456.7 or 823.3 in the fourth and fifth. Swaps walks through the five
 * containers in order, and leaving the fifth loads the next salon. Said is called before an action
 * to drain earlier sounds, so the following check only sees what that action produced.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class SpaTests
{
    const string Face = "Canvas/Face/";
    const string Holder = "Canvas/InterfaceHolder/ContainerHolder";
    /// <summary>
    /// Ten face positions, one per pimple in index order. Pimples[0] (640 580) is the spot the
    /// remover clears first, so the sweep later skips it.
    /// </summary>
    static readonly string[] Pimples = { "640 580", "600 580", "680 580", "540 440", "740 440", "560 400", "720 400", "600 365", "680 365", "640 430" };

    /// <summary>
    /// Looked up again on every access rather than cached, so it still points at the live
    /// controller after Salon reloads the scene.
    /// </summary>
    static SpaSalonController Spa { get { return Get<SpaSalonController>("MainCamera"); } }

    /// <summary>
    /// The 0.6 second wait lets each slide finish. The layout fact shows ButtonNext is not
    /// interactable until then, and a second click during a slide is ignored.
    /// </summary>
    static void Swaps(int count)
    {
        for (int i = 0; i < count; i++)
            Do("click " + Holder + " SwapNextHolder", "wait 0.6");
    }

    /// <summary>
    /// World x of the object's transform. It is compared with screen-style values such as 365 or
    /// 640 with a tolerance of 1.
    /// </summary>
    static float X(string path) { return At(path).transform.position.x; }

    [Fact]
    public void SpaStartsWithPimplesLayersTutorialOnFirstPlayAndBlinking()
    {
        // Fresh prefs make this a first play, so the tutorial pointer is expected. Reloading with
        // keepPrefs true later hides it.
        Salon(0);
        Assert.Contains("sound: MakeMyFace", Said());
        for (int i = 0; i < 10; i++)
        {
            Assert.True(Active(Face + "Pimples/Pimple" + i));
            Assert.Equal("Acne" + Spa.acneIndexes[i], Sprite(Face + "Pimples/Pimple" + i));
        }
        Assert.False(Get<MeshRenderer>(Face + "SoapLayer").enabled);
        Assert.True(Get<RawImage>(Face + "SoapLayer").enabled);
        Assert.False(Get<RawImage>(Face + "TanningSurface").enabled);
        Assert.Equal("Head1", Sprite("Canvas/Girl/Head"));
        Assert.True(Active("Canvas/TutorialPointer"));
        Assert.Equal("SpongeTutorial", Get<Animator>("Canvas/TutorialPointer").currentState);

        // Polls up to 60 × 0.03 = 1.8 seconds for a blink to start, then expects both eyes shut
        // and the left eye open again after 0.25 seconds.
        for (int i = 0; i < 60 && !Active(Face + "EyeClosedLeft"); i++)
            Do("wait 0.03");
        Assert.True(Active(Face + "EyeClosedRight"));
        Assert.False(Active(Face + "EyeOpenLeft"));
        Do("wait 0.25");
        Assert.True(Active(Face + "EyeOpenLeft"));

        Do("click MainCamera ToggleMenuButtons");
        // Toggling the menu beforehand is enough for the second load to skip the tutorial, so that
        // state is stored in prefs.
        Salon(0, keepPrefs: true);
        Assert.False(Active("Canvas/TutorialPointer"));
    }

    [Fact]
    public void SpongeShowerAndTowelPaintTheFaceAndLeadTheTutorial()
    {
        Salon(0);
        // While the sponge is dragged over the face, blinking is suspended and blinkCounter sits
        // at 1. Release restores both.
        Do("press 365 110", "move 600 450", "move 680 470");
        Assert.False(Spa.canBlink);
        Assert.Equal(1, Spa.blinkCounter);
        Do("release");
        int sponge = Painted(Face + "SoapLayer");
        Assert.True(sponge > 0);
        Assert.True(Spa.canBlink);
        Assert.Equal(0, Spa.blinkCounter);
        // On release the sponge returns to its slot at x 365.
        Assert.Equal(365, X(Holder + "/Container0/Sponge"), 1);
        Assert.Equal("ShowerTutorial", Get<Animator>("Canvas/TutorialPointer").currentState);

        Said();
        // Each tool strictly raises the SoapLayer painted count, and each step moves the pointer
        // on to the next tutorial state: sponge, then shower, then towel.
        Do("press 640 110", "move 560 400");
        Assert.True(Get<ParticleSystem>(Holder + "/Container0/Shower/Water").isPlaying);
        Do("release");
        Assert.Contains("sound: Shower", Said());
        int shower = Painted(Face + "SoapLayer");
        Assert.True(shower > sponge);
        Assert.Equal("TowelTutorial", Get<Animator>("Canvas/TutorialPointer").currentState);

        Do("press 915 110", "move 700 520", "release");
        Assert.True(Painted(Face + "SoapLayer") > shower);
        Assert.False(Spa.isTutorial);
        Assert.False(Active("Canvas/TutorialPointer"));
        Assert.Equal(0, Spa.blinkCounter);
        int towel = Painted(Face + "SoapLayer");
        // After the towel stroke ends the tutorial, a sponge stroke through this area leaves the
        // painted count unchanged.
        Do("press 365 110", "move 640 250", "move 640 320", "release");
        Assert.Equal(towel, Painted(Face + "SoapLayer"));
    }

    [Fact]
    public void ContainersSwapWithLayoutLeaveDialogAtFirstAndFacePaintAfterLast()
    {
        Salon(0);
        ToolsContaintersController tools = Get<ToolsContaintersController>(Holder);
        // Container0 lays its three tools out at 365, 640 and 915, which are the press positions
        // used throughout.
        Assert.Equal(new[] { 365f, 640f, 915f }, new[] { "Sponge", "Shower", "Towel" }.Select(t => (float)System.Math.Round(X(Holder + "/Container0/" + t))));
        // Two clicks in a row advance only one container, because the second lands while the first
        // slide is still running.
        Do("click " + Holder + " SwapNextHolder", "click " + Holder + " SwapNextHolder");
        Assert.False(Get<Button>("Canvas/InterfaceHolder/ButtonNext").interactable);
        Do("wait 0.6");
        Assert.Equal(1, tools.curentContainer);
        Assert.Equal(1, Spa.activeContainer);
        Assert.True(Get<Button>("Canvas/InterfaceHolder/ButtonNext").interactable);
        Assert.Equal(640, X(Holder + "/Container1/PimpleRemover"), 1);
        // The previous container slides off to the left, below x 0.
        Assert.True(X(Holder + "/Container0") < 0);

        Do("click " + Holder + " SwapPreviousHolder", "wait 0.6");
        Assert.Equal(0, tools.curentContainer);
        Assert.Equal(640, X(Holder + "/Container0"), 1);
        // Going back from the first container opens the leave dialog instead of swapping, and ends
        // the tutorial.
        Do("click " + Holder + " SwapPreviousHolder");
        Assert.True(Active("Canvas/PopUps/LeaveDialog"));
        Assert.False(Spa.isTutorial);

        Swaps(4);
        Assert.Equal(4, tools.curentContainer);
        // Container4 uses the narrower slots, with the circle remover at 456.7.
        Assert.Equal(456.7, X(Holder + "/Container4/CircleRemover"), 1);
        // Going past the last container hands off to PreloadScene with FacePaintSalon queued.
        Do("click " + Holder + " SwapNextHolder");
        Assert.Equal("PreloadScene", Scene);
        Assert.Equal("FacePaintSalon", PreloadScript.nextScene);
    }

    [Fact]
    public void SteamSoftensPimplesTheRemoverTakesThemOffAndCreamPaints()
    {
        Salon(0);
        Swaps(1);
        Said();
        // The steam pass touches Pimples[0] and Pimples[1] only, so Pimple2 keeps its plain Acne
        // sprite.
        Do("press 365 110", "move 640 580", "move 600 580", "release");
        Assert.Equal("AcneSteam" + Spa.acneIndexes[0], Sprite(Face + "Pimples/Pimple0"));
        Assert.Equal("AcneSteam" + Spa.acneIndexes[1], Sprite(Face + "Pimples/Pimple1"));
        Assert.Equal("Acne" + Spa.acneIndexes[2], Sprite(Face + "Pimples/Pimple2"));
        Assert.Contains("sound: Steam", Said());

        Do("press 640 110", "move 640 580", "release");
        Assert.False(Active(Face + "Pimples/Pimple0"));
        Assert.True(Active(Face + "Pimples/Pimple1"));
        // WowNoMore plays only after the last pimple is gone, not on the first removal.
        Assert.DoesNotContain("WowNoMore", Said());
        Do("press 640 110");
        Do(Pimples.Skip(1).Select(p => "move " + p).ToArray());
        Do("release");
        Assert.All(Enumerable.Range(0, 10), i => Assert.False(Active(Face + "Pimples/Pimple" + i)));
        Assert.Contains("sound: WowNoMore", Said());

        Do("press 915 110", "move 640 460", "release");
        Assert.True(Painted(Face + "SoapLayer") > 0);
    }

    [Fact]
    public void CucumbersSnapOntoAnEyeShutTheEyesComeOffAndResetOnSwap()
    {
        Salon(0);
        Swaps(2);
        const string slices = Holder + "/Container2/Cucumbers/";
        CucumberController spawner = Get<CucumberController>(Holder + "/Container2/Cucumbers");
        // Pressing the cucumber slot spawns Slice1, and the left eye shuts while the slice is
        // dragged. No eye counts as covered until the slice is near one.
        Do("press 823.3 110", "move 700 300");
        Assert.True(Active(slices + "Slice1"));
        Assert.True(Active(Face + "EyeClosedLeft"));
        Assert.False(spawner.eye1Covered || spawner.eye2Covered);
        Do("move 590 490");
        Assert.True(spawner.eye1Covered);
        // At 590 490 the slice snaps onto the left eye at (580, 500) with z -3.
        Assert.Equal(new Vector3(580, 500, -3), At(slices + "Slice1").transform.position);
        Do("release", "wait 1");
        Assert.True(Active(slices + "Slice1"));
        Assert.True(Spa.eyesShut);
        Assert.True(Active(Face + "EyeClosedLeft"));

        // A slice released away from both eyes leaves no Slice2 active.
        Do("press 823.3 110", "move 640 300", "release");
        Assert.False(Active(slices + "Slice2"));

        Said();
        // Pressing the snapped slice removes it, opens the eye and plays ActionComplete.
        Do("press 580 500", "release");
        Assert.False(Active(slices + "Slice1"));
        Assert.True(Active(Face + "EyeOpenLeft"));
        Assert.False(Spa.eyesShut);
        Assert.Contains("sound: ActionComplete", Said());

        Do("press 823.3 110", "move 695 495", "release");
        Assert.True(Active(slices + "Slice1"));
        // Swapping away clears any placed slice and restores blinking.
        Swaps(1);
        Assert.False(Active(slices + "Slice1"));
        Assert.False(Spa.eyesShut);
        Assert.True(Spa.canBlink);
    }

    [Fact]
    public void TweezersPluckHairsInTheirZoneAndBandageSnapsAndPeels()
    {
        Salon(0);
        Swaps(3);
        Said();
        // Passing the tweezers through 550 540 plucks Hair0 only, and the tool switches to
        // TweezersAction with sparkles.
        Do("press 456.7 110", "move 640 620", "move 550 540");
        Assert.False(Active(Face + "TweezersTarget1/Brow1/Hair0"));
        Assert.True(Active(Face + "TweezersTarget1/Brow1/Hair1"));
        Assert.Equal("TweezersAction", Get<Animator>(Holder + "/Container3/Tweezers").currentState);
        Assert.True(Get<ParticleSystem>(Holder + "/Container3/Tweezers/Sparkles").isPlaying);
        // Every x is moved to twice along both brows at y 540. CoolBrows waits until the tool
        // moves back out to 640 620, where the animator returns to Idle.
        foreach (int x in new[] { 565, 580, 595, 610, 670, 685, 700, 715, 730 })
            Do("move " + x + " 540", "move " + x + " 540");
        Assert.DoesNotContain("CoolBrows", Said());
        Do("move 640 620");
        Assert.Contains("sound: CoolBrows", Said());
        Assert.Equal("Idle", Get<Animator>(Holder + "/Container3/Tweezers").currentState);
        Do("release");
        // Listed the other way round, the mirrored brow first, both brows are still plucked.
        Get<TweezersController>(Holder + "/Container3/Tweezers").targets.Reverse();
        At(Face + "TweezersTarget1/Brow1/Hair0").SetActive(true);
        At(Face + "TweezersTarget2/Brow2/Hair0").SetActive(true);
        Do("press 456.7 110", "move 550 540", "move 550 540", "move 640 620", "move 730 540", "move 730 540", "release");
        Assert.False(Active(Face + "TweezersTarget1/Brow1/Hair0"));
        Assert.False(Active(Face + "TweezersTarget2/Brow2/Hair0"));

        const string strip = Holder + "/Container3/Bandage/BandageStrip";
        // Dropped short of the target, the strip goes back to its slot at 823.3.
        Do("press 823.3 110", "move 700 390", "release");
        Assert.False(Get<BandageController>(strip).isOnTarget);
        Assert.Equal(823.3, X(strip), 1);
        // Near the target the strip snaps to (640, 390), shows its Folded child, hides its own
        // image, plays the removal hint and stays put after release.
        Do("press 823.3 110", "move 700 300", "move 630 395");
        Assert.Equal((640f, 390f), XY(At(strip).transform.position));
        Assert.True(Active(strip + "/Folded"));
        Assert.False(Get<Image>(strip).enabled);
        Assert.Equal("BandageRemovalHint", Get<Animator>(strip).currentState);
        Do("release", "wait 0.5");
        Assert.Equal((640f, 390f), XY(At(strip).transform.position));
        // Pressing the placed strip peels it: OuchINeeded plays, the target image is disabled and
        // the strip returns unfolded to its slot.
        Do("press 630 395", "release");
        Assert.Contains("sound: OuchINeeded", Said());
        Assert.False(Get<Image>(Face + "BandageTarget").enabled);
        Assert.Equal(823.3, X(strip), 1);
        Assert.False(Active(strip + "/Folded"));
    }

    [Fact]
    public void DarkCirclesFadeOnlyInsideTheirZonesAndTanningOnlyWhereTheMaskAllows()
    {
        Salon(0);
        Swaps(4);
        // Between the two circle zones nothing fades. Each circle fades only while the remover is
        // inside its own zone.
        Do("press 456.7 110", "move 640 470", "move 640 460");
        Assert.Equal(0, Painted(Face + "EyeCircle1") + Painted(Face + "EyeCircle2"));
        Do("move 580 470", "move 585 470");
        Assert.True(Painted(Face + "EyeCircle1") > 0);
        Assert.Equal(0, Painted(Face + "EyeCircle2"));
        Do("move 690 470", "move 700 470", "move 705 470");
        Assert.True(Painted(Face + "EyeCircle2") > 0);
        Do("release");
        // Listed the other way round, the mirrored circle first, both circles still fade.
        int left = Painted(Face + "EyeCircle1"), right = Painted(Face + "EyeCircle2");
        Get<CircleRemoverTool>(Holder + "/Container4/CircleRemover").targets.Reverse();
        Do("press 456.7 110", "move 556 476", "move 556 476", "move 724 476", "move 724 476", "move 724 476", "release");
        Assert.True(Painted(Face + "EyeCircle1") > left);
        Assert.True(Painted(Face + "EyeCircle2") > right);

        // A tap on the cream tube takes the cap off, shows the tanning hint and points the
        // tutorial at it.
        Do("press 823.3 110", "release");
        Assert.True(Active(Face + "TanningHint"));
        Assert.False(Active(Holder + "/Container4/TanningCream/CreamTube/Cap"));
        Assert.Equal("TanningCreme", Get<Animator>("Canvas/TutorialPointer").currentState);
        // The first touch hides the hint. Strokes near 640 540 paint nothing, while a move up to
        // 640 400 paints where the mask allows.
        Do("press 640 560", "move 640 540");
        Assert.False(Active(Face + "TanningHint"));
        Assert.Equal(0, Painted(Face + "TanningSurface"));
        Do("move 640 400", "release");
        Assert.True(Painted(Face + "TanningSurface") > 0);
        Assert.True(Active(Holder + "/Container4/TanningCream/CreamTube/Cap"));
        Assert.False(Active("Canvas/TutorialPointer"));
    }

    [Fact]
    public void RestartBringsTheFaceBackOnlyOnceSomethingWasDone()
    {
        Salon(0);
        Said();
        // Restart on an untouched face reports nothing, so RESTART! only appears once a tool has
        // changed the face.
        Do("click MainCamera Restart");
        Assert.DoesNotContain("RESTART!", Said());
        Do("press 365 110", "move 640 460", "release");
        Swaps(1);
        Do("press 640 110", "move 640 580", "release");
        Swaps(2);
        Do("press 456.7 110", "move 550 540", "move 550 540", "release");
        Assert.False(Active(Face + "TweezersTarget1/Brow1/Hair0"));

        // Restart brings back pimples and hairs, clears the soap layer and returns to Container0.
        // Later containers move off to the right, past x 1280.
        Do("click MainCamera Restart");
        Assert.Contains("RESTART!", Said());
        Assert.True(Active(Face + "Pimples/Pimple0"));
        Assert.True(Active(Face + "TweezersTarget1/Brow1/Hair0"));
        Assert.Equal(0, Painted(Face + "SoapLayer"));
        Assert.Equal(0, Get<ToolsContaintersController>(Holder).curentContainer);
        Assert.Equal(640, X(Holder + "/Container0"), 1);
        Assert.True(X(Holder + "/Container3") > 1280);

        Do("click MainCamera ToggleMenuButtons");
        Assert.True(Active("Canvas/InterfaceHolder/MenuHolder/MenuButtons"));
        Do("click MainCamera ToggleMenuButtons");
        Assert.False(Active("Canvas/InterfaceHolder/MenuHolder/MenuButtons"));
    }

    [Fact]
    public void BackKeyClosesTheMenuButtonsThenGoesToSelectMenu()
    {
        Salon(0);
        // The first Escape only closes the open menu buttons and stays in SpaSalon. A second
        // Escape leaves for SelectMenu, and the 2.6 second wait gives that scene change time to
        // finish.
        Do("click MainCamera ToggleMenuButtons", "key Escape");
        Assert.False(Active("Canvas/InterfaceHolder/MenuHolder/MenuButtons"));
        Assert.Equal("SpaSalon", Scene);
        Do("key Escape", "wait 2.6");
        Assert.Equal("SelectMenu", Scene);
    }

    [Fact]
    public void RemovingNativeAdsLaysOutTheToolsAndMenuAgain()
    {
        Salon(0);
        // Both layouts are deliberately moved off their values so the re-layout can be seen. The
        // sponge goes back to x 365, and the menu offsetMax y goes back to 0 while its x of 5 is
        // kept.
        At(Holder + "/Container0/Sponge").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Get<RectTransform>("Canvas/InterfaceHolder/MenuHolder").offsetMax = new Vector2(5, -120);
        Do("click Canvas RemoveNativeAds");
        Assert.Equal(365, X(Holder + "/Container0/Sponge"), 1);
        Assert.Equal((5f, 0f), XY(Get<RectTransform>("Canvas/InterfaceHolder/MenuHolder").offsetMax));
    }
}
