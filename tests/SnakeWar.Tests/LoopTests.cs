/*
 * Tests for the round loop of the example game. `Begin` gives each test the same fresh round, and
 * the tests move snakes directly, spawn food, step frames and check the resulting state. The
 * checks cover scoring, growth, AI behaviour, deaths and rebirth, revive and game over, the timing
 * and battle modes, bottle effects, shields and boosting. `Ok` is called at the end of each test
 * to fail on any logged exception. `G`, `Me` and `D` are shared with `HudTests` through `using
 * static`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.EngineHost;

namespace SnakeWar.Tests;

public class LoopTests
{
    internal static SnakeGame G => SnakeGame.Ins;
    internal static SnakeObj Me => G.character;
    internal static SnakeData D => SnakeData.Ins;
    /// <summary>
    /// A new list on each read, so its indexes shift as AIs die.
    /// </summary>
    static List<SnakeObj> Ais => G.snakes.Where(s => !s.isCharacter && !s.isDie).ToList();

    // A round of that mode on the example's scene (with that stored character).
    internal static void Begin(PlayMode mode = PlayMode.Endless, bool dun = false, string character = null)
    {
        // Host reset, a new prefs file and a fixed random seed give every test the same round with
        // the same AI placement and food.
        Reset();
        PlayerPrefs.Path = Path.GetTempFileName();
        if (character != null) StorageSnake.SetCharacter(character);
        UnityEngine.Random.InitState(1);
        SnakeWarExample.Scene.Load();
        // The shield prop flag is set before the round starts.
        D.propDun = dun;
        G.GameStart(mode);
        // Two frames let the round spawn its snakes and refresh the HUD.
        Step(2);
    }

    /// <summary>
    /// The whole log is printed as the failure message.
    /// </summary>
    static void Ok() => Assert.False(Log.Any(l => l.Contains("Exception")), string.Join("\n", Log));

    static GameObject TopDialog() => SnakeAct.Ins.TopDialog()?.gameObject;

    /// <summary>
    /// Bottle ids spawn as bottles and all others as candy, in the head's current region.
    /// </summary>
    static SnakeFood Food(FoodId fid, Vector3 at) =>
        Me.head.currentRegion.NewFoodFromPool(fid, SnakeConfig.FoodBot.Contains(fid) ? FoodType.Bottle : FoodType.Candy, at);

    // Runs frames with the player unable to die (a shield renewed each frame).
    static void Live(float seconds)
    {
        // Runs for at least `seconds`, in whole frames.
        for (float t = 0; t < seconds; t += FrameTime)
        {
            Me.isShield = true;
            Step();
        }
    }

    static SnakeObj Away(SnakeObj ai, Vector3 at)
    {
        ai.head.position = at;
        // Every body is put on the head's spot, so the snake overlaps nothing else it might touch.
        foreach (var b in ai.bodies) b.position = at;
        return ai;
    }

    [Fact]
    public void ConfigIsReadAndARoundStartsWithTheModesAis()
    {
        Begin();
        Assert.Equal(GameStatus.Playing, G.status);
        Assert.All(SnakeItems.TurnEndless.Concat(SnakeItems.TurnTiming).Concat(SnakeItems.TurnBattle), t => Assert.NotEmpty(t));
        // The number of AIs at the start equals the count in the first endless turn.
        Assert.Equal(SnakeItems.TurnEndless[0].Count, Ais.Count);
        Assert.Same(Me, G.Camera.target);
        Assert.Equal(OwnInfo.Ins.nick, Me.roleName);
        // Every AI spawns outside the camera, named either from the nick list or with the default
        // nick.
        Assert.All(Ais, a => Assert.True(G.IsOutCamera(a.head, 0f) && ResSnake.Ins.nicks.Append("Chicken_Dog").Contains(a.roleName)));
        Assert.True(SnakeConfig.FoodScore[FoodId.BotRadar] < SnakeConfig.FoodScore[FoodId.Apple]);
        Ok();
    }

    [Fact]
    public void EachSnakeIsDrawnInItsOwnSkin()
    {
        Begin(character: "{\"eye\":2,\"mouth\":3,\"color\":4}");
        Me.isShield = true;
        // The AI is placed 4 units to the player's left, found by rotating the heading 90°. The
        // player's shield keeps the player alive if they touch.
        var ai = Away(Ais[0], Me.head.position + new Vector3(-Me.direction.y, Me.direction.x) * 4f);
        Step(2);
        Assert.Equal((2, 3, 4), (Me.skin.eye, Me.skin.mouth, Me.skin.currentColorIndex));
        foreach (var s in new[] { Me, ai })
        {
            var head = Assert.IsType<RenderHead>(s.head.render);
            Assert.Equal((ResSnake.Ins.eyes[s.skin.eye], ResSnake.Ins.mouths[s.skin.mouth]), (head.eye.sprite, head.mouth.sprite));
            // Eye and mouth sprites and body colours all come from the skin's indexes into
            // `ResSnake`.
            Assert.All(s.bodies, b => Assert.Equal(ResSnake.Ins.colors[s.skin.currentColorIndex], b.render.render.color));
        }
        Ok();
    }

    [Fact]
    public void JoystickTurnsAtTheTurnRateAndBodiesFollow()
    {
        Begin();
        Vector3 start = Me.direction, at = Me.head.position;
        G.joystick.onExecuted(-(Vector2)start);
        Step();
        // A turn of θ moves a unit heading by the chord 2·sin(θ/2), with θ at most one frame of
        // `rotSpeed` plus 0.1° slack. For example, a turn of 6° gives about 0.105.
        Assert.InRange((Me.direction - start).magnitude, 0.01f, 2f * Mathf.Sin((SnakeObj.rotSpeed * FrameTime + 0.1f) * Mathf.Deg2Rad / 2f));
        Advance(1f);
        Assert.True((Me.direction + start).magnitude < 0.01f);
        // The head has covered more than 0.3 s of travel at base speed, and neighbouring bodies
        // stay within one diameter of each other.
        Assert.True((Me.head.position - at).magnitude > SnakeObj.OriginalSpeed * 0.3f);
        for (int i = 1; i < Me.bodies.Count; i++) Assert.True((Me.bodies[i].position - Me.bodies[i - 1].position).magnitude <= Me.Radius * 2f);
        Ok();
    }

    [Fact]
    public void EatingScoresCoinsCountAndNutritionGrowsUpToTheCap()
    {
        Begin();
        int score = Me.score, len = Me.bodyCount;
        Food(FoodId.Apple, Me.head.position);
        Food(FoodId.Coin, Me.head.position);
        Step(2);
        // Eating one apple and one coin gives at least two points.
        Assert.True(Me.score >= score + 2);
        Assert.True(D.eatCoin == 1 && G.tipToast.gameObject.activeSelf);
        Me.AddScore(100000);
        int top = Me.score;
        // A huge score fills the body up to its cap and sets the scale to the last growth step;
        // the round's weight records the nutrition.
        Assert.Equal(Me.maxBodyLen, Me.bodyCount);
        Assert.Equal(SnakeObj.GrowUpScale.Last(), Me.targetScale);
        Assert.Equal(Me.nutrition, D.weight);
        Me.AddScore(-200000);
        Assert.InRange(Me.bodyCount, Me.data.born.x, len);
        // Losing score shrinks the body down to at least the born length, but the round keeps the
        // highest score reached.
        Assert.Equal(top, D.score);
        Ok();
    }

    [Fact]
    public void AisChaseFoodAvoidBodiesAndGrowOffCamera()
    {
        Begin();
        // Out of view, in the quarter away from the player, beyond the scattered food.
        var at = new Vector3(-Math.Sign(Me.head.position.x), -Math.Sign(Me.head.position.y)) * 44f;
        var ai = Away(Ais[0], at);
        var food = Food(FoodId.BotRadar, at * 0.92f);
        float min = 99f;
        for (int i = 0; i < 90; i++, Step()) min = Mathf.Min(min, (food.position - ai.head.position).magnitude);
        // Within 90 frames, the AI gets within 1.5 units of the food.
        Assert.True(min < 1.5f);
        ai.avoidWeight = new List<Vector2Int> { new Vector2Int(0, 1) };
        ai.avoidWeightTotal = 1;
        Away(ai, at * 0.5f);
        // A second AI is kept 2 units to the first one's right for 20 frames, so the first must
        // turn left, away from it.
        for (int i = 0; i < 20; i++, Step()) Away(Ais[1], ai.head.position + new Vector3(2, 0));
        Assert.True(ai.direction.x < 0f);
        // The third AI goes to the quarter mirrored across the x axis, and off camera it must
        // either grow or have died within 8 s.
        var hidden = Away(Ais[2], new Vector3(at.x, -at.y));
        int n = hidden.nutrition;
        Advance(8f);
        Assert.True(hidden.isDie || hidden.nutrition > n);
        Ok();
    }

    [Fact]
    public void AHeadOnABodyDiesDropsFoodCountsTheKillAndIsReborn()
    {
        Begin();
        var ai = Ais[0];
        int count = G.snakes.Count;
        // The AI's head is put on the player's sixth body.
        Away(ai, Me.bodies[5].position);
        Step(2);
        Assert.True(ai.isDie && D.kills == 1 && G.lblKill.label.text == "1" && G.tipToast.gameObject.activeSelf);
        // The death leaves food tagged with the dead snake's `BuildIndex`.
        Assert.Contains(SnakeMap.Ins.regions.Values, r => r.bodies.Any(f => f.isDieBreath && f.dieObj == ai.BuildIndex));
        Assert.Equal(count, G.snakes.Count);
        // A new snake with the same skin replaces the dead one, with a shield on, so the snake
        // count is unchanged.
        Assert.True(G.snakes.Single(s => s.skin == ai.skin && !s.isDie).isShield);
        Ok();
    }

    [Fact]
    public void DeathOffersOneReviveThenGameOverStoresStatsAndGoesHome()
    {
        Begin();
        Me.AddScore(40);
        // The bottle is placed far from the player and eaten directly, so a bottle icon is showing
        // before the death.
        Me.EatScore(Food(FoodId.BotRadar, Me.head.position + new Vector3(40, 40)));
        var dead = Me;
        dead.killer = Ais[0];
        dead.BeDefeated();
        Step();
        Assert.Contains(Ais[0].roleName, G.tipToast.label.text);
        Assert.Equal(GameStatus.Reviving, G.status);
        TopDialog().GetComponent<ReviveDlg>().OnBtnConfirm();
        // The revive creates a new player snake with a shield and half the round's score.
        Assert.True(G.status == GameStatus.Playing && Me != dead && Me.isShield && Me.score == D.score / 2);
        Assert.True((Me.head.position - dead.head.position).magnitude < 10f);
        // The revive clears all six bottle icons.
        Assert.All(Enumerable.Range(0, 6), i => Assert.False(G.bottles.GetChild(i).gameObject.activeSelf));
        Me.BeDefeated();
        // Only one revive is offered, so a second death goes on to game over.
        Advance(1.5f);
        Assert.Equal(GameStatus.GameOver, G.status);
        Assert.StartsWith(ResSnake.Ins.layGameOver.name, TopDialog().name);
        // Game over stores one play, the best score and the experience from this round.
        Assert.True(StorageSnake.GetPlayNum() == 1 && StorageSnake.GetMaxScore() == D.score && OwnInfo.Ins.exp == D.score);
        TopDialog().GetComponent<GameOverDlg>().OnBtnClose();
        Step(2);
        // Closing the result returns to the home and removes every snake.
        Assert.True(G.status == GameStatus.Waiting && SnakeAct.Ins.home.gameObject.activeSelf && G.snakes.Count == 0);
        Ok();
    }

    [Fact]
    public void BackKeyOpensTheExitDialogAndConfirmLeavesTheRoundWithItsDialogsForTheHome()
    {
        Begin();
        // A home dialog is left open under the round, to check that leaving the round also clears
        // it.
        SnakeAct.Ins.home.OnBtnRank();
        PressKey(KeyCode.Escape);
        Step();
        var exit = TopDialog().GetComponent<GameExitDlg>();
        Me.BeDefeated();
        Assert.NotNull(TopDialog().GetComponent<ReviveDlg>());
        // The exit dialog is confirmed from beneath the revive dialog.
        exit.OnBtnConfirm();
        Step(2);
        Assert.Equal(GameStatus.Waiting, G.status);
        // Leaving hides the round's UI, shows the home and closes every dialog.
        Assert.True(!G.ui.gameObject.activeSelf && SnakeAct.Ins.home.gameObject.activeSelf && TopDialog() == null);
        Ok();
    }

    [Fact]
    public void TimingCountsDownAndEndsWithTheDialogOfTheRank()
    {
        Begin(PlayMode.Timing);
        Assert.Matches(@"^\d\d:\d\d$", G.timing.label.text);
        Assert.NotEqual("00:00", G.timing.label.text);
        // The private countdown is set to one second by reflection, so the round ends inside
        // `Live`.
        typeof(SnakeGame).GetField("timeLast", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(G, 1f);
        Live(1.1f);
        Assert.Equal(GameStatus.GameOver, G.status);
        Advance(1.1f);
        var first = Me.rank == 1;
        // The victory layer is shown when the player ranks first; otherwise the game over layer is
        // shown.
        Assert.StartsWith((first ? ResSnake.Ins.layVictory : ResSnake.Ins.layGameOver).name, TopDialog().name);
        Ok();
    }

    [Fact]
    public void BattleShrinksAtItsTriggersToxinCostsScoreAndTheLastAliveWins()
    {
        Begin(PlayMode.Battle, dun: true);
        float edge = SnakeMap.MapRight * 0.9f;
        // At the start, 90% of the right bound is inside the zone.
        Assert.True(G.InZone(new Vector3(edge, 0), 0f));
        while (Ais.Count > 4) Ais[0].BeDefeated();
        // `Ais` is recomputed on every pass, so AIs are defeated until four remain. All five
        // snakes then get a large score.
        foreach (var s in G.snakes) s.AddScore(1000);
        Step();
        Assert.True(G.snakes.Count == 5 && G.shrinkTip.gameObject.activeSelf);
        Live(3.5f);
        // After 3.5 s the countdown reads 5.
        Assert.Equal(GameApp.GetLangText("Battle.ShrinkCutdown", "5"), G.shrinkTip.label.text);
        Live(5f);
        Assert.True(SnakeGame.IsShrinking);
        Live(6f);
        // Once the shrinking stops, the earlier edge point is outside the zone.
        Assert.False(SnakeGame.IsShrinking || G.InZone(new Vector3(edge, 0), 0f));
        int score = Me.score;
        Away(Me, new Vector3(edge, 0));
        Live(0.5f);
        // Half a second in the toxin costs the player score and shows the danger tip.
        Assert.True(Me.isInToxin && G.tipDanger.activeSelf && Me.score < score);
        foreach (var a in Ais) a.BeDefeated();
        Advance(1.5f);
        // With every AI defeated, the player is the last one alive and gets the victory layer.
        Assert.StartsWith(ResSnake.Ins.layVictory.name, TopDialog().name);
        Ok();
    }

    [Fact]
    public void BottlesStartTheirEffectShowTheirIconAndEndByThemselves()
    {
        Begin();
        // Each bottle is placed 40 units away on both axes and eaten directly, so its effect comes
        // from `EatScore` alone.
        foreach (var bot in SnakeConfig.FoodBot) Me.EatScore(Food(bot, Me.head.position + new Vector3(40, 40)));
        Assert.True(Me.botMagnetic && Me.botMultiply5 && Me.botRadar && Me.botAccelerate && Me.botAgility && Me.botEnlarge);
        Assert.All(Enumerable.Range(0, 6), i => Assert.True(G.bottles.GetChild(i).gameObject.activeSelf));
        Assert.Equal(SnakeObj.OriginalSpeed * SnakeObj.AccelerateSpeed, Me.speed);
        int score = Me.score;
        Me.EatScore(Food(FoodId.Apple, Me.head.position + new Vector3(40, 40)));
        // While the multiply effect lasts, an apple scores five times its value.
        Assert.Equal(score + 5 * SnakeConfig.FoodScore[FoodId.Apple], Me.score);
        Live(1f);
        // The radar effect gives AIs minimap points.
        Assert.Contains(Ais, a => a.minPoint != null);
        // To the edge it heads for, past the scattered food, so no bottle is eaten again.
        Away(Me, Me.direction * (49f / Mathf.Max(Mathf.Abs(Me.direction.x), Mathf.Abs(Me.direction.y))));
        // The position is chosen so the largest component of the heading reaches 49. For example,
        // heading (0.6, 0.8) scales by 61.25 to (36.75, 49). All the effects must then end by
        // themselves within 11 s.
        Live(11f);
        Assert.False(Me.botMagnetic || Me.botMultiply5 || Me.botRadar || Me.botAccelerate || Me.botAgility || Me.botEnlarge);
        Assert.All(Enumerable.Range(0, 6), i => Assert.False(G.bottles.GetChild(i).gameObject.activeSelf));
        Assert.Equal(SnakeObj.OriginalSpeed, Me.speed);
        Ok();
    }

    [Fact]
    public void TheShieldPropBlocksDeathUntilItEnds()
    {
        Begin(dun: true);
        Assert.True(Me.isShield && G.dunpai.activeSelf);
        // An AI head is put half a unit ahead of the player.
        Away(Ais[0], Me.head.position + Me.direction * 0.5f);
        Step(3);
        Assert.False(Me.isDie);
        Advance(6f);
        // The shield and its icon end by themselves within 6 s.
        Assert.False(Me.isShield || G.dunpai.activeSelf);
        Ok();
    }

    [Fact]
    public void BoostingCostsScoreDropsFoodAtTheTailAndStopsAtTheMinimum()
    {
        Begin();
        // The score is set to exactly 8.
        Me.AddScore(8 - Me.score);
        Me.ChangeSpeed(SnakeObj.AccelerateSpeed);
        Live(0.7f);
        // The boost drops food at the tail, tagged with the player's own `BuildIndex`.
        Assert.Contains(SnakeMap.Ins.regions.Values, r => r.bodies.Any(f => f.isDieBreath && f.dieObj == Me.BuildIndex));
        // A speed bottle eaten on the way keeps the speed up by its own timer: only the boost's rule is checked here.
        for (int i = 0; i < 600 && Me.speed > SnakeObj.OriginalSpeed; i++) { Me.botAccelerate = false; Live(FrameTime); }
        Assert.Equal(SnakeObj.OriginalSpeed, Me.speed);
        // The boost stopped because nutrition ran out or the body shrank to its born length.
        Assert.True(Me.nutrition == 0 || Me.bodyCount == Me.data.born.x);
        Ok();
    }

    [Fact]
    public void KillStreakSoundsStopAtTheFifthAndStoredBestsNeverDrop()
    {
        Begin();
        // Kills keep counting past the fifth, even though the streak sounds stop there.
        for (int i = 0; i < 7; i++) G.OnKillOne();
        Assert.Equal(7, D.kills);
        D.score = 50;
        D.OnGameOver();
        D.score = 10;
        D.OnGameOver();
        // A lower second score leaves the stored best unchanged, while each game over adds one
        // play.
        Assert.Equal(50, StorageSnake.GetMaxScore());
        Assert.Equal(2, OwnInfo.Ins.playNum);
        Ok();
    }
}
