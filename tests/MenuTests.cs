/*
 * Plays the game through the host player's command interface and checks menus, hints, the
 * tutorial, sound, ads, rewards, analytics and the hint currencies. Each test calls Start, sends
 * click, tap, draw and wait commands, and mostly reads the final output line, which lists the open
 * windows followed by a summary of the game state. Private fields are read through GameScene.Get,
 * and saves land in the test's own folder, so a second Start within a test shows what was
 * persisted. Advertisement.SetTestState decides whether an ad is ready and how it ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

// Menus, hints, tutorial, sound, ads and rewards, analytics.
public class MenuTests : GameTest
{
    /// <summary>
    /// The output ends with a newline; trimming it first makes the last element the state printed
    /// after the final command.
    /// </summary>
    static string State(string output) => output.TrimEnd('\n').Split('\n')[^1];
    static RectTransform Window(string name) => GameScene.Windows.First(w => w.name == name).GetComponent<RectTransform>();
    static object Field(object target, string name) => GameScene.Get(target, name);
    static HintButton HintButton => HintHandler.Instance.HintButtonScript;
    /// <summary>
    /// Loads a level's save with a fresh LevelSaveState as the fallback; the file index is
    /// zero-based, so index 0 is the level entered by tap 1 1.
    /// </summary>
    static LevelSaveState SavedLevel(string world, int index) => SaveHandler.Load(world, ".txt", "level_" + index, new LevelSaveState());

    /// <summary>
    /// Opens the map, taps world 1 level 1 and waits two seconds; returns the output of the tap and
    /// wait, which the hint tests read.
    /// </summary>
    string EnterLevel1() { Run("click UIEvents.MapWindow"); return Run("tap 1 1", "wait 2"); }

    // ---- menus ----

    [Fact]
    public void MenuCallsOpenTheirWindowsAndBackLeadsToTheMainMenu()
    {
        Assert.StartsWith("[MainMenuWindow]", Start());
        var map = Window("MapWindow");
        Vector3 home = map.position;
        Assert.StartsWith("[MapWindow]", Run("click UIEvents.MapWindow"));
        var press = (AudioSource)Field(SoundHandler.Instance, "genericButtonPressSound");
        Assert.Same(press.clip, press.lastOneShot);
        // Mid-slide after the click: above its resting place but not yet at the centre, y 960
        // being half the 1920 screen height.
        Assert.True(map.position.y > home.y && map.position.y < 960); // slides from its own place ...
        Run("wait 0.2");
        // After 0.2 s the window sits at (540, 960), the middle of the 1080 by 1920 screen.
        Assert.Equal(new Vector3(540, 960, 0), map.position); // ... to the middle
        Assert.StartsWith("[MainMenuWindow]", Run("click UIEvents.Back"));
        Assert.Equal(home, map.position);

        Assert.StartsWith("[CreditsWindow]", Run("click UIEvents.CreditWindow"));
        Assert.StartsWith("[MainMenuWindow]", Run("click UIEvents.Back"));
        // The main menu has no back action, yet calling Back directly still leaves the main menu
        // showing.
        Assert.Null(UIHandler.Instance.BackButtonAction); // none on the main menu
        UIHandler.Instance.uIEvents.Back();
        Assert.StartsWith("[MainMenuWindow]", Run("wait 0.1"));
    }

    [Fact]
    public void ALevelShowsTheInGameWindowAndItsBackEndsIt()
    {
        Start();
        Assert.StartsWith("[InGameWindow] | world 1 level 1, playing", State(EnterLevel1()));
        for (int entry = 0; entry < 2; entry++) // Back's delay must not leave the button off for the next level
        {
            if (entry > 0) Assert.StartsWith("[InGameWindow] | world 1 level 1, playing", State(Run("tap 1 1", "wait 2")));
            string back = Run("click UIEvents.Back");
            // Right after Back no window is listed and the level has ended; the map appears only
            // after the one-second wait.
            Assert.StartsWith("[] | world 1, not playing", back); // in-game window off, menu windows reset
            Assert.StartsWith("[MapWindow] | world 1, not playing", State(Run("wait 1")));
            Assert.Equal((System.Action)UIHandler.Instance.uIEvents.MainMenuWindow, UIHandler.Instance.BackButtonAction);
        }
    }

    [Fact]
    public void TheCreditsTypeTheirThreeTextsOneAfterAnother()
    {
        Start();
        // The three credit texts start empty and are typed in turn: nine characters after 0.3 s,
        // the first text complete and the second partway by 1.3 s, all three by 2.8 s.
        Assert.Contains("credits \"\" / \"\" / \"\"", Run("click UIEvents.CreditWindow"));
        Assert.Contains("credits \"Sequence \" / \"\" / \"\"", Run("wait 0.3"));
        Assert.Contains("credits \"Sequence Nine\" / \"Design and code: the Seque\" / \"\"", Run("wait 1"));
        Assert.Contains("credits \"Sequence Nine\" / \"Design and code: the Sequence Nine team\" / \"Thanks for playing\"", Run("wait 1.5"));
    }

    // ---- hints ----

    [Fact]
    public void AHintSpendsOneLightsADotSavesItAndGlowsTheSolutionsFirstButtons()
    {
        Start();
        Assert.Contains("hints 3 (dots 0)", EnterLevel1());
        // The super-hint handler holds the same navigator object as the spawned player.
        Assert.Same(GameHandler.Instance.PlayerGridMover.navigater, Field(SuperHintHandler.Instance, "navigator"));
        string first = Run("click HintPadModifier.HintOneUp");
        // One hint spends one of three, lights the first dot and makes dial button 3, the first of
        // 3 4 1, glow.
        Assert.Contains("dial glow 3 | hints 2 (dots 1", first);
        Assert.Equal(1, SavedLevel("World1", 0).AmountOfHintsUsed);
        // A second hint, 0.6 s after the first, glows button 4 and raises the saved count to 2.
        string second = Run("wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.3", "wait 0.3", "wait 1.5");
        Assert.Contains("hints 1 (dots 2", second);
        Assert.Contains("dial glow 4 |", second); // the second button of 3 4 1 ...
        Assert.DoesNotContain("glow 1", second); // ... but not the third
        Assert.Equal(2, SavedLevel("World1", 0).AmountOfHintsUsed);
    }

    [Fact]
    public void AtZeroTheButtonShowsNoMoreHintsAndRefillRestoresTheCount()
    {
        Start();
        EnterLevel1();
        string spent = Run("click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.6");
        // Three hints spent: count 0, three dots and the no-more-hints state.
        Assert.Contains("hints 0 (dots 3, no more hints)", State(spent));
        Assert.Equal("1", ((Text)Field(HintButton, "counterText")).text);
        Assert.Contains("hints 0 (dots 3", State(Run("click HintPadModifier.HintOneUp"))); // no ad ready: nothing
        // RefillHint restores the count to 3 and the button's counter text follows.
        Assert.Contains("hints 3 (dots 3", Run("click HintHandler.RefillHint"));
        Assert.Equal("3", ((Text)Field(HintButton, "counterText")).text);
    }

    [Fact]
    public void HintsUsedComeBackWhenTheLevelIsEnteredAgain()
    {
        Start();
        EnterLevel1();
        // Two hints used, then Back to the map.
        Run("click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "click UIEvents.Back", "wait 1");
        Assert.Contains("hints 1 (dots 2)", State(Run("tap 1 1", "wait 2")));
        // A restart reloads the used hints from the save.
        Start();
        Assert.Contains("hints 1 (dots 2)", State(EnterLevel1()));
    }

    [Fact]
    public void DotsStopAtThreeEvenWithHintsLeft()
    {
        Start();
        EnterLevel1();
        Run("click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.6");
        // Refilled to 3, a fourth press finds all three dots already lit.
        Run("click HintHandler.RefillHint", "click HintPadModifier.HintOneUp");
        Assert.Equal(3, RegularHintCurrency.Instance.CurrentValue); // nothing spent on a hint that isn't given
        Assert.Equal(3, HintButton.CurrentNumberOfDots);
        Assert.Equal(3, SavedLevel("World1", 0).AmountOfHintsUsed);
    }

    // ---- tutorial ----

    [Fact]
    public void TheTutorialPlaysItsLevelsInTurnThenReturnsToTheMainMenuAndIsSaved()
    {
        Start();
        // The tutorial starts at its first level straight from the main menu.
        Assert.Contains("tutorial level 1, playing", Run("click GameHandler.StartTutorial"));
        string a = State(Run("wait 1")), b = State(Run("wait 0.3"));
        Assert.Contains("tutorial arrows", a);
        Assert.NotEqual(a.Split("tutorial arrows")[1], b.Split("tutorial arrows")[1]); // the arrows move
        // Drawing 3 4 finishes tutorial level 1 and the second level starts with the player
        // spawned.
        Assert.Contains("tutorial level 2, playing | player", State(Run("draw 3 4", "wait 2.5", "wait 1")));
        // Drawing 3 4 1 finishes the last tutorial level; four seconds later the game is back at
        // the main menu, not playing, with TutorialCompleted saved under Settings.
        string end = Run("draw 3 4 1", "wait 4");
        Assert.DoesNotContain("ERROR", end);
        Assert.StartsWith("[MainMenuWindow]", State(end));
        Assert.False(GameHandler.Instance.GamePlaying);
        Assert.True(SaveHandler.Load("Settings", ".txt", "TutorialCompleted", false));
        Assert.True(GameHandler.Instance.hasWorld);
    }

    [Fact]
    public void BackOutOfTheTutorialGoesToTheMainMenu()
    {
        Start();
        Run("click GameHandler.StartTutorial", "wait 1.5");
        // Back partway through the tutorial ends it without errors and leaves no back action on
        // the main menu.
        string back = Run("click UIEvents.Back", "wait 1");
        Assert.DoesNotContain("ERROR", back);
        Assert.StartsWith("[MainMenuWindow]", State(back));
        Assert.False(GameHandler.Instance.GamePlaying);
        Assert.Null(UIHandler.Instance.BackButtonAction);
    }

    // GameState keeps the tutorial world after the tutorial: the map's nodes then play tutorial levels.
    [Fact]
    public void AfterTheTutorialTheMapPlaysTheWorldsLevels()
    {
        Start();
        Run("click GameHandler.StartTutorial", "wait 1.5", "click UIEvents.Back", "wait 1");
        Assert.Contains("world 1 level 1, playing", State(EnterLevel1()));
    }

    // ---- sound ----

    static float MenuVolume(string output) => float.Parse(State(output).Split("music menu ")[1].Substring(0, 4), System.Globalization.CultureInfo.InvariantCulture);

    [Fact]
    public void MusicCrossFadesWhenALevelStartsAndEnds()
    {
        Start();
        Run("click UIEvents.MapWindow", "tap 1 1");
        // Samples the menu music volume every 0.1 s for two seconds after the tap, MenuVolume
        // reading the four characters after "music menu ", such as 0.45; the samples must fall
        // without rising and pass through values between 0 and 1.
        var toGame = Enumerable.Range(0, 20).Select(_ => MenuVolume(Run("wait 0.1"))).ToList();
        Assert.Contains(toGame, v => v > 0 && v < 1); // a fade, not a cut
        Assert.Equal(toGame.OrderByDescending(v => v), toGame);
        Assert.EndsWith("music menu 0.00 game 1.00", State(Run("wait 0.1")));
        // Back fades the other way: over a second the menu volume rises to 1.
        var toMenu = new[] { "click UIEvents.Back" }.Concat(Enumerable.Repeat("wait 0.1", 10)).Select(c => MenuVolume(Run(c))).ToList();
        Assert.Contains(toMenu, v => v > 0 && v < 1);
        Assert.Equal(toMenu.OrderBy(v => v), toMenu);
        Assert.EndsWith("music menu 1.00 game 0.00", State(Run("wait 0.1")));
    }

    [Fact]
    public void EachChainPositionPlaysItsOwnDialTone()
    {
        Start();
        EnterLevel1();
        Run("draw 3 4 1");
        var tones = (AudioSource[])Field(SoundHandler.Instance, "dialPressSound");
        // A three-button chain plays the first three dial tones and not the fourth, one tone per
        // chain position.
        Assert.Equal(new[] { true, true, true, false }, tones.Take(4).Select(t => t.lastOneShot == t.clip));
    }

    [Fact]
    public void TheDeathSoundPlaysNoFasterThanItsCooldown()
    {
        Start();
        var death = (AudioSource)Field(SoundHandler.Instance, "deathSound");
        EnterLevel1();
        Run("draw 3 4", "wait 2"); // off the grid
        Assert.Same(death.clip, death.lastOneShot);
        // Each swap of the clip shows which later call played: this one plays, the next one right
        // after it is skipped, and one 0.6 s later plays again.
        var second = death.clip = new AudioClip("second");
        SoundHandler.Instance.PlayDeathSound();
        Assert.Same(second, death.lastOneShot);
        death.clip = new AudioClip("third");
        SoundHandler.Instance.PlayDeathSound();
        Assert.Same(second, death.lastOneShot); // within the cooldown: not played
        Run("wait 0.6");
        SoundHandler.Instance.PlayDeathSound();
        Assert.Same(death.clip, death.lastOneShot);
    }

    [Fact]
    public void MuteIsSavedAndAppliedAtTheNextStart()
    {
        Start();
        // The player's mute shows in the state line and survives a restart with the Mute mixer
        // snapshot applied.
        Assert.EndsWith("muted by the player", State(Run("click SoundHandler.MuteAllSoundSwich")));
        Assert.EndsWith("muted by the player", State(Start()));
        Assert.Equal("Mute", AudioMixerSnapshot.Current.name);

        // Unmuted by the player, then muted by the game alone: that mute is not restored at the
        // next start.
        Run("click SoundHandler.MuteAllSoundSwich");
        SoundHandler.Instance.MuteAllSounds(true); // muted for a while by the game (an ad), not by the player
        Start();
        Assert.False(SoundHandler.Instance.Muted);
    }

    [Fact]
    public void UnmutingAfterARestartIsSavedToo()
    {
        Start();
        Run("click SoundHandler.MuteAllSoundSwich");
        Start();
        Run("click SoundHandler.MuteAllSoundSwich"); // one press unmutes
        Assert.Equal(("Standard", false), (AudioMixerSnapshot.Current.name, SoundHandler.Instance.Muted));
        Start();
        Assert.False(SoundHandler.Instance.Muted);
    }

    // ---- ads and rewards ----

    [Fact]
    public void WithNoHintsLeftTheHintButtonPlaysTheRewardAdWhichRefillsAndShowsItsWindow()
    {
        Start();
        EnterLevel1();
        Run("click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.6", "click HintPadModifier.HintOneUp", "wait 0.6");
        // With all hints spent and a finishing ad ready, one press shows the reward window over
        // the in-game window, refills to 3 and leaves sound on.
        Advertisement.SetTestState(true, ShowResult.Finished);
        string ad = Run("click HintPadModifier.HintOneUp");
        Assert.StartsWith("[RegularHintRewardWindow, InGameWindow]", State(ad));
        Assert.Contains("hints 3 (dots 3", State(ad));
        Assert.False(SoundHandler.Instance.Muted);
    }

    /// <summary>
    /// Shows a reward ad under the given test result and returns how often its callback ran; the
    /// tests expect 1, so the callback has run before ShowAd returns.
    /// </summary>
    int Ad(ShowResult result, RewardType reward = RewardType.RegularHintReward)
    {
        int calls = 0;
        Advertisement.SetTestState(true, result);
        AdsMaster.ShowAd(AdsMaster.AdType.RewardAd, reward, () => calls++);
        return calls;
    }

    [Fact]
    public void AFinishedAdClaimsItsRewardUnmutesAndRunsTheCallback()
    {
        Start();
        // Spends all three hints so the reward's refill to 3 is visible.
        RegularHintCurrency.Instance.AdjustCurrency(-3);
        Assert.Equal(1, Ad(ShowResult.Finished));
        Assert.Equal(3, RegularHintCurrency.Instance.CurrentValue);
        Assert.StartsWith("[MainMenuWindow, RegularHintRewardWindow]", Run("wait 0.3"));
        Assert.False(SoundHandler.Instance.Muted);
    }

    [Fact]
    public void AFailedAdOpensFailedToGetAd()
    {
        Start();
        // Even a failed ad runs its callback once; the failure window opens instead of a reward.
        Assert.Equal(1, Ad(ShowResult.Failed));
        Assert.StartsWith("[MainMenuWindow, FailedToGetAd]", Run("wait 0.1"));
        Assert.False(SoundHandler.Instance.Muted);
    }

    [Fact]
    public void ASkippedAdGivesNothing()
    {
        Start();
        // One hint spent; a skipped ad leaves the count at 2.
        RegularHintCurrency.Instance.AdjustCurrency(-1);
        Assert.Equal(1, Ad(ShowResult.Skipped));
        Assert.StartsWith("[MainMenuWindow] | world 1, not playing | hints 2 super 0", Run("wait 0.3"));
    }

    [Fact]
    public void AnAdLeavesThePlayersMuteOn()
    {
        Start();
        // Muted by the player before the ad; afterwards both Muted and MutedByUser still hold.
        Run("click SoundHandler.MuteAllSoundSwich");
        Ad(ShowResult.Finished);
        Assert.True(SoundHandler.Instance.Muted);
        Assert.True(SoundHandler.Instance.MutedByUser);
    }

    [Fact]
    public void QueuedRewardsShowOneAfterAnotherAsEachWindowCloses()
    {
        Start();
        // Two rewards queued, super first; DisplayReward shows the head of the queue.
        RewardHandler.Instance.EnqueueReward(new SuperHintReward());
        RewardHandler.Instance.EnqueueReward(new RegularHintReward());
        RewardHandler.Instance.DisplayReward();
        Assert.StartsWith("[MainMenuWindow, SuperHintRewardWindow]", Run("wait 0.3"));
        // The host's click on GameObject.SetActive closes the showing reward window, and the next
        // queued one opens.
        Assert.StartsWith("[MainMenuWindow, RegularHintRewardWindow]", Run("click GameObject.SetActive"));
        Assert.StartsWith("[MainMenuWindow]", Run("click GameObject.SetActive"));
        Assert.False(RewardHandler.Instance.HasUnclaimedRewards());
    }

    [Fact]
    public void SimpleAdShowsTheStartLevelAdAsSoonAsOneIsReady()
    {
        Start();
        RegularHintCurrency.Instance.AdjustCurrency(-2);
        // Adding the component is enough; with no ad ready nothing is shown and the hints stay at
        // 1.
        new GameObject("SimpleAd").AddComponent<SimpleAd>();
        Assert.StartsWith("[MainMenuWindow] | world 1, not playing | hints 1", Run("wait 0.5"));
        // Once an ad is ready it is shown within 0.1 s, and the finished ad refills to 3 with the
        // reward window open.
        Advertisement.SetTestState(true, ShowResult.Finished);
        Assert.StartsWith("[MainMenuWindow, RegularHintRewardWindow] | world 1, not playing | hints 3", Run("wait 0.1"));
    }

    // ---- analytics ----

    Dictionary<string, object> LastPost() => (Dictionary<string, object>)Field(AnalyticsTracker.Instance, "_postDictionary");

    [Fact]
    public void AnalyticsGatherTimeDeathsRetriesAndCompletionAndResetWhenTheLevelEnds()
    {
        Start();
        Dictionary<string, object> onComplete = null;
        // Snapshots the tracker's post at completion, since by the end of the test the tracker has
        // been reset.
        GameEventHandler.OnLevelComplete += i => onComplete = LastPost();
        EnterLevel1();
        // One death off the grid, one reset, then the winning drawing: one death and one retry are
        // expected.
        Run("draw 3 4", "wait 2.5", "click GameHandler.ResetLevel", "wait 1.5", "draw 3 4 1", "wait 3");
        Assert.NotNull(onComplete);
        Assert.Equal((true, 1, 1, false), ((bool)onComplete["Did Complete?"], (int)onComplete["Total Death"], (int)onComplete["Total Retries"], (bool)onComplete["Passed Time Limit?"]));
        Assert.InRange((float)onComplete["Level Elapsed Time"], 3f, 10f);
        // After the level ends the tracker's level index goes back to -1 and its counters to 0.
        Assert.Equal((-1, 0, 0), ((int)Field(AnalyticsTracker.Instance, "_levelIndex"), (int)Field(AnalyticsTracker.Instance, "_levelTotalDeaths"),
            (int)Field(AnalyticsTracker.Instance, "_levelTotalRetries")));
    }

    [Fact]
    public void ALevelLeftAfterItsTimeLimitCountsOnlyTheLimit()
    {
        Start();
        EnterLevel1();
        // Moving the clock 500 s forward puts the stay past the limit; the posted elapsed time is
        // capped at 420 s.
        Time.time += 500; // seven minutes and more in the level
        Run("click UIEvents.Back");
        Assert.Equal((420f, true, false), ((float)LastPost()["Level Elapsed Time"], (bool)LastPost()["Passed Time Limit?"], (bool)LastPost()["Did Complete?"]));
    }

    // ---- the currencies ----

    [Fact]
    public void RegularHintsNeverGoBelowZeroTellTheirListenersAndAreSaved()
    {
        Start();
        var currency = RegularHintCurrency.Instance;
        int told = 0;
        System.Action listener = () => told++;
        currency.AddOnCurrencyValueChangedListener(listener);
        // From 3, -4 would go below zero: refused, value unchanged, listener not called.
        Assert.False(currency.AdjustCurrency(-4));
        Assert.Equal((3, 0), (currency.CurrentValue, told));
        Assert.True(currency.AdjustCurrency(-3));
        // At 0 a further -1 is refused too; only the accepted -3 reached the listener.
        Assert.False(currency.AdjustCurrency(-1));
        Assert.Equal((0, 1), (currency.CurrentValue, told));
        currency.RemoveOnCurrencyValueChangedListener(listener);
        currency.AdjustCurrency(2);
        Assert.Equal(1, told);
        // The restart loads the saved 2; ResetValue brings the count back to 3.
        Start();
        Assert.Equal(2, RegularHintCurrency.Instance.CurrentValue);
        RegularHintCurrency.Instance.ResetValue();
        Assert.Equal(3, RegularHintCurrency.Instance.CurrentValue);
    }

    [Fact]
    public void SuperHintsNeverGoBelowZeroAndAreSaved()
    {
        Start();
        // Super hints start at 0, so -1 is refused; the +1 is saved and printed after the restart.
        Assert.False(SuperHintCurrency.Instance.AdjustCurrency(-1));
        Assert.True(SuperHintCurrency.Instance.AdjustCurrency(1));
        Assert.Contains("super 1", Start());
    }
}
