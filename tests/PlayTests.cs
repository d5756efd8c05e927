/*
 * Drives whole rounds through the Game harness's command strings (swipe, tap, hold, wait, back)
 * and then checks on-screen texts and the game's singletons. Each test enters the menu with
 * Game.ToMenu, often passing a number whose keeper behaviour the test depends on, then starts a
 * mode with Game.Play. The helpers work together. Until runs frames until a condition holds. Cross
 * shoots and follows the ball to the goal line at z = 47. LitPart reads the points of the gate
 * part that was hit. LineCrossing predicts where a kicked ball will cross the line, so the
 * goalkeeper tests can hold a touch at that spot.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A round of each mode, pause, and the tutorial, played with touches.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Screen pixels as x, y pairs on a 1280 × 720 screen. Straight goes straight up from the
    /// bottom centre. Wide ends far right and low, and the tests use it as a shot that misses.
    /// </summary>
    const string Straight = "swipe 640 100 640 460", Wide = "swipe 640 100 1240 400";

    /// <summary>
    /// Read on every use instead of being cached, so each access gets the Instance that is current
    /// at that moment.
    /// </summary>
    static PlaygroundController Pg { get { return PlaygroundController.Instance; } }
    static BallControll Ball { get { return BallControll.Instance; } }

    /// Runs frames until the condition holds (at most 10 s); gives the seconds it took.
    static float Until(Func<bool> condition)
    {
        float start = Time.time;
        while (!condition() && Time.time - start < 10) Game.Do("wait 0.02");
        // Checked once more after the loop, so a timeout fails the test instead of returning about
        // 10.
        Assert.True(condition());
        return Time.time - start;
    }

    /// Swipes and runs frames until the ball reaches the goal line; gives where it crossed.
    static Vector3 Cross(string swipe)
    {
        Game.Do(swipe);
        // The first frame at or past z = 47 is taken as the crossing, so the position can lie up
        // to one 0.02 s step beyond the line.
        Until(() => Ball.GetPosition().z >= 47);
        return Ball.GetPosition();
    }

    /// Points of the gate part that the last shot lit.
    static int LitPart()
    {
        // Exactly one SpriteRenderer under gate_parts must be enabled, because Single throws when
        // none or several are lit; the renderer's parent carries the GateParts whose scores are
        // read.
        return Pg.gate_parts.GetComponentsInChildren<SpriteRenderer>().Single(r => r.enabled).transform.parent.GetComponent<GateParts>().scores;
    }

    [Fact]
    public void FreeKicksScoreWithComboAndEndWhenBallsRunOut()
    {
        Game.ToMenu(false, 8); // the keeper lets both straight shots in
        Game.Play("Standart");
        Assert.Equal("10", Game.Text("Balls"));
        Game.Do(Straight, "wait 2");
        // The first goal, at combo x1, adds the lit part's points once; the Score text pads them
        // to six digits, e.g. 50 shows as 000050.
        int first = LitPart();
        Assert.Equal(first.ToString("000000"), Game.Text("Score"));
        Game.Do("wait 1.2", Straight, "wait 2");
        // The combo now stands at x2, so the second goal's part counts twice.
        int score = first + 2 * LitPart();
        Assert.Equal(score.ToString("000000"), Game.Text("Score"));
        Game.Do("wait 1.2");
        Assert.Equal("Combo x3", Game.Text("Combo"));
        // Only the miss costs a ball (10 to 9) and it drops the combo back to x1, so goals leave
        // the ball count alone.
        Game.Do(Wide, "wait 3.2");
        Assert.Equal("9", Game.Text("Balls"));
        Assert.Equal("Combo x1", Game.Text("Combo"));
        // Nine more misses use up the nine balls left and end the round: 2 goals in 12 shots.
        for (int i = 0; i < 9; i++) Game.Do(Wide, "wait 3.2");
        Assert.True(Game.Active("GameOverLabel"));
        // The result panel shows the score without padding.
        Assert.Equal(score.ToString(), Game.Text("ResultScore"));
        Assert.Equal("2", Game.Text("Goals"));
        Assert.Equal("12", Game.Text("Shoots"));
        Assert.Equal(score, ScoreManager.Instance.GetScore(GameMode.Standart));
        // Both assertions hold only if the two country totals were zero before the round: the
        // score is added to your country and taken from the opponent's.
        Assert.Equal(score, ScoreManager.Instance.GetScoreCountry(Countries.Instance.GetYourCountry()));
        Assert.Equal(-score, ScoreManager.Instance.GetScoreCountry(Countries.Instance.GetOpponentCountry()));
    }

    [Fact]
    public void SwipeThroughSidePointBendsAndShortTouchDoesNothing()
    {
        Game.ToMenu(false, 10); // the keeper touches none of the three shots
        Game.Play("Standart");
        // A 20-pixel swipe is too short to kick, so the ball stays still and no shot is counted.
        Game.Do("swipe 640 100 640 120", "wait 1");
        Assert.False(Ball.IsMoving());
        Assert.Equal("0", Pg.shoots_text.text);
        float straight = Cross(Straight).x;
        Game.Do("wait 3");
        // The third point, 100 px right of the middle, bends the crossing rightwards; the mirrored
        // swipe bends it left, and each must move the crossing more than 1 m from the straight
        // one.
        float right = Cross("swipe 640 100 640 460 740 280").x;
        Game.Do("wait 3");
        float left = Cross("swipe 640 100 640 460 540 280").x;
        Assert.InRange(straight, -0.1f, 0.1f);
        Assert.True(right > straight + 1 && left < straight - 1);
    }

    [Fact]
    public void CornerBallStartsOnCornerSpotAndSwipeShootsIt()
    {
        Game.ToMenu(false, 1);
        Game.Play("Corner");
        Vector3 spot = Ball.GetPosition();
        Assert.Equal(30, Mathf.Abs(spot.x));
        // Corner mode puts the ball on the goal line at x = ±30.
        Assert.Equal(47, spot.z);
        Game.Do(Straight, "wait 0.5");
        Assert.True(Ball.IsMoving());
        // Half a second after the swipe the ball has moved inwards, from |x| = 30 to under 25.
        Assert.True(Mathf.Abs(Ball.GetPosition().x) < 25);
        Assert.Equal("1", Pg.shoots_text.text);

        Game.ToMenu(false, 57); // a free kick from x = -29 is not a corner
        Game.Play("Standart");
        // With this start number the free kick stands one metre short of the corner spot, and
        // IsCorner still reports false.
        Assert.Equal(-29, Ball.GetPosition().x);
        Assert.False(Ball.IsCorner());
    }

    [Fact]
    public void TimeAttackClockRunsDownCircleAddsTimeAndZeroEnds()
    {
        Game.ToMenu(false, 1); // the keeper lets the circle shot in
        Game.Play("TimeAttack");
        int start = int.Parse(Game.Text("Time"));
        Game.Do("wait 5");
        // The clock counts whole seconds down: 5 s of frames take 5 off the displayed value.
        Assert.Equal(start - 5, int.Parse(Game.Text("Time")));
        // SwipeBall's scale: a pixel sideways moves the crossing 4 * 1.45 / 720 m, a pixel up 2 * 1.45 / 720 m above 0.05 m.
        Vector3 circle = GameObject.Find("Circle5s").transform.position;
        int before = int.Parse(Game.Text("Time"));
        // Inverts that scale, e.g. a circle at x = 1, y = 1.5 gives an end point of 640 + 720 /
        // 5.8 ≈ 764 and 100 + 1.45 × 720 / 2.9 = 460.
        Game.Do($"swipe 640 100 {640 + circle.x * 720 / 5.8f:F0} {100 + (circle.y - 0.05f) * 720 / 2.9f:F0}", "wait 1.5");
        Assert.Equal("+5", Game.Text("TimeAdd"));
        // The 1.5 s waited also runs the clock down, so the check is only + 3 instead of the full
        // + 5.
        Assert.True(int.Parse(Game.Text("Time")) >= before + 3);
        int left = int.Parse(Game.Text("Time"));
        // Stops half a second before zero, when the round must still be on; the 1.6 s after that
        // takes the clock past zero.
        Game.Do($"wait {left - 0.5f}");
        Assert.False(Game.Active("GameOverLabel"));
        Game.Do("wait 1.6");
        Assert.True(Game.Active("GameOverLabel"));
    }

    /// Where the kicked ball crosses the goal line: its velocity, gravity, and the curve's push of 10 / 0.45 a second.
    static Vector3 LineCrossing()
    {
        Vector3 p = Ball.GetPosition(), v = Ball.GetVelocity();
        // Assumes a constant forward speed, e.g. z = 27 and v.z = 20 m/s give t = 1 s.
        float t = (47 - p.z) / v.z;
        // Constant accelerations give ½·a·t²: 11.1 is half of 10 / 0.45 ≈ 22.2 times the curve's
        // x, and 4.9 is half of 9.8 m/s² of gravity; the formula has no drag or bounce.
        return new Vector3(p.x + v.x * t + 11.1f * Ball.GetCurve().x * t * t, p.y + v.y * t - 4.9f * t * t, 47);
    }

    [Fact]
    public void GoalkeeperCatchesBallOffItsLineOnce()
    {
        Game.ToMenu(false, 1);
        Game.Play("Goalkeeper");
        Until(() => !Ball.IsMoving());
        // Waits first for rest and then for motion, so the prediction is taken on the first frame
        // of the kick.
        Until(() => Ball.IsMoving());
        // 0.26 m off the ball's line, inside the gloves' reach: the ball meets them in the step
        // that also takes it past the line.
        Vector3 s = Pg.goalkeeper_camera.WorldToScreenPoint(LineCrossing() + new Vector3(-0.1f, 0.24f, 0));
        // One catch at combo x1 shows 000050 and lights no penalty cross.
        Game.Do($"hold {s.x:F0} {s.y:F0} 3");
        Assert.Equal("000050", Game.Text("Score"));
        Assert.Equal("1", Pg.saves_text.text);
        Assert.Equal(0, Pg.penalty_cross.Count(c => c.activeSelf));
    }

    [Fact]
    public void GoalkeeperCatchesHeldBallAndFifthGoalEnds()
    {
        Game.ToMenu(false, 1);
        Game.Play("Goalkeeper");
        for (int goals = 0; goals <= 5; goals++)
        {
            Until(() => !Ball.IsMoving());
            // Measures the time from the ball coming to rest until the next kick.
            float wait = Until(() => Ball.IsMoving());
            // After the first save, each kick follows the reset by 2 s, with 0.05 s allowed either
            // way.
            if (goals > 0) Assert.InRange(wait, 1.95f, 2.05f);
            Vector3 s = Pg.goalkeeper_camera.WorldToScreenPoint(LineCrossing());
            // From the second kick on, the hold goes to the screen corner opposite the predicted
            // crossing, e.g. a crossing at (900, 500) sends it to (0, 0), so the ball goes in.
            if (goals > 0) s = new Vector3(s.x > 640 ? 0 : 1280, s.y > 360 ? 0 : 720);
            Game.Do($"hold {s.x:F0} {s.y:F0} 1.5");
            // Each goal conceded lights one more penalty cross.
            Assert.Equal(goals, Pg.penalty_cross.Count(c => c.activeSelf));
            if (goals == 0) Assert.Equal("000050", Game.Text("Score"));
        }
        // The fifth goal ends the round, and the one early catch is counted as a save.
        Assert.True(Game.Active("GameOverLabel"));
        Assert.Equal("1", Game.Text("Saves"));
    }

    [Fact]
    public void PauseResumeRestartMenuAndBackAfterTheEnd()
    {
        Game.ToMenu(false, 8); // the straight shot scores
        Game.Play("Standart");
        Game.Do("tap Pause", "wait 0.6", Straight, "wait 1");
        Assert.True(Game.Active("PauseLabel"));
        // A swipe made while paused does not kick the ball.
        Assert.False(Ball.IsMoving());
        Game.Do("tap Resume", "wait 0.6", Straight, "wait 3.2", Wide, "wait 3.2");
        Assert.False(Game.Active("PauseLabel"));
        Assert.NotEqual("000000", Game.Text("Score"));
        // After Resume, one goal and one miss leave a non-zero score and 9 balls.
        Assert.Equal("9", Game.Text("Balls"));
        Game.Do("back", "wait 0.6");
        // During play, Back opens the pause panel just as the Pause button does.
        Assert.True(Game.Active("PauseLabel"));
        Game.Do("tap Restart", "wait 1.5");
        Assert.False(Game.Active("PauseLabel"));
        Assert.Equal("000000", Game.Text("Score"));
        // Restart returns score and balls to the start of the mode.
        Assert.Equal("10", Game.Text("Balls"));
        Game.Do("tap Pause", "wait 0.6", "tap Menu", "wait 1.5");
        Assert.Equal(GameManager.Scenes.Menu, Game.Screen);
        Game.Do("wait 3");
        Game.Play("TimeAttack");
        Game.Do("wait 61");
        Assert.True(Game.Active("GameOverLabel"));
        // Once the round is over, Back leaves for the menu.
        Game.Do("back", "wait 1.5");
        Assert.Equal(GameManager.Scenes.Menu, Game.Screen);
    }

    [Fact]
    public void TutorialGoalMovesOnMissSaysTryAgainBackLeaves()
    {
        Game.ToMenu();
        Game.Do("tap Tutorial", "wait 1.5");
        Assert.Equal(GameManager.Scenes.Playground, Game.Screen);
        Assert.True(Game.Active("Stage1"));
        Game.Do(Straight, "wait 3.2");
        // A goal in stage 1 moves the tutorial on to stage 2.
        Assert.False(Game.Active("Stage1"));
        Assert.True(Game.Active("Stage2"));
        Game.Do(Wide);
        // The miss is awaited with Until instead of a fixed delay.
        Until(() => Game.Active("TryAgain"));
        Game.Do("back", "wait 1.5");
        Assert.Equal(GameManager.Scenes.Menu, Game.Screen);
    }
}
