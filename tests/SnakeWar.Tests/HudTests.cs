/*
 * Tests for the in-round HUD. Each test starts a round through `LoopTests.Begin` and reads the
 * game, the player and the round data through the static `G`, `Me` and `D`. They feed pointer
 * events and key presses, then step or advance the host clock and check joystick output, the
 * top-player list, the minimap, the tips, the flying score, the battle mask and the end-of-round
 * dialogs.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;
using static SnakeWar.Tests.LoopTests;

namespace SnakeWar.Tests;

public class HudTests
{
    /// <summary>
    /// Only the pointer's position is set, which is all the joystick handlers read in these tests.
    /// </summary>
    static PointerEventData At(Vector2 p) => new PointerEventData { position = p };
    /// <summary>
    /// Fails with a cast exception if the top dialog is not of the expected type.
    /// </summary>
    static T Dlg<T>() where T : UIDialog => (T)SnakeAct.Ins.TopDialog();
    static bool Logged(string s) => Log.Any(l => l.Contains(s));

    [Fact]
    public void JoystickDragSteersFromThePressPointAndLettingGoKeepsTheHeading()
    {
        Begin();
        var j = G.joystick;
        // The press point is arbitrary; the drag direction points from the player's head toward
        // the map origin.
        Vector2 home = new Vector2(200, 200), to = -((Vector2)Me.head.position).normalized;
        j.OnPointerDown(At(home));
        // The drag goes five radii out, so the thumb must be clamped to the radius while the
        // direction stays a unit vector.
        j.OnDrag(At(home + to * j.radius * 5f));
        Assert.True((j.Direction - to).magnitude < 1e-4f);
        Assert.True(Mathf.Abs(j.thumb.localPosition.magnitude - j.radius) < 1e-3f);
        Advance(1f);
        // After one second, the snake has turned to the joystick direction.
        Assert.True(((Vector2)Me.direction - to).magnitude < 0.01f);
        j.OnPointerUp(At(home));
        Assert.Equal(Vector2.zero, j.Direction);
        Advance(0.5f);
        // Releasing zeroes the joystick output, but the snake keeps the last heading instead of
        // changing course.
        Assert.True(((Vector2)Me.direction - to).magnitude < 0.01f);
    }

    [Fact]
    public void TopPlayersRefreshEachSecondAndTheTopTenTipShowsOnce()
    {
        Begin();
        Me.AddScore(100000);
        // The list does not change as soon as the score is added; it waits for its next one-second
        // refresh.
        Assert.NotEqual(Me.roleName, G.topPlayers.names[0].text);
        Advance(1.1f);
        var sc = G.topPlayers.scores.Select(t => int.Parse(t.text)).ToArray();
        Assert.True(G.topPlayers.names[0].text == Me.roleName && G.topPlayers.lblRank.text == "1" && sc[0] >= 100000);
        // Scores are paired with their successors to check that the list is in non-increasing
        // order.
        Assert.True(sc.Zip(sc.Skip(1)).All(p => p.First >= p.Second));
        Assert.Equal(ScriptLocalization.GameToastTopTen, G.tipToast.label.text);
        G.tipToast.SetText("");
        // After the tip is cleared, it must not come back on later refreshes even though the
        // player is still first.
        Advance(2.2f);
        Assert.NotEqual(ScriptLocalization.GameToastTopTen, G.tipToast.label.text);
    }

    [Fact]
    public void MinimapShowsThePlayersPointAndIsClearedOnExit()
    {
        Begin();
        Advance(0.5f);
        var p = Me.minPoint.transform;
        Assert.Same(G.minMap.transform, p.parent);
        Assert.Same(ResSnake.Ins.spMinMapPoint, p.GetComponent<Image>().sprite);
        // The minimap point is the head position scaled by `MinMapPosMul`. It may lag the head by
        // up to `OriginalSpeed` map units, scaled the same way.
        Assert.True((p.localPosition - Me.head.position * SnakeMap.MinMapPosMul).magnitude <= SnakeObj.OriginalSpeed * SnakeMap.MinMapPosMul);
        G.GameExit();
        Step();
        // After exit and one step, the point has been destroyed.
        Assert.True(p == null);
    }

    [Fact]
    public void TipToastShowsIconAndTextThenFadesAndANewTipRestartsIt()
    {
        Begin();
        // The round is set to Waiting first, so the rest of the test watches only the tip's own
        // timing.
        G.status = GameStatus.Waiting;
        var cg = G.tipToast.GetComponent<CanvasGroup>();
        G.TipKill();
        Assert.True(G.tipToast.gameObject.activeSelf && G.tipToast.icon.sprite == ResSnake.Ins.icoTipKill);
        Assert.Equal(ScriptLocalization.GameToastKillOne, G.tipToast.label.text);
        var seen = new List<float>();
        // Samples the toast's alpha each frame while it is active, capped at 300 frames in case it
        // never hides.
        for (; G.tipToast.gameObject.activeSelf && seen.Count < 300; Step()) seen.Add(cg.alpha);
        // The second sample is fully opaque, and alpha then never rises and ends below 0.2 before
        // the toast hides.
        Assert.True(seen[1] == 1f && seen.Last() < 0.2f && seen.Zip(seen.Skip(1)).All(a => a.Second <= a.First));
        G.TipCoin();
        Step();
        // A new tip restarts the toast at full alpha with its own text.
        Assert.True(G.tipToast.gameObject.activeSelf && cg.alpha == 1f && G.tipToast.label.text == ScriptLocalization.GameToastGet1Coin);
    }

    [Fact]
    public void FlyScoreRisesFadesAndRestartsOnTheNextBite()
    {
        Begin();
        var f = G.flyScore;
        Me.head.currentRegion.NewFoodFromPool(FoodId.Apple, FoodType.Candy, Me.head.position);
        // Two steps are enough for the head to eat the food placed on it and for the score to fly
        // as a positive "+N".
        Step(2);
        Assert.Matches(@"^\+[1-9]\d*$", f.label.text);
        G.status = GameStatus.Waiting;
        Advance(0.3f);
        float y = f.label.transform.localPosition.y;
        // After 0.3 s the label has risen and started to fade.
        Assert.True(y > 0f && f.canvas.alpha < 1f);
        f.Play(3);
        // `Play` resets the label to the bottom at full alpha, whatever state the previous bite
        // left it in.
        Assert.True(f.label.text == "+3" && f.label.transform.localPosition.y == 0f && f.canvas.alpha == 1f);
        Advance(2f);
        Assert.True(f.canvas.alpha == 0f && f.label.transform.localPosition.y > y);
    }

    [Fact]
    public void BattleMaskCoversAllButTheZoneAndHidesOutsideBattle()
    {
        Begin(PlayMode.Battle);
        var m = G.bMask;
        Transform l = m.left.transform, r = m.right.transform, t = m.top.transform, b = m.bottom.transform;
        Assert.True(m.gameObject.activeSelf);
        // Each side quad's inner edge must lie on the map bound to 3 decimal places. For example,
        // the left quad's centre x plus half its width equals `MapLeft`.
        Assert.Equal(SnakeMap.MapLeft, l.position.x + l.localScale.x / 2f, 3);
        Assert.Equal(SnakeMap.MapRight, r.position.x - r.localScale.x / 2f, 3);
        Assert.Equal(SnakeMap.MapTop, t.position.y - t.localScale.y / 2f, 3);
        Assert.Equal(SnakeMap.MapBottom, b.position.y + b.localScale.y / 2f, 3);
        // The top quad must span the map's full width, and the side quads must be tall enough to
        // cover the top and bottom strips as well.
        Assert.True(t.localScale.x >= 2f * SnakeMap.MapRight && l.localScale.y >= 2f * SnakeMap.MapTop + 2f * t.localScale.y);
        G.GameExit();
        G.GameStart(PlayMode.Endless);
        // Starting an endless round hides the mask.
        Assert.False(m.gameObject.activeSelf);
    }

    [Fact]
    public void ReviveSkipShowsTheResultAndReplayStartsTheSameModeAgain()
    {
        Begin(PlayMode.Timing);
        Me.AddScore(30);
        // One kill and 30 points give the result dialog known values to show.
        G.OnKillOne();
        Me.BeDefeated();
        // One step lets the defeat open the revive dialog.
        Step();
        Dlg<ReviveDlg>().OnBtnSkip();
        Advance(1f);
        var over = Dlg<GameOverDlg>();
        Assert.Equal(GameStatus.GameOver, G.status);
        Assert.Equal(new[] { D.score, 1, D.rank }.Select(x => x.ToString()), new[] { over.lblScore.text, over.lblKill.text, over.lblRank.text });
        over.OnBtnShare();
        StorageSnake.AddGameExp(1000000);
        over.OnBtnReplay();
        // Once replay has been pressed, closing neither returns to the home nor logs
        // `GameOverClose`.
        over.OnBtnClose();
        Advance(1f);
        // The replay starts the same mode again, with the kill count reset.
        Assert.True(G.status == GameStatus.Playing && D.mode == PlayMode.Timing && D.kills == 0);
        Assert.False(SnakeAct.Ins.home.gameObject.activeSelf || Logged("GameOverClose"));
        Assert.True(Logged("GameReviveSkip") && Logged("GameOverShare") && Logged("AppShare") && Logged("GameOverReplay"));
    }

    [Fact]
    public void BackKeyClosesReviveAndResultAndAtTheHomeTheExitDialogQuits()
    {
        Begin();
        G.OnBtnBack();
        // In the round, the back button opens the exit dialog, and cancelling it resumes play.
        Dlg<GameExitDlg>().OnBtnCancel();
        Advance(0.5f);
        Assert.True(G.status == GameStatus.Playing && SnakeAct.Ins.TopDialog() == null);
        Me.BeDefeated();
        // The first back press closes the revive dialog and leads to game over; the second closes
        // the result dialog and returns to Waiting at the home.
        foreach (var want in new[] { GameStatus.GameOver, GameStatus.Waiting })
        {
            Step();
            PressKey(KeyCode.Escape);
            Advance(1.5f);
            Assert.Equal(want, G.status);
        }
        Assert.True(Logged("GameReviveClose") && Logged("GameOverClose") && SnakeAct.Ins.home.gameObject.activeSelf);
        PressKey(KeyCode.Escape);
        Step(2);
        Dlg<GameExitDlg>().OnBtnConfirm();
        // At the home, the back key opens the exit dialog, and confirming it asks the host to
        // quit.
        Assert.True(QuitRequested);
    }
}
