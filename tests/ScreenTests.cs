/*
 * Each test rebuilds the scene through Game.Start or Game.ToMenu, feeds it text commands (tap,
 * wait, swipe, back, background, foreground), and then checks the current screen, which named
 * objects are active, label texts, and lines counted in the captured output. PlayerPrefs is the
 * only state carried from one start to the next, and only when keepPrefs is true, which is how
 * these tests check that a choice lasts. A fixed seed makes the shot outcomes repeat, so exact
 * scores such as 20 can be asserted. The private Round helper and the Count and At helpers are
 * shared by several tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Scenes = GameManager.Scenes;

/// <summary>
/// The screens around the rounds: splash, menu, settings, countries, leaderboard, credits, the rate
/// prompt, ads, and the application's pause and quit, driven by taps, keys and frames.
/// </summary>
public class ScreenTests
{
    static MenuController Menu { get { return MenuController.Instance; } }

    /// <summary>
    /// Counts matches in everything written since the last Game.Start, which replaces Output. The
    /// text is escaped so the dots and question mark in the market link match literally. The prefix
    /// "sound " with its space catches every sound line.
    /// </summary>
    static int Count(string line) { return Regex.Matches(Game.Output.ToString(), Regex.Escape(line)).Count; }

    /// <summary>
    /// Reads the world position, and the implicit Vector3-to-Vector2 conversion drops z.
    /// </summary>
    static Vector2 At(string name) { return GameObject.Find(name).transform.position; }

    /// From the settled menu: a free-kick round left at once through the pause panel's Menu.
    static void Round()
    {
        // Without countries, both Next taps keep the preselected pair.
        Game.Play("Standart");
        Game.Do("tap Pause", "wait 1", "tap Menu", "wait 3");
    }

    [Fact]
    public void SplashOpensMenuWithEachModesBest()
    {
        // This first start clears PlayerPrefs, so the kept start below sees only these two scores
        // plus the sound and music flags.
        Game.Start();
        PlayerPrefs.SetInt("score_Corner", 120);
        PlayerPrefs.SetInt("score_Goalkeeper", 250);
        Game.Start(keepPrefs: true);
        // One second in, the splash is still up; the menu appears by three seconds.
        Game.Do("wait 1");
        Assert.Equal(Scenes.Splash, Game.Screen);
        Assert.True(Game.Active("SplashTitle"));
        Game.Do("wait 2");
        Assert.Equal(Scenes.Menu, Game.Screen);
        Assert.False(Game.Active("SplashTitle"));
        // Modes with no saved score show 0.
        Assert.Equal(new[] { "0", "120", "0", "250" },
            new[] { "StandartBest", "CornerBest", "TimeAttackBest", "GoalkeeperBest" }.Select(Game.Text));
    }

    [Fact]
    public void PlayAndSettingsOpenAndBackClosesThem()
    {
        Game.ToMenu();
        Game.Do("tap Play", "wait 2");
        Assert.True(Menu.IsGameModesEnabled());
        Assert.False(Menu.IsButtonsEnabled());
        Game.Do("back", "wait 2.5");
        Assert.False(Menu.IsGameModesEnabled());
        Assert.True(Menu.IsButtonsEnabled());
        Game.Do("tap Settings", "wait 2");
        Assert.True(Menu.IsSettingsEnabled());
        Assert.True(Game.Active("SettingsPanel"));
        Game.Do("back", "wait 2.5");
        Assert.False(Menu.IsSettingsEnabled());
        Assert.False(Game.Active("SettingsPanel"));
        Assert.True(Menu.IsButtonsEnabled());
    }

    [Fact]
    public void SoundAndMusicOffSilenceAndLastToTheNextStart()
    {
        Game.ToMenu();
        Game.Do("tap Settings", "wait 2");
        // Exactly one click, from tapping Settings.
        Assert.Equal(1, Count("sound click"));
        Assert.Equal(1f, Menu.source.volume);
        Game.Do("tap Sound", "tap Music");
        Assert.Equal(0f, Menu.source.volume);
        // Still one click, because neither toggle's tap produced a click line.
        Assert.Equal(1, Count("sound click"));

        Game.ToMenu(keepPrefs: true);
        Game.Do("tap Settings", "wait 2");
        Assert.True(Menu.IsSettingsEnabled());
        Assert.Equal(0f, Menu.source.volume);
        // No sound line at all after the restart shows that the off setting was read back from
        // PlayerPrefs.
        Assert.Equal(0, Count("sound "));
    }

    [Fact]
    public void CountriesPickedOpenThePlaygroundAndAClashMovesTheOpponent()
    {
        Game.ToMenu();
        Game.Do("tap Play", "wait 2", "tap Standart", "wait 2");
        Assert.Equal(Scenes.ChooseCountry, Game.Screen);
        // Brazil is the opponent preselected before any tap.
        Assert.Equal(Country.Brazil, Countries.Instance.GetOpponentCountry());
        Transform opponent = ChooseCountryController.Instance.opponent_team_chooser.transform;
        // Assert.Equal compares through IEquatable Equals, so the marker must sit exactly on the
        // flag.
        Assert.Equal(At("Brazil"), (Vector2)opponent.position);
        // Taking Brazil for yourself clashes with the opponent, which moves on to Argentina.
        Game.Do("tap Brazil", "tap Next", "wait 1");
        Assert.Equal(Country.Argentina, Countries.Instance.GetOpponentCountry());
        Assert.Equal(At("Argentina"), (Vector2)opponent.position);
        Game.Do("tap Spain", "tap Next", "wait 2");
        Assert.Equal(Scenes.Playground, Game.Screen);
        Assert.Equal("Brazil", PlaygroundController.Instance.country_flag.sprite.name);
        Assert.Equal(Country.Spain, Countries.Instance.GetOpponentCountry());
    }

    [Fact]
    public void LeaderboardListsEveryCountryHighestFirst()
    {
        // Seed 1: the straight swipe beats the keeper for 20 points.
        Game.ToMenu(seed: 1);
        Game.Play("Standart", "Spain", "Italy");
        // The swipe goes straight up the middle, and 3.5 s lets the shot finish before pausing.
        Game.Do("swipe 640 100 640 460", "wait 3.5", "tap Pause", "wait 1", "tap Menu", "wait 3", "tap Countries", "wait 1.5");
        Assert.Equal(Scenes.ScoreCountry, Game.Screen);
        Transform list = GameObject.Find("ScoreList").transform;
        Assert.Equal(32, list.childCount);
        // In screen order: rows from the top, left column before right.
        Transform[] entries = Enumerable.Range(0, 32).Select(list.GetChild)
            .OrderByDescending(e => Math.Round(e.position.y, 2)).ThenBy(e => e.position.x).ToArray();
        int[] scores = entries.Select(e => int.Parse(e.GetComponentInChildren<Text>().text)).ToArray();
        // The list must equal its own descending sort, so it is non-increasing.
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        // 32 distinct flags means each country appears once.
        Assert.Equal(32, entries.Select(e => e.GetComponentInChildren<Image>().sprite.name).Distinct().Count());
        Assert.Equal("Spain", entries[0].GetComponentInChildren<Image>().sprite.name);
        Assert.Equal(20, scores[0]);
        Assert.Equal("Italy", entries[31].GetComponentInChildren<Image>().sprite.name);
        // The goal gives the player's country +20 and the opponent -20, so all others sit between
        // them.
        Assert.Equal(-20, scores[31]);
    }

    [Fact]
    public void CreditsOpenAndBackReturns()
    {
        Game.ToMenu();
        Game.Do("tap Credits", "wait 1.5");
        Assert.Equal(Scenes.Credits, Game.Screen);
        Assert.True(Game.Active("CreditsText"));
        Game.Do("tap Back", "wait 1.5");
        Assert.Equal(Scenes.Menu, Game.Screen);
        Assert.False(Game.Active("CreditsText"));
    }

    [Fact]
    public void RateAsksAfterARoundLaterAsksAgainRateNowNeverAgain()
    {
        Game.ToMenu();
        Assert.False(Game.Active("RateDialog"));
        Round();
        Assert.True(Game.Active("RateDialog"));
        Game.Do("tap RateLater");
        Assert.False(Game.Active("RateDialog"));
        Round();
        Assert.True(Game.Active("RateDialog"));
        // Nothing has been opened yet, so the count below comes only from RateNow.
        Assert.Equal(0, Count("open "));
        Game.Do("tap RateNow");
        Assert.Equal(1, Count("open market://details?id=com.example.football"));
        Assert.False(Game.Active("RateDialog"));
        Round();
        Assert.False(Game.Active("RateDialog"));

        // After a restart with prefs kept, the rate prompt stays away, so the rated choice was
        // saved.
        Game.ToMenu(keepPrefs: true);
        Round();
        Assert.False(Game.Active("RateDialog"));
    }

    [Fact]
    public void AdsBannerAfter5sInterstitialOncePer90sRemoveAdsOnlyWhenPaid()
    {
        Game.Start();
        // At 4.9 s there is no banner and no ads line at all; by 6.0 s the banner is shown once.
        Game.Do("wait 4.9");
        Assert.False(AdmobManager.Instance.isBannerVisible);
        Assert.Equal(0, Count("ads "));
        Game.Do("wait 1.1");
        Assert.True(AdmobManager.Instance.isBannerVisible);
        Assert.Equal(1, Count("ads show banner"));

        Game.Play("Standart");
        // Entering the playground shows the first interstitial.
        Assert.Equal(1, Count("ads show interstitial"));
        Game.Do("tap Pause", "wait 1", "tap Restart", "wait 2");
        Assert.Equal(Scenes.Playground, Game.Screen);
        // A restart soon after shows none.
        Assert.Equal(1, Count("ads show interstitial"));
        // The first showed at 12 s: at 93 s none, at 106 s the next.
        Game.Do("wait 75", "tap Pause", "wait 1", "tap Restart", "wait 2");
        Assert.Equal(1, Count("ads show interstitial"));
        // The ten extra seconds carry past the 90 s gap, so the second interstitial appears.
        Game.Do("wait 10", "tap Pause", "wait 1", "tap Restart", "wait 2");
        Assert.Equal(2, Count("ads show interstitial"));

        Game.Do("tap Pause", "wait 1", "tap Menu", "wait 3", "tap Settings", "wait 2", "tap RemoveAds");
        // With the billing answer unpaid, the purchase is logged but ads stay on and the button
        // remains.
        Assert.Equal(1, Count("billing purchase remove_ads: unpaid"));
        Assert.False(AdmobManager.Instance.isAdvertsDisabled);
        Assert.True(Game.Active("RemoveAds"));
        // The next purchase answers paid; Game.Start sets this back to unpaid for later tests.
        BillingStore.AnswerPaidForTests(true);
        Game.Do("tap RemoveAds");
        Assert.True(AdmobManager.Instance.isAdvertsDisabled);
        Assert.False(Game.Active("RemoveAds"));
    }

    [Fact]
    public void BackgroundStopsTimeForegroundResumesQuitSavesScores()
    {
        // Seed 1: the straight swipe scores 20; then wide misses spend the 10 balls.
        Game.ToMenu(seed: 1);
        Game.Play("Standart");
        Game.Do("swipe 640 100 640 460", "wait 3.5");
        // Up to ten wide misses, stopping as soon as the round ends.
        for (int i = 0; i < 10 && !PlaygroundController.Instance.IsGameOver(); i++) Game.Do("swipe 640 100 1240 400", "wait 3.5");
        Assert.True(PlaygroundController.Instance.IsGameOver());

        float t = Time.time;
        Game.Do("background", "wait 1");
        // While in the background, Time.time does not advance.
        Assert.Equal(t, Time.time);
        Game.Do("foreground", "wait 1");
        // The comparison allows three decimal places of float error.
        Assert.Equal(t + 1, Time.time, 3);

        // Scores are not saved when the round ends; they are saved only on quit.
        Assert.False(PlayerPrefs.HasKey("score_Standart"));
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        // Setting a file path makes PlayerPrefs write to disk; Game.Start clears it again.
        PlayerPrefs.FilePath = file;
        Player.SendApplicationQuit();
        Assert.Equal(20, PlayerPrefs.GetInt("score_Standart"));
        // Germany received the 20 without any country being tapped, because Play was given none.
        Assert.Equal(20, PlayerPrefs.GetInt("country_score_Germany"));
        Assert.True(File.Exists(file));
        // The saved file holds the entry as a tab-separated line that starts with i.
        Assert.Contains("i\tscore_Standart\t20", File.ReadAllLines(file));
        File.Delete(file);
    }
}
