/*
 * Calls the game's managers and controllers directly, in the scene that Game.Start or Game.ToMenu
 * builds, to pin down single rules and edge cases. Count searches the harness's Game.Output text,
 * so tests can check which sounds, ad calls and store pages were requested. Most tests call a
 * method, advance frames with Game.Do waits, and read component state or on-screen texts. The
 * nested Probe input records the touch events that InputManager hands it, letter by letter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on, called on the game's own classes in
/// the scene that Game.Start builds.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Splitting on the text gives one more piece than there are matches, e.g. "a x b x" split on
    /// "x" gives three pieces, so 2.
    /// </summary>
    static int Count(string what) { return Game.Output.ToString().Split(what).Length - 1; }

    /// An input that records its events: D down, M move, U up.
    class Probe : InputBase
    {
        /// <summary>
        /// Gets one letter added per event; each handler returns true.
        /// </summary>
        public string log = "";
        /// <summary>
        /// Sets the focus flag inherited from InputBase; a test sets it before handing the probe to
        /// InputManager.SetFocus.
        /// </summary>
        public void Focus(bool f) { focus = f; }
        public override bool OnTouchDown(Vector2 p) { log += "D"; return true; }
        public override bool OnTouchUp(Vector2 p) { log += "U"; return true; }
        public override bool OnTouchMove(Vector2 p) { log += "M"; return true; }
    }

    [Fact]
    public void TransitionsWaitTheirDelayEndExactlyAndCallBackInOrder()
    {
        Game.ToMenu();
        var log = new List<string>();
        GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c"), d = new GameObject("d"), e = new GameObject("e");
        // a starts at z = 5 to show that a position transition sets only x and y.
        a.transform.position = new Vector3(0, 0, 5);
        Image image = e.AddComponent<Image>();
        image.color = Color.white;
        // The arguments are target, duration, delay, end value, field to animate, start callback
        // and end callback, so a waits 0.5 s and then moves to (4, 2) over 1 s.
        GTransitions.To(a, 1, 0.5f, new GThreadParams { position = new Vector2(4, 2) }, TRANSITION_TYPE.POSITION, () => log.Add("start a"), () => log.Add("end a"));
        GTransitions.To(b, 1.5f, 0, new GThreadParams { scale = new Vector2(3, 3) }, TRANSITION_TYPE.SCALE, null, () => log.Add("end b"));
        GTransitions.To(c, 1, 0, new GThreadParams { rotation = 90 }, TRANSITION_TYPE.ROTATION, null, () => log.Add("end c"));
        GTransitions.To(d, 1, 0, new GThreadParams { position = new Vector2(1, 1) }, TRANSITION_TYPE.POSITION, null, () => log.Add("end d"));
        GTransitions.To(e, 10, 0, new GThreadParams { color = new Color(1, 0, 0, 0.5f) }, TRANSITION_TYPE.COLOR, null, () => log.Add("end e"));
        // Cancelled before any frame runs, so c never rotates and never calls back.
        Assert.True(GTransitions.CancelThread(c));
        // d's transition is still pending when d is destroyed.
        Object.Destroy(d);

        Game.Do("wait 0.4");
        // 0.4 s is still inside a's 0.5 s delay: no movement and no start callback.
        Assert.Equal(0, a.transform.position.x);
        Assert.Empty(log);
        Game.Do("wait 0.6");
        // At 1.0 s a is 0.5 s into its 1 s move, so x is 0 + 4 × 0.5 = 2, checked to one decimal
        // place.
        Assert.Equal(2, a.transform.position.x, 1);
        Assert.Equal(new[] { "start a" }, log);
        // a and b end on the same frame: their callbacks run in the order the two were made.
        Game.Do("wait 0.6");
        Assert.Equal(new[] { "start a", "end a", "end b" }, log);
        // Both end exactly on their targets, with a keeping its z of 5 and b its z scale of 1.
        Assert.Equal(new Vector3(4, 2, 5), a.transform.position);
        Assert.Equal(new Vector3(3, 3, 1), b.transform.localScale);
        Assert.Equal(0, c.transform.rotation.eulerAngles.z, 3);
        // The destroyed d produces one missing-object line and no end callback.
        Assert.Equal(1, Count("doesn`t exist"));

        // Jumps e, which was nearly ten seconds from its end, to its final colour; its end
        // callback runs on the next frame.
        Assert.True(GTransitions.CompleteThread(e));
        Game.Do("wait 0.02");
        Assert.Equal("end e", log[3]);
        Assert.Equal(0.5f, image.color.a);
        Assert.Equal(0, image.color.g);
        // Four callbacks in all, since neither the cancelled c nor the destroyed d calls back.
        Assert.Equal(4, log.Count);
    }

    [Fact]
    public void EffectsShowAtOnceOrFadeAHierarchyWithOneCallback()
    {
        Game.ToMenu();
        GameObject panel = new GameObject("panel", typeof(RectTransform));
        Image image = panel.AddComponent<Image>();
        GameObject label = new GameObject("label", typeof(RectTransform));
        label.transform.SetParent(panel.transform, false);
        Text text = label.AddComponent<Text>();
        image.color = text.color = new Color(1, 1, 1, 0);
        int calls = 0;
        // A duration of 0 brings every Image and Text under panel to full alpha and calls back
        // before ShowItem returns.
        GEffects.ShowItem(panel, 0, () => calls++);
        Assert.Equal(1, calls);
        Assert.Equal(1, image.color.a);
        Assert.Equal(1, text.color.a);

        // A 0.5 s fade has not called back at 0.3 s. By 0.6 s it has called back once for the
        // whole hierarchy, not once per graphic.
        GEffects.HideItem(panel, 0.5f, () => calls++);
        Game.Do("wait 0.3");
        Assert.Equal(1, calls);
        Game.Do("wait 0.3");
        Assert.Equal(2, calls);
        Assert.Equal(0, image.color.a);
        Assert.Equal(0, text.color.a);
    }

    [Fact]
    public void ClashMovesOpponentToArgentinaOrEngland()
    {
        Game.Start();
        Game.Do("wait 0.1");
        Countries c = Countries.Instance;
        // A fresh start gives Germany against Brazil.
        Assert.Equal(Country.Germany, c.GetYourCountry());
        Assert.Equal(Country.Brazil, c.GetOpponentCountry());
        c.SetYourCountry(Country.Brazil);
        // Choosing the opponent's country moves the opponent to Argentina, and choosing Argentina
        // then moves it to England.
        Assert.Equal(Country.Argentina, c.GetOpponentCountry());
        c.SetYourCountry(Country.Argentina);
        Assert.Equal(Country.England, c.GetOpponentCountry());
        c.SetYourCountry(Country.Spain);
        // Spain clashes with neither, so England stays.
        Assert.Equal(Country.England, c.GetOpponentCountry());
        c.Init();
        // Init leaves the changed choices as they are instead of restoring the defaults.
        Assert.Equal(Country.Spain, c.GetYourCountry());
        Assert.Equal(Country.England, c.GetOpponentCountry());
        // An unknown name gives 100 cast to Country instead of throwing.
        Assert.Equal((Country)100, c.GetCountryByName("Atlantis"));
    }

    [Fact]
    public void DisabledSoundsKeepTheirVolumeAndPlayNothing()
    {
        Game.ToMenu();
        AudioSource source = new GameObject("source").AddComponent<AudioSource>();
        AudioClip beep = new AudioClip { name = "beep", length = 1 };
        AudioController.PlayStream(source, new AudioClip { name = "stream", length = 1 }, true);
        AudioController.EnableSounds(false);
        // Disabling sounds silences playing streams by setting their volume to 0.
        Assert.Equal(0, source.volume);
        AudioController.SetSoundsVolume(0.7f);
        // The chosen volume is kept apart from that silence: setting 0.7 while disabled leaves
        // source at 0, and re-enabling applies 0.7.
        Assert.Equal(0, source.volume);
        AudioController.PlaySound(beep);
        // While sounds are disabled, PlaySound prints nothing.
        Assert.Equal(0, Count("sound beep"));
        AudioController.Pause(true);
        AudioController.Pause(false);
        // A pause and unpause while disabled does not restart source; after re-enabling,
        // PauseStreams(false) does.
        Assert.False(source.isPlaying);

        AudioController.EnableSounds(true);
        Assert.Equal(0.7f, source.volume);
        AudioController.PlaySound(beep);
        Assert.Equal(1, Count("sound beep"));
        AudioController.PauseStreams(false);
        Assert.True(source.isPlaying);
        AudioController.SetSoundsVolume(1);

        // A sound that has ended does not start again when the game unpauses.
        AudioSource once = new GameObject("once").AddComponent<AudioSource>();
        AudioController.PlayStream(once, new AudioClip { name = "once", length = 1 });
        // 1.5 s outlasts once's 1 s clip, so the stream has ended before the pause.
        Game.Do("wait 1.5");
        AudioController.Pause(true);
        AudioController.Pause(false);
        Assert.False(once.isPlaying);
        // Exactly one play line, so the unpause did not replay the ended stream.
        Assert.Equal(1, Count("sound once"));
    }

    [Fact]
    public void FocusedInputGetsEventsOnlyThroughTheFocusedList()
    {
        Game.ToMenu();
        GameObject go = new GameObject("Probe");
        go.layer = Scene.TouchLayer;
        // Placed so that the screen point (640, 36) falls on its collider on the touch layer.
        go.transform.position = new Vector3(0, -4.5f, -90);
        go.AddComponent<BoxCollider2D>();
        Probe probe = go.AddComponent<Probe>();
        Game.Do("swipe 640 36 650 36");
        // A ten-pixel swipe that starts on the probe gives one down, eight moves and one up.
        Assert.Equal("DMMMMMMMMU", probe.log);

        probe.log = "";
        probe.Focus(true);
        // Both the probe's own flag and InputManager's focus are set.
        InputManager.Instance.SetFocus(probe);
        // Away from it, and Began is never forwarded to a focused input.
        Game.Do("swipe 100 600 200 600");
        // Away from the probe it still gets the moves and the up, but no D.
        Assert.Equal("MMMMMMMMU", probe.log);
        probe.log = "";
        Game.Do("tap 640 36");
        // Even a tap right on it gives only U.
        Assert.Equal("U", probe.log);

        probe.log = "";
        // Locking the listener stops even the focused probe's events.
        InputManager.Instance.LockListener(true);
        Game.Do("tap 640 36");
        Assert.Equal("", probe.log);
    }

    [Fact]
    public void AdsAskedForBeforeTheyArriveShowOnceOrStayHidden()
    {
        Game.Start();
        Game.Do("wait 1");
        AdmobManager ads = AdmobManager.Instance;
        ads.ShowInterstitial();
        ads.ShowBanner();
        ads.HideBanner();
        // Show and hide calls made before anything has loaded print no show line.
        Assert.Equal(0, Count("ads show"));
        ads.LoadInterstitial();
        ads.LoadBanner();
        Game.Do("wait 1");
        // The interstitial asked for too early is kept and shown once, as soon as it has loaded.
        Assert.Equal(1, Count("ads show interstitial"));
        Assert.Equal(2, Count("ads load interstitial"));
        Assert.Equal(0, Count("ads show banner"));
        Assert.True(ads.isBannerReady);
        // The banner shown and then hidden before loading stays hidden: it is ready, but not
        // visible and never shown.
        Assert.False(ads.isBannerVisible);
        // A destroyed banner that had loaded is asked for again.
        int loads = Count("ads load banner");
        ads.DestroyBanner();
        ads.LoadBanner();
        Assert.Equal(loads + 1, Count("ads load banner"));
    }

    [Fact]
    public void AdsOffShowNoInterstitialAndStayOffAtTheNextStart()
    {
        Game.ToMenu();
        // After DisableAllAds, ManagerGoogle's fullscreen call shows no interstitial.
        AdmobManager.Instance.DisableAllAds();
        Game.Do("wait 1");
        ManagerGoogle.Instance.ShowFullscreenBanner();
        Assert.Equal(0, Count("ads show interstitial"));
        Game.ToMenu(true);
        Game.Do("tap Settings", "wait 2");
        // After ToMenu(true) the ads stay off: Settings hides the RemoveAds entry and nothing is
        // loaded.
        Assert.False(Game.Active("RemoveAds"));
        Assert.Equal(0, Count("ads load"));
    }

    [Fact]
    public void SuccessRateIsTruncatedAndRatesSavesInKeeperMode()
    {
        Game.Start();
        Game.Do("wait 0.1");
        PlaygroundController pg = PlaygroundController.Instance;
        GameModes.Instance.SetGameMode(GameMode.Standart);
        pg.IncreaseGoalsCount();
        // With zero shots counted, the rate shows % 0 instead of failing.
        Assert.Equal("% 0", pg.success_text.text);
        for (int i = 0; i < 3; i++) pg.IncreaseShootsCount();
        pg.IncreaseGoalsCount();
        // Two goals in three shots: 2 / 3 = 66.67 %, truncated to 66.
        Assert.Equal("% 66", pg.success_text.text);
        GameModes.Instance.SetGameMode(GameMode.Goalkeeper);
        pg.IncreaseSavesCount();
        // In Goalkeeper mode the rate counts saves, and one save gives a third, truncated to 33.
        Assert.Equal("% 33", pg.success_text.text);
    }

    [Fact]
    public void ScoreRollsUpInFiveStepsToTheComboTimesThePoints()
    {
        Game.ToMenu();
        Game.Play("Standart");
        PlaygroundController pg = PlaygroundController.Instance;
        pg.IncreaseComboCount();
        pg.IncreaseComboCount();
        pg.AddScore(7);
        // Two increases take the combo from x1 to x3, so AddScore(7) adds 7 × 3 = 21 to GetScore
        // at once, while the display still reads 000000.
        Assert.Equal(21, pg.GetScore());
        Assert.Equal("000000", Game.Text("Score"));
        var seen = new List<string>();
        for (int i = 0; i < 30; i++)
        {
            Game.Do("wait 0.02");
            if (seen.Count == 0 || seen[seen.Count - 1] != Game.Text("Score")) seen.Add(Game.Text("Score"));
        }
        // The display climbs in five equal steps of 21 / 5 = 4.2, shown truncated (4, 8, 12, 16)
        // and ending on the exact 21.
        Assert.Equal(new[] { "000000", "000004", "000008", "000012", "000016", "000021" }, seen);
        Assert.Equal("21", Game.Text("CountryScore"));

        // Points earned as the round ends are shown whole on the result panel.
        pg.AddScore(10);
        pg.GameOver();
        Game.Do("wait 1");
        // 10 points at combo x3 make 30, so the result shows 21 + 30 = 51 at once, and your
        // country gets the whole 51.
        Assert.Equal("51", Game.Text("ResultScore"));
        Assert.Equal(51, ScoreManager.Instance.GetScoreCountry(Countries.Instance.GetYourCountry()));
    }

    [Fact]
    public void BestScoreKeepsTheHigherAndStartsAtZero()
    {
        Game.Start();
        Game.Do("wait 0.1");
        ScoreManager s = ScoreManager.Instance;
        Assert.Equal(0, s.GetScore(GameMode.Corner));
        // Nothing stored yet gives 0, both for a mode and for a country.
        Assert.Equal(0, s.GetScoreCountry(Country.Ghana));
        s.SetScore(GameMode.Corner, 50);
        s.SetScore(GameMode.Corner, 30);
        // A lower score does not replace a higher best.
        Assert.Equal(50, s.GetScore(GameMode.Corner));
    }

    [Fact]
    public void ModeParamsFirstMatchOrDefault()
    {
        Game.Start();
        Game.Do("wait 0.1");
        GameModes modes = GameModes.Instance;
        // Two entries for Corner: the first one wins, giving 3 balls and PlayerMode.Corner.
        modes.mode_params = new[] {
            new ModeParams { mode = GameMode.Corner, pmode = PlayerMode.Corner, balls = 3 },
            new ModeParams { mode = GameMode.Corner, pmode = PlayerMode.Goalkeeper, balls = 9 } };
        modes.SetGameMode(GameMode.Corner);
        Assert.Equal(3, modes.GetCurrentGameParams().balls);
        Assert.Equal(PlayerMode.Corner, modes.GetPlayerMode());
        modes.SetGameMode(GameMode.TimeAttack);
        ModeParams none = modes.GetCurrentGameParams();
        // A mode with no entry gets a ModeParams with 0 balls and 0 time, and the player mode
        // ShootOnGoal.
        Assert.Equal(0, none.balls);
        Assert.Equal(0, none.time);
        Assert.Equal(PlayerMode.ShootOnGoal, modes.GetPlayerMode());
    }

    [Fact]
    public void MenuBackDoesNothingWithNoPanelOrWhileAnimating()
    {
        Game.ToMenu();
        Game.Do("back", "wait 2");
        Assert.Equal(GameManager.Scenes.Menu, Game.Screen);
        // Back with no panel open changes nothing: the buttons stay enabled and nothing animates.
        Assert.True(MenuController.Instance.IsButtonsEnabled());
        Assert.False(MenuController.Instance.IsAnimating());
        // A second Back while the first closes the modes would start the buttons' slide again.
        Game.Do("tap Play", "wait 3", "back", "wait 1", "back", "wait 1.3");
        // Play opens the modes; the first Back starts closing them, and the second comes while
        // that close still animates and must be ignored.
        Assert.False(MenuController.Instance.IsGameModesEnabled());
        Assert.False(MenuController.Instance.IsAnimating());
    }

    [Fact]
    public void RateFromSettingsStillAsksLater()
    {
        Game.ToMenu();
        Game.Do("tap Settings", "wait 2", "tap Rate");
        // Rate in Settings opens the store page once, without showing the dialog, and a later
        // AskRate still shows it.
        Assert.Equal(1, Count("open market://details?id=com.example.football"));
        Assert.False(Game.Active("RateDialog"));
        RateMeDialog.Instance.AskRate();
        Assert.True(Game.Active("RateDialog"));
    }

    [Fact]
    public void TimeAttackMissKeepsPlayingAndCircleShrinksWithTime()
    {
        Game.ToMenu();
        Game.Play("TimeAttack");
        PlaygroundController pg = PlaygroundController.Instance;
        Transform circles = CircleController.Instance.circles.transform;
        Game.Do("wait 27.5");
        pg.IncreaseComboCount();
        pg.ResetBall();
        Assert.False(pg.IsGameOver());
        // A reset without a goal keeps TimeAttack going and drops the combo back to x1.
        Assert.Equal("Combo x1", Game.Text("Combo"));
        Assert.InRange(pg.time_bar.fillAmount, 0.45f, 0.55f);
        // The circles' scale follows the time bar as fill × 0.5 + 0.5, e.g. a fill of 0.5 gives
        // 0.75.
        Assert.Equal(pg.time_bar.fillAmount * 0.5f + 0.5f, circles.localScale.x, 4);
        // The reset also places the circles within x of ±3.3 and y from -1 to 1.2.
        Assert.InRange(circles.localPosition.x, -3.3f, 3.3f);
        Assert.InRange(circles.localPosition.y, -1f, 1.2f);
        pg.AddTime(40);
        pg.ResetBall();
        // Adding 40 s brings the fill to 1, which is the only fill that gives a scale of 1.
        Assert.Equal(1, circles.localScale.x);
    }

    [Fact]
    public void TutorialStagesStopAtTheLast()
    {
        Game.Start();
        Game.Do("wait 0.1");
        TutorialController t = TutorialController.Instance;
        t.Init();
        for (int i = 0; i < 4; i++) t.NextStage();
        // Four NextStage calls from the first stage stop at index 2, the last stage, so extra
        // calls are ignored.
        Assert.True(t.IsEndStage());
        t.EnableCurrentStage(true);
        Assert.True(t.stages[2].activeSelf);
        t.Release();
        t.EnableCurrentStage(true);
        // Release brings the tutorial back to stage 0.
        Assert.True(t.stages[0].activeSelf);
        t.EnableTryAgain(true);
        t.FinishTutorial();
        // FinishTutorial hides every stage and the try-again message.
        Assert.False(t.stages[0].activeSelf || t.stages[2].activeSelf || t.try_again.activeSelf);
    }

    [Fact]
    public void LeaderboardRowsRoundAnOddCountUp()
    {
        Game.ToMenu();
        Dictionary<string, int> scores = ScoreManager.Instance.countries_scores;
        scores.Clear();
        string[] names = { "Ghana", "Chile", "Japan", "Italy", "Spain", "Iran", "USA" };
        // Seven countries, scored 0 to 60.
        for (int i = 0; i < names.Length; i++) scores[names[i]] = 10 * i;
        Game.Do("tap Countries", "wait 2");
        RectTransform list = ScoreCountryController.Instance.country_score_parent;
        // Two columns, so 7 entries round up to 4 rows; each row is 2.5 high, giving a height of 4
        // × 2.5 = 10, and the width is 14.
        Assert.Equal(new Vector2(14, 10), list.sizeDelta);
        Assert.Equal(7, list.childCount);
        // Rows are centred: with 4 rows the first sits at y = 1.5 × 2.5 = 3.75 and the last at
        // -3.75, and the columns sit at x = ±2.5, left first.
        Assert.Equal(new Vector3(-2.5f, 3.75f, 0), list.GetChild(0).localPosition);
        Assert.Equal(new Vector3(2.5f, 3.75f, 0), list.GetChild(1).localPosition);
        // The seventh entry (index 6) is alone on row 4, in the left column.
        Assert.Equal(new Vector3(-2.5f, -3.75f, 0), list.GetChild(6).localPosition);

        Game.Do("back", "wait 2");
        scores.Remove("Iran");
        scores.Remove("USA");
        Game.Do("tap Countries", "wait 2");
        Assert.Equal(new Vector2(14, 7.5f), list.sizeDelta);
        // Five entries give 3 rows, a height of 7.5, and the fifth entry alone on the last row at
        // (-2.5, -2.5).
        Assert.Equal(new Vector3(-2.5f, -2.5f, 0), list.GetChild(4).localPosition);
    }

    [Fact]
    public void RandomEnumCoversEveryValue()
    {
        Game.Start();
        var seen = new HashSet<GameMode>();
        for (int i = 0; i < 100; i++) seen.Add(GameManager.GetRandomEnum<GameMode>());
        // If each of the four values had a quarter chance, 100 draws would miss one with odds near
        // 4 × 0.75^100, about 1e-12.
        Assert.Equal(4, seen.Count);
    }

    [Fact]
    public void PauseKeepsAFlyingBallsVelocity()
    {
        Game.ToMenu();
        Game.Play("Standart");
        Game.Do("swipe 640 100 640 460", "tap Pause");
        Vector3 at = BallControll.Instance.GetPosition(), v = BallControll.Instance.GetVelocity();
        Game.Do("wait 1");
        // Paused straight after the kick, the ball stays exactly in place for 1 s.
        Assert.Equal(at, BallControll.Instance.GetPosition());
        Game.Do("tap Resume", "wait 0.6");
        // After Resume the forward speed equals the speed before the pause, so the pause keeps the
        // velocity.
        Assert.Equal(v.z, BallControll.Instance.GetVelocity().z);
        Assert.True(BallControll.Instance.GetPosition().z > at.z);
    }

    [Fact]
    public void KickCameraStandsBehindTheBallFacingTheGoal()
    {
        Game.ToMenu();
        Game.Play("Standart");
        Vector3 ball = BallControll.Instance.GetPosition(), gate = PlaygroundController.Instance.GetGatePosition();
        Vector3 away = (ball - gate).normalized;
        Transform cam = PlaygroundController.Instance.kick_camera.transform;
        // The camera stands 5 m from the ball on the side away from the goal, 0.75 m up, looking
        // level at the goal, e.g. a ball at (0, 0, 20) and a goal at (0, 0, 47) put the camera at
        // (0, 0.75, 15).
        Assert.Equal(ball.x + away.x * 5, cam.position.x, 3);
        Assert.Equal(0.75f, cam.position.y);
        Assert.Equal(ball.z + away.z * 5, cam.position.z, 3);
        Vector3 to = gate - cam.position;
        to.y = 0;
        Assert.Equal(1, Vector3.Dot(cam.forward, to.normalized), 3);
    }

    [Fact]
    public void SwipeInFlightPushesTheBall()
    {
        Game.ToMenu();
        Game.Play("Standart");
        Game.Do("swipe 640 100 640 460");
        float vx = BallControll.Instance.GetVelocity().x;
        Game.Do("swipe 640 300 1000 300");
        // A second swipe 360 px to the right, made while the ball flies, adds more than 1 m/s
        // sideways.
        Assert.True(BallControll.Instance.GetVelocity().x > vx + 1);
    }

    [Fact]
    public void KeeperSaveOfAMissedKickScores20TimesTheCombo()
    {
        Game.ToMenu();
        Game.Play("Goalkeeper");
        PlaygroundController pg = PlaygroundController.Instance;
        pg.ResetBall();
        pg.ResetBall();
        // In Goalkeeper mode each ResetBall here counts as a save worth 20 × combo: 20 × 1 + 20 ×
        // 2 = 60, with two saves and the combo at x3.
        Assert.Equal(60, pg.GetScore());
        Assert.Equal("2", pg.saves_text.text);
        Assert.Equal("Combo x3", Game.Text("Combo"));
    }
}
