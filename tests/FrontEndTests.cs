/*
 * Drives the front-end scripts through the Host and World test helpers and checks what Host
 * records: scene loads, quit requests, exceptions and mixer values. The scripts covered are the
 * main menu, options, credits, pause, hover effects and frame-time readout. Most tests create a
 * component on an inactive object, assign its fields, then activate it so Unity's startup
 * callbacks see those fields. Host.Step and Host.Run then advance frames. MovePointer sends
 * pointer enter and exit calls by hand from a raycast. Host and PauseMenu.isPaused are static and
 * shared, so each test resets them and tests never run concurrently.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrontEndTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this clears the static Host state before each
    /// one; the assembly attribute keeps tests from running at the same time and sharing it.
    /// </summary>
    public FrontEndTests() { Host.Reset(); }

    /// <summary>A volume slider as the menu scenes hold it: decibels from -80 to 0.</summary>
    static Slider VolumeSlider(GameObject parent, string name)
    {
        Slider slider = World.Child(parent, name).AddComponent<Slider>();
        // A Slider clamps its value to this range, so every decibel value the tests expect on a
        // slider, such as -50 or -30, must lie between -80 and 0.
        slider.minValue = -80;
        slider.maxValue = 0;
        return slider;
    }

    /// <summary>The event system's part: the pointer moves to a screen point; the object left gets exit, the topmost one under it enter.</summary>
    static GameObject MovePointer(GameObject canvas, GameObject previous, Vector2 point)
    {
        PointerEventData data = new PointerEventData(null) { position = point };
        List<RaycastResult> hits = new List<RaycastResult>();
        canvas.GetComponent<GraphicRaycaster>().Raycast(data, hits);
        // GraphicRaycaster sorts its hits so index 0 is the topmost graphic under the point; with
        // no hit, current is null, so moving off every button sends only an exit.
        GameObject current = hits.Count > 0 ? hits[0].gameObject : null;
        // No change means no events; the returned object is passed back as previous on the next
        // call so the following move knows what to leave.
        if (current == previous) return current;
        if (previous != null)
            foreach (IPointerExitHandler handler in previous.GetComponents<IPointerExitHandler>()) handler.OnPointerExit(data);
        if (current != null)
            foreach (IPointerEnterHandler handler in current.GetComponents<IPointerEnterHandler>()) handler.OnPointerEnter(data);
        return current;
    }

    [Fact]
    public void MainMenuAsksForEachScene()
    {
        GameObject menuObject = new GameObject("Menu");
        MainMenu menu = menuObject.AddComponent<MainMenu>();
        // The expected scene indices are 1 for the campaign, 2 for options, 3 for credits and 0
        // for the main menu through ChangeScene.
        menu.playCampaign();
        Assert.Equal(1, Host.LoadedScene);
        menu.openOptions();
        Assert.Equal(2, Host.LoadedScene);
        menu.openCredit();
        Assert.Equal(3, Host.LoadedScene);
        menuObject.AddComponent<ChangeScene>().changeToScene(0);
        Assert.Equal(0, Host.LoadedScene);
        Assert.False(Host.QuitRequested);
        menu.doquit();
        Assert.True(Host.QuitRequested);

        // Clearing the quit flag shows that Exit and ExitGame each raise it on their own, not left
        // over from MainMenu.
        Host.Reset();
        new GameObject("ExitButton").AddComponent<Exit>().doquit();
        Assert.True(Host.QuitRequested);
        Host.Reset();
        new GameObject("QuitButton").AddComponent<ExitGame>().doquit();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void OptionsSlidersFollowTheMixersAndGoBackToTheMainMenu()
    {
        // Stored before the music object exists, so by the first Step SaveMusicVolume is expected
        // to have put 0.3 on the AudioSource.
        PlayerPrefs.SetFloat("MusicVolume", 0.3f);
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<SaveMusicVolume>();

        GameObject screen = new GameObject("Options");
        // AddComponent on an inactive object defers Awake and OnEnable until SetActive(true), and
        // Start comes with the next Step, so the sliders start from the -20 and -10 set on the
        // mixers here.
        screen.SetActive(false);
        OptionsMenu options = screen.AddComponent<OptionsMenu>();
        options.musicMixer = Host.Mixer("volume");
        options.sfxMixer = Host.Mixer("sfxVolume");
        options.musicMixer.SetFloat("volume", -20);
        options.sfxMixer.SetFloat("sfxVolume", -10);
        options.musicSlider = VolumeSlider(screen, "MusicSlider");
        options.sfxSlider = VolumeSlider(screen, "SFXSlider");
        screen.SetActive(true);
        Host.Step();

        Assert.Equal(0.3f, music.GetComponent<AudioSource>().volume);
        Assert.Equal(-20, options.musicSlider.value);
        Assert.Equal(-10, options.sfxSlider.value);
        // The setters are expected to write the decibel value into the exposed mixer parameter,
        // read back here through GetFloat.
        options.SetMusicVolume(-35);
        options.SetSFXVolume(-5);
        options.musicMixer.GetFloat("volume", out float musicVolume);
        options.sfxMixer.GetFloat("sfxVolume", out float sfxVolume);
        Assert.Equal(-35, musicVolume);
        Assert.Equal(-5, sfxVolume);
        options.goBack();
        Assert.Equal(0, Host.LoadedScene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SlidersStartAtMinusFiftyWhereTheMixerDoesNotExposeTheParameter()
    {
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>().volume = 0.8f;
        music.AddComponent<SaveMusicVolume>();

        GameObject screen = new GameObject("Options");
        screen.SetActive(false);
        OptionsMenu options = screen.AddComponent<OptionsMenu>();
        // This music mixer exposes "MusicVolume" instead of "volume", so its slider is expected at
        // -50; the sfx mixer exposes "sfxVolume" with nothing set and reads 0.
        options.musicMixer = Host.Mixer("MusicVolume");
        options.sfxMixer = Host.Mixer("sfxVolume");
        options.musicSlider = VolumeSlider(screen, "MusicSlider");
        options.sfxSlider = VolumeSlider(screen, "SFXSlider");
        // Settings gets the reverse pairing: "volume" exposed and unset gives 0, and a mixer
        // exposing nothing gives -50.
        Settings settings = screen.AddComponent<Settings>();
        settings.musicMixer = Host.Mixer("volume");
        settings.sfxMixer = Host.Mixer();
        settings.musicSlider = VolumeSlider(screen, "SettingsMusicSlider");
        settings.sfxSlider = VolumeSlider(screen, "SettingsSFXSlider");
        screen.SetActive(true);
        Host.Step();

        // With no MusicVolume preference set in this test, the source keeps its own 0.8.
        Assert.Equal(0.8f, music.GetComponent<AudioSource>().volume);
        Assert.Equal(-50, options.musicSlider.value);
        Assert.Equal(0, options.sfxSlider.value);
        Assert.Equal(0, settings.musicSlider.value);
        Assert.Equal(-50, settings.sfxSlider.value);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnyKeyLeavesTheCreditsForTheMainMenu()
    {
        new GameObject("Credits").AddComponent<CreditSceneEsc>();
        // A second with no key pressed must leave the scene untouched; -1 is what Host reports
        // when nothing has been loaded since Reset.
        Host.Run(1);
        Assert.Equal(-1, Host.LoadedScene);
        Host.PressKey(KeyCode.Space);
        Host.Step();
        Assert.Equal(0, Host.LoadedScene);
    }

    [Fact]
    public void EscapePausesAndResumesThePlayer()
    {
        GameObject player = World.Player(Vector3.zero);
        GameObject menu = World.Child(null, "PauseMenu", false);
        GameObject settingMenu = World.Child(menu, "SettingMenu");
        // The player is made inactive so PauseMenu starts only after pauseMenuUI has been
        // assigned.
        player.SetActive(false);
        PauseMenu pause = player.AddComponent<PauseMenu>();
        pause.pauseMenuUI = menu;
        player.SetActive(true);
        Rigidbody body = player.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 2);
        // isPaused is static and could carry over from an earlier test that ended paused.
        PauseMenu.isPaused = false;

        Host.PressKey(KeyCode.Escape);
        Host.Step();
        // Releasing Escape makes the later press a new key press rather than a key still held.
        Host.ReleaseKey(KeyCode.Escape);
        Vector3 pausedAt = player.transform.position;
        // With timeScale 0 and a kinematic body, half a second of frames must leave the player
        // exactly at pausedAt.
        Host.Run(0.5f);
        Assert.True(menu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(body.isKinematic);
        Assert.Equal(pausedAt, player.transform.position);

        // The setting menu sits under the active pause menu, so it is switched off until Settings
        // has its fields; the -30 set on the sfx mixer is then expected on the slider.
        settingMenu.SetActive(false);
        Settings settings = settingMenu.AddComponent<Settings>();
        settings.settingMenu = settingMenu;
        settings.musicMixer = Host.Mixer("volume");
        settings.sfxMixer = Host.Mixer("sfxVolume");
        settings.sfxMixer.SetFloat("sfxVolume", -30);
        settings.musicSlider = VolumeSlider(settingMenu, "MusicSlider");
        settings.sfxSlider = VolumeSlider(settingMenu, "SFXSlider");
        settingMenu.SetActive(true);
        Host.Step();
        Assert.Equal(-30, settings.sfxSlider.value);
        settings.SetMusicVolume(-12);
        settings.SetSFXVolume(-60);
        settings.musicMixer.GetFloat("volume", out float musicVolume);
        settings.sfxMixer.GetFloat("sfxVolume", out float sfxVolume);
        Assert.Equal(-12, musicVolume);
        Assert.Equal(-60, sfxVolume);
        settings.Close();
        Assert.False(settingMenu.activeSelf);

        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Host.ReleaseKey(KeyCode.Escape);
        Assert.False(menu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(body.isKinematic);
        // The velocity the body had before pausing, (0,0,2), is expected back after resuming.
        Assert.Equal(new Vector3(0, 0, 2), body.velocity);
        Host.Run(0.5f);
        // At 2 units per second, 0.5 s covers about 1 unit along z; the 0.9 threshold leaves a
        // margin below that.
        Assert.True(player.transform.position.z > pausedAt.z + 0.9f);

        settings.QuitToMainMenu();
        Assert.Equal(0, Host.LoadedScene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void QuittingToTheMainMenuEndsThePause()
    {
        GameObject player = World.Player(Vector3.zero);
        player.SetActive(false);
        player.AddComponent<PauseMenu>().pauseMenuUI = World.Child(null, "PauseMenu", false);
        player.SetActive(true);
        PauseMenu.isPaused = false;
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal(0, Time.timeScale);

        // A Settings on a bare object with no fields assigned must still restore timeScale to 1
        // and clear the static isPaused when quitting.
        new GameObject("SettingMenu").AddComponent<Settings>().QuitToMainMenu();
        Assert.Equal(0, Host.LoadedScene);
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.isPaused);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HoveredButtonsGrowAndShowTheHoverText()
    {
        GameObject canvas = World.Canvas();
        GameObject play = World.Rect(canvas, "PlayButton", new Vector2(400, 500), new Vector2(200, 60));
        play.SetActive(false);
        ChangeButtonSize size = play.AddComponent<ChangeButtonSize>();
        size.buttonImage = play.AddComponent<Image>();
        // The play button is expected at the hover size, 240 by 72, while hovered and back at the
        // idle 200 by 60 afterwards.
        size.idleWidth = 200;
        size.idleHeight = 60;
        size.hoverWidth = 240;
        size.hoverHeight = 72;
        play.SetActive(true);
        GameObject quit = World.Rect(canvas, "QuitButton", new Vector2(400, 300), new Vector2(200, 60));
        quit.SetActive(false);
        quit.AddComponent<MouseOverEffect>();
        Text label = World.Child(quit, "Label").AddComponent<Text>();
        quit.SetActive(true);
        Host.Step();

        // This point lies over the play button only, so it alone gets an enter.
        GameObject hovered = MovePointer(canvas, null, new Vector2(410, 505));
        Assert.Equal(new Vector2(240, 72), play.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(Color.white, size.buttonImage.color);
        // Moving onto the quit button sends exit to the play button and enter to the quit button;
        // the play button then expects its idle size and a red channel of 193/255.
        hovered = MovePointer(canvas, hovered, new Vector2(400, 300));
        Assert.Equal(new Vector2(200, 60), play.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(193 / 255f, size.buttonImage.color.r, 3);
        // The hover text, font size 40 and 400 by 100 size are expected only after a frame, while
        // the leave text below is expected at once without a Step.
        Host.Step();
        Assert.Equal("Mouse Hovering", label.text);
        Assert.Equal(40, label.fontSize);
        Assert.Equal(new Vector2(400, 100), quit.GetComponent<RectTransform>().sizeDelta);
        // This point hits no graphic, so the quit button gets only an exit.
        MovePointer(canvas, hovered, new Vector2(1500, 900));
        Assert.Equal("Mouse Not Hovering", label.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GameInfoWritesTheFrameTimeEveryUpdateRate()
    {
        GameObject readout = new GameObject("FPS");
        readout.SetActive(false);
        TextMeshProUGUI text = readout.AddComponent<TextMeshProUGUI>();
        // updateRate is in seconds: the text is written on the first frame, then left alone until
        // 0.5 s have passed.
        readout.AddComponent<GameInfo>().updateRate = 0.5f;
        readout.SetActive(true);

        Host.Step(0.02f);
        Assert.Equal("2.0 ms (500 fps)", text.text);
        // After 0.42 s in total the text is unchanged; after 0.62 s it has been rewritten with a
        // new reading.
        Host.Run(0.4f);
        Assert.Equal("2.0 ms (500 fps)", text.text);
        Host.Run(0.2f);
        Assert.Equal("3.8 ms (263 fps)", text.text);
        Assert.Empty(Host.Exceptions);
    }
}
