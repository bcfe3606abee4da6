/*
 * Drives the example's scene as a player would, by feeding text commands such as click, wait,
 * enter, stay, exit and slide to Commands.Run, then checking screen fades, saved preferences,
 * texts and physics state. xUnit builds a new instance for each fact, so the constructor wipes
 * PlayerPrefs and restarts the scene before each one. The static helpers look objects up by name
 * in the live scene. Because the scene and time are shared, no fact may depend on another fact
 * having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's scene and time are static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene as the player does, through the example's own commands.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Clearing preferences first means the restart reads no saved cash, sound or sensitivity,
        // so the facts can start counting cash from 0.
        PlayerPrefs.DeleteAll();
        Commands.Run("restart");
    }

    static void Play(params string[] lines) => Array.ForEach(lines, Commands.Run);
    /// <summary>
    /// GameObject.Find returns null for a missing or inactive object, so Get throws instead of
    /// asserting when the name is absent.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Find skips inactive objects, so this reports whether the object is shown, not whether it
    /// exists in the scene.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    static int Cash => PlayerPrefs.GetInt(GameConfiguration.gameCashKey);
    /// <summary>
    /// A fully shown screen reads (1, true, true), and a hidden one reads (0, false, false).
    /// </summary>
    static (float, bool, bool) State(string screen) => (Get<CanvasGroup>(screen).alpha, Get<UIScreen>(screen).isVisible, Get<CanvasGroup>(screen).blocksRaycasts);

    [Fact]
    public void SettingsButtonFadesToSettingsAndDoneGoesBack()
    {
        // The one-second wait gives the fade time to finish before the alpha values are compared.
        Play("click SettingsButton", "wait 1");
        Assert.Equal((0f, false, false), State("MainMenu"));
        Assert.Equal((1f, true, true), State("Settings"));
        Play("click DoneButton", "wait 1");
        Assert.Equal((1f, true, true), State("MainMenu"));
        Assert.Equal((0f, false, false), State("Settings"));

        // A UI root that holds a single screen still registers it.
        var lone = new GameObject("LoneUI").AddComponent<UIManager>();
        var screen = new GameObject("LoneScreen").AddComponent<UIScreen>();
        screen.transform.SetParent(lone.transform);
        screen.screenID = UIScreenType.Store;
        screen.isVisible = false;
        // The short wait gives the engine one tick before ShowScreen is called on the new manager.
        Play("wait 0.1");
        lone.ShowScreen(UIScreenType.Store);
        Assert.True(screen.isVisible);
    }

    [Fact]
    public void PopupShowsTitleTextAndButtonsAndDismisses()
    {
        bool ran = false;
        // Clicking Yes only sets the flag, while No is wired to DismissPopup, so the popup closes
        // on No alone.
        UIManager.Instance.ShowPopup(UIPopupType.Warning, "Quit", "Progress is lost",
            new KeyValuePair<string, Action>("Yes", () => ran = true),
            new KeyValuePair<string, Action>("No", UIManager.Instance.DismissPopup));
        Assert.Equal(("Quit", "Progress is lost"), (Get<Text>("Title").text, Get<Text>("Description").text));
        Assert.Equal("Yes", Get<Button>("PopupButton1").GetComponentInChildren<Text>().text);
        Assert.Equal("No", Get<Button>("PopupButton2").GetComponentInChildren<Text>().text);
        // Only two buttons were passed, so the third button slot stays hidden.
        Assert.False(Active("PopupButton3"));
        Assert.True(Active("WarningMarker") && !Active("InfoMarker"));
        Play("click PopupButton1");
        Assert.True(ran && Active("Popup"));
        Play("click PopupButton2");
        Assert.False(Active("Popup"));
    }

    [Fact]
    public void SoundToggleAndSensitivityAreSaved()
    {
        Play("click SettingsButton", "wait 1", "click SoundButton");
        Assert.Equal(1, PlayerPrefs.GetInt(GameConfiguration.gameSoundKey));
        Assert.True(Get<AudioSource>("MainCamera").mute);
        Assert.Equal("SoundOff", Get<Image>("SoundButton").sprite.name);
        Play("click SoundButton");
        Assert.Equal(0, PlayerPrefs.GetInt(GameConfiguration.gameSoundKey));
        Assert.False(Get<AudioSource>("MainCamera").mute);
        Assert.Equal("SoundOn", Get<Image>("SoundButton").sprite.name);
        // The restart reloads the scene, so a slider value of 0.4 afterwards must have come from
        // the saved preference.
        Play("slide SensitivitySlider 0.4", "restart");
        Assert.Equal(0.4f, Get<Slider>("SensitivitySlider").value);
    }

    [Fact]
    public void StoreAddsEachBundlesCashOnlyWhenPaid()
    {
        Play("click StoreButton", "wait 1", "click BasicBundleButton");
        // The bundle click happens before answersPaid is set, so it must add neither cash nor the
        // RemoveAds flag.
        Assert.Equal((0, ""), (Cash, PlayerPrefs.GetString("RemoveAds")));
        AdsManager.Instance.answersPaid = true;
        Play("click BasicBundleButton");
        // Each bundle adds to the running total: 4000 for basic, then 10000 more for exclusive to
        // reach 14000, then 20000 more for premium to reach 34000.
        Assert.Equal(4000, Cash);
        Play("click ExclusiveBundleButton");
        Assert.Equal(14000, Cash);
        Play("click PremiumBundleButton");
        Assert.Equal((34000, "true"), (Cash, PlayerPrefs.GetString("RemoveAds")));
    }

    [Fact]
    public void FreeCashAddsHundredAndStoreReturnsWithFreshCash()
    {
        Play("click FreeCashButton");
        Assert.Equal((100, "100"), (Cash, Get<Text>("CashText").text));
        Play("click StoreButton", "wait 1");
        Assert.Equal((1f, true, true), State("Store"));
        // The test writes the preference behind the UI's back, so returning to the menu must read
        // the cash again rather than reuse the 100 it showed before.
        PlayerPrefs.SetInt(GameConfiguration.gameCashKey, 250);
        Play("click BackButton", "wait 1");
        Assert.Equal((1f, true, true), State("MainMenu"));
        Assert.Equal("250", Get<Text>("CashText").text);
    }

    [Fact]
    public void TasksTakeTheirRoutesOneCheckpointAtATime()
    {
        Play("enter Task1");
        Assert.True(GameController.instance.timerStart);
        Assert.Equal("110", Get<Text>("TimeRemaining").text);
        Assert.True(Active("Route1CheckPoint1") && !Active("Route1CheckPoint2"));
        Play("enter Route1CheckPoint1");
        Assert.True(Active("Route1CheckPoint2") && !Active("Route1CheckPoint3"));
        // Each checkpoint is shown only after the one before it has been entered.
        Play("enter Route1CheckPoint2", "enter Route1CheckPoint3");
        Assert.True(Active("Objective1") && Active("TaskPoints") && !Active("TimeRemaining"));
        Assert.False(GameController.instance.timerStart);
        // Waiting two seconds lets the task text close before Task2 is entered.
        Play("wait 2", "enter Task2");
        Assert.Equal("70", Get<Text>("TimeRemaining").text);
        Play("enter Route2CheckPoint1", "enter Route2CheckPoint2");
        Assert.True(Active("Objective2"));
        // After Route 2 is finished, the timer text should read 80.
        Assert.Equal("80", Get<Text>("TimeRemaining").text);
        Play("enter Task3");
        Assert.True(Active("MissionCompleted"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelIndex"));
    }

    [Fact]
    public void StayingParkedUntilTheGaugeEmptiesCompletesMission()
    {
        var gauge = Get<ParkingZ>("Car").park;
        Play("stay ParkingSpot 200");
        Assert.True(Active("MissionCompleted") && !Active("ParkingSpot"));
        // After the mission completes, the gauge reads full again.
        Assert.Equal(1f, gauge.fillAmount);
    }

    [Fact]
    public void DamageEndsGameAndSlowZoneSlowsForAboutFiveSeconds()
    {
        // A 4.8-second wait is still inside the slow-down and a further 0.4 seconds passes the
        // five-second mark, so the two checks together bound its length.
        Play("enter SlowZone", "wait 4.8");
        Assert.Equal(0.2f, Time.timeScale);
        Play("wait 0.4");
        Assert.Equal(1f, Time.timeScale);
        Play("enter Damage");
        Assert.True(Active("GameOver"));
    }

    [Fact]
    public void CountdownRunningOutEndsGame()
    {
        // Task1 starts a 110-second countdown, so after 109 seconds the game is still running, and
        // 1.1 seconds later, at 110.1 seconds, it is over.
        Play("enter Task1", "wait 109");
        Assert.False(Active("GameOver"));
        Play("wait 1.1");
        Assert.True(Active("GameOver"));
        Assert.Equal("0", Get<Text>("TimeRemaining").text);
    }

    [Fact]
    public void LeavingTheParkingSpotEarlyResetsTheGauge()
    {
        var gauge = Get<ParkingZ>("Car").park;
        // Fifty units of staying is not enough to complete the mission, so leaving the spot must
        // reset the gauge instead.
        Play("stay ParkingSpot 50", "exit ParkingSpot");
        Assert.Equal(1f, gauge.fillAmount);
        Assert.False(Active("ParkGauge") || Active("MissionCompleted"));
    }

    [Fact]
    public void CarIsFrozenWhileTheTaskTextShows()
    {
        Play("enter Task1");
        Assert.True(Get<Rigidbody>("Car").isKinematic && Active("DescriptionPanel") && !Active("CarCanvas"));
        Play("wait 2");
        // After two seconds the car is free to move again and the car's own canvas comes back.
        Assert.False(Get<Rigidbody>("Car").isKinematic || Active("DescriptionPanel") || !Active("CarCanvas"));
    }

    [Fact]
    public void GoBackWithNoHistoryStaysPut()
    {
        // Right after the restart nothing has been visited yet, so GoBack has no earlier screen to
        // return to.
        UIManager.Instance.GoBack();
        Play("wait 1");
        Assert.Equal((1f, true, true), State("MainMenu"));
    }

    [Fact]
    public void ButtonSoundPlaysOnlyWhileSoundIsOn()
    {
        Play("click SettingsButton", "wait 1", "click SoundButton");
        // The first click turns sound off, so that click itself must not play the button sound.
        Assert.False(Get<AudioSource>("ButtonSound").isPlaying);
        Play("click SoundButton");
        Assert.True(Get<AudioSource>("ButtonSound").isPlaying);
    }
}
