/*
 * Tests for the home screen of the example scene, run on a simulated engine host. Each test resets
 * the host and points PlayerPrefs at a new temp file, so stored coins, experience and play counts
 * never carry over between tests. It then loads the scene, calls button handlers directly and
 * advances simulated time. The checks cover labels, the dialog on top, host log lines and stored
 * values. The static helpers hold the shared setup and readers that every test uses.
 */
using System.IO;
using System.Linq;
using SnakeWar.Config;
using UnityEngine;
using Xunit;

namespace SnakeWar.Tests;

public class HomeTests
{
    /// <summary>
    /// Besides the reset and the new prefs file, the network is set to reachable and
    /// `OnlineChest.RewardTime` to 0. With 0, the chest only opens after its first countdown; the
    /// Mul2 test sets it to 1 to get a chest that is ready at once.
    /// </summary>
    static void Fresh()
    {
        EngineHost.Reset();
        PlayerPrefs.Path = Path.GetTempFileName();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        OnlineChest.RewardTime = 0;
    }

    static SnakeAct Home(int plays = 0)
    {
        Fresh();
        // The play count is stored before the scene loads, so whatever the home reads while
        // starting already includes it. The gift package test relies on this with six plays.
        StorageSnake.AddPlayNum(plays);
        SnakeWarExample.Scene.Load();
        return SnakeAct.Ins;
    }

    static UIDialog Top(SnakeAct act) => act.TopDialog();
    static string Toast() => ToastMgr.Instance.GetComponentInChildren<UIToast>().label.text;
    static bool Logged(string s) => EngineHost.Log.Any(l => l.Contains(s));
    /// <summary>
    /// The expected coin text goes through the same formatter the home uses, so comparisons don't
    /// depend on number formatting.
    /// </summary>
    static string Coins(int n) => CoinEnglish.Ins.GetBankCoin(n);
    /// <summary>
    /// The extra half second lets the dismissal finish, so the next `Top` call sees the dialog
    /// underneath or null.
    /// </summary>
    static void Close(SnakeAct act) { Top(act).Dismiss(); EngineHost.Advance(0.5f); }

    [Fact]
    public void StartsOnTheHomeAndBackKeyAndModesLeadFromIt()
    {
        var act = Home();
        Assert.True(act.home.gameObject.activeSelf && !act.theme.gameObject.activeSelf);
        Assert.True(EngineHost.Sounds.Contains(ResSnake.Ins.sMusicHall.name) && act.home.lblCoin.text == Coins(0));
        act.home.OnBtnTheme();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Advance(1);
        // The activity is read again after the one-second transition, and the rest of the test
        // uses that instance.
        act = SnakeAct.Ins;
        Assert.False(act.theme.gameObject.activeSelf);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.IsType<GameExitDlg>(Top(act));
        Close(act);
        act.home.OnBtnBattle();
        // Battle is locked while the player is below level 11, and the lock reports itself through
        // a toast.
        Assert.Equal("You need level 11 Battle mode unlocking.", Toast());
        Application.internetReachability = NetworkReachability.NotReachable;
        // A fresh player is level 1, and each `LvlExp` entry is the cost of one level. The sum of
        // the first ten entries is therefore exactly enough for level 11, which the label check
        // below confirms.
        StorageSnake.AddGameExp(SnakeConfig.LvlExp.Take(10).Sum());
        act.home.OnBtnEndless();
        // With the network off and the level now high enough, any toast shown is not the level
        // lock.
        Assert.DoesNotContain("level", Toast());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        act.PopUpUI(ResSnake.Ins.laySetting).OnBackPressed();
        // The settings layer is opened and closed only so the home refreshes; after half a second
        // the level label shows the new level.
        EngineHost.Advance(0.5f);
        Assert.Equal("11", act.home.lblLvl.text);
        act.home.OnBtnTiming();
        EngineHost.Advance(1);
        Assert.True(!act.home.gameObject.activeSelf && act.game.status == GameStatus.Playing && SnakeData.Ins.mode == PlayMode.Timing);
        // Exactly two round starts are expected: one from the endless press and one from the
        // timing press.
        Assert.Equal(2, EngineHost.Log.Count(l => l.Contains("GameStart")));
    }

    [Fact]
    public void HomeInfoShowsCoinsNickLevelAndButtons()
    {
        var h = Home().home;
        Assert.True(ResSnake.Ins.nicks.Contains("Chicken_Dog") && !ResSnake.Ins.nicks.Contains(""));
        StorageSnake.AddCoin(1234);
        StorageSnake.SetNick("Ann");
        SnakeData.Ins.LoadOwnInfo();
        StorageSnake.SetNoAd();
        // The task stored under index 3 is given a value that makes the task red point show; a
        // different value is stored below to hide it.
        StorageSnake.SetTaskItem(3, "-1|0");
        // `OnCreate` runs again so the home picks up the stored coins, nick and flags set above.
        h.OnCreate(SnakeAct.Ins);
        h.Show();
        Assert.Equal((Coins(1234), "Ann", "1"), (h.lblCoin.text, h.lblNick.text, h.lblLvl.text));
        Assert.True(!h.btnNoAd.activeSelf && h.btnWheel.activeSelf && h.taskRedP.gameObject.activeSelf);
        StorageSnake.SetWheelTap();
        StorageSnake.SetTaskItem(3, "-2|0");
        // Together with the wheel tap and the changed task value, this flag leaves both the wheel
        // button and the red point hidden.
        GlobalData.tmpSign = true;
        h.Show();
        Assert.False(h.btnWheel.activeSelf || h.taskRedP.gameObject.activeSelf);
    }

    [Fact]
    public void LevelCostsComeFromLvlExpAndClampToTheLast()
    {
        var h = Home().home;
        int[] c = SnakeConfig.LvlExp;
        int n = c.Length, sum = c.Sum(), last = c[^1];
        (int, float, float) At(int exp)
        {
            // `AddGameExp` only adds, so adding the difference from the stored total makes the
            // total exactly `exp`. The helper returns the level, the progress bar's x scale and
            // the flash marker's x position.
            StorageSnake.AddGameExp(exp - StorageSnake.GetGameExp());
            h.InfoUpdate();
            return (h.nowLvl, h.lvlProgress.transform.localScale.x, h.lvlProgress.transform.Find("flash").localPosition.x);
        }
        // Zero experience is level 1, so paying exactly `c[0]` reaches level 2 with an empty bar.
        Assert.Equal((2, 0f, 0f), At(c[0]));
        Assert.Equal((n + 1, 0f, 0f), At(sum));
        // Past the table, every further level costs the last entry. For example, with n = 10 and
        // last = 500, sum + 1000 pays for two more levels, so the level is 13.
        Assert.Equal((n + 3, 0f, 0f), At(sum + 2 * last));
        var (lvl, half, flash) = At(sum + last / 2);
        // Integer halving: with last = 7, the extra experience is 3 and the bar should sit at 3/7
        // of full. The flash marker must have moved right from 0.
        Assert.True(lvl == n + 1 && System.Math.Abs(half - last / 2 / (float)last) < 1e-4 && flash > 0);
    }

    [Fact]
    public void HomeButtonsOpenTheirLayersWithTheirEvents()
    {
        var act = Home();
        var h = act.home;
        StorageSnake.AddCoin(1500);
        var r = ResSnake.Ins;
        // Each entry gives the handler, the layer prefab it must open and the log event it must
        // write; the wheel's event is not checked.
        foreach (var (btn, lay, ev) in new (System.Action, GameObject, string)[] {
            (h.OnBtnCoin, r.layMarket, "HomeBtnCoinAdd"), (h.OnBtnMarket, r.layMarket, "HomeBtnMarket"),
            (h.OnBtnVideo, r.layVideoCoin, "HomeBtnVideoCoins"), (h.OnBtnInfo, r.layOwnInfo, "HomeBtnInfo"),
            (h.OnBtnSet, r.laySetting, "HomeBtnSetting"), (h.OnBtnSignIn, r.laySignIn, "HomeBtnSignIn"),
            (h.OnBtnTask, r.layTask, "HomeBtnTask"), (h.OnBtnWheel, r.layWheel, null) })
        {
            btn();
            // Instantiated dialogs carry the prefab name as a prefix, so the name is compared with
            // `StartsWith`.
            Assert.True(Top(act).name.StartsWith(lay.name) && (ev == null || Logged(ev)));
            Close(act);
        }
        // Opening and closing all these layers leaves the coin label at the stored amount.
        Assert.Equal(Coins(1500), h.lblCoin.text);
        h.OnBtnGiftPkg();
        // With no open package, the gift button opens no dialog.
        Assert.Null(Top(act));
        h.OnBtnRemove();
        h.OnBtnRank();
        // Only the purchase request is checked: the no-ad flag stays unset and its button stays
        // visible.
        Assert.True(Logged("PayBuyItem") && !StorageSnake.GetNoAd() && h.btnNoAd.activeSelf);
        Assert.True(Logged("SocialRankUpload") && Logged("SocialRankOpen") && Logged("HomeBtnRank"));
    }

    [Fact]
    public void OnlineChestCountsDownKeepsItsRewardWhileHiddenOpensAndTheNextFollows()
    {
        var act = Home();
        var oc = act.home.GetComponentInChildren<OnlineChest>();
        // At first the chest shows its first countdown interval, formatted as MM:SS.
        Assert.Equal(OnlineChest.DataTime[0].TimerToMMSS(), oc.lblTimer.text);
        oc.OnBtnChest();
        // Pressing the chest before the countdown ends opens nothing.
        Assert.Null(Top(act));
        EngineHost.Advance(OnlineChest.DataTime[0] + 0.1f);
        act.home.gameObject.SetActive(false);
        // Hiding and showing the home after the interval has passed must not lose the ready state;
        // an empty timer text means the chest is ready.
        act.home.gameObject.SetActive(true);
        Assert.Equal("", oc.lblTimer.text);
        oc.OnBtnChest();
        ((ChestDlg)Top(act)).OnBtnSkip();
        // Skipping closes the chest dialog without granting coins, and the chest stays ready for
        // another press.
        EngineHost.Advance(0.5f);
        Assert.True(Top(act) == null && StorageSnake.GetCoin() == 0);
        oc.OnBtnChest();
        var dlg = (ChestDlg)Top(act);
        dlg.OnBtnOpen();
        // Opening grants the first reward value as coins. The stored online-chest value must then
        // equal the second reward value.
        Assert.Equal((OnlineChest.DataReward[0], OnlineChest.DataReward[1]), (StorageSnake.GetCoin(), StorageSnake.GetOnlineChest()));
        Assert.True(Logged("HomeBtnOnlineChest") && Logged("OnlineChestOpen") && EngineHost.Sounds.Contains(ResSnake.Ins.sCoins.name));
        Assert.True(Top(act) is CollectDlg && !dlg.btnOpen.gameObject.activeSelf);
        EngineHost.Step();
        // One step later, the timer shows the second interval.
        Assert.Equal(OnlineChest.DataTime[1].TimerToMMSS(), oc.lblTimer.text);
    }

    [Fact]
    public void ChestMul2GivesTwiceAndCollectFliesRefusesBackAndClosesAll()
    {
        var act = Home();
        var oc = act.home.GetComponentInChildren<OnlineChest>();
        // A `RewardTime` of 1 makes the chest ready as soon as the home loads.
        OnlineChest.RewardTime = 1;
        oc.OnBtnChest();
        var chest = (ChestDlg)Top(act);
        chest.OnBtnMul2();
        int two = 2 * OnlineChest.DataReward[0];
        var c = (CollectDlg)Top(act);
        EngineHost.Advance(0.35f);
        // At 0.35 s the collect label still shows 0 coins, while the chest already shows the
        // doubled amount.
        Assert.Equal((Coins(0), two.ToString()), (c.lblCoin.text, chest.lblOpen.text));
        EngineHost.Advance(0.5f);
        // By 0.85 s, the label has counted up to the doubled reward and that amount is stored.
        Assert.True(c.lblCoin.text == Coins(two) && StorageSnake.GetCoin() == two && Logged("OnlineChestMul2"));
        act.CatchBackPressed();
        // The back key does not close the collect dialog.
        Assert.Same(c, Top(act));
        Close(act);
        // One close removes both the collect dialog and the chest dialog under it, and the home
        // label then shows the doubled coins.
        Assert.True(Top(act) == null && chest == null && act.home.lblCoin.text == Coins(two));
    }

    [Fact]
    public void GiftPackageOpensPopsCountsAndTurns()
    {
        var act = Home(plays: 6);
        var g = GiftPkgLogic.Ins;
        g.OnEnterHome();
        // Six stored plays are not enough to open the package.
        Assert.True(!g.isOpen && !g.btnGiftPkg.gameObject.activeSelf && Top(act) == null);
        StorageSnake.AddPlayNum();
        g.OnEnterHome();
        // The seventh play opens the package on entering the home, shows its button and picks the
        // first configured item; a dialog is popped as well.
        Assert.True(g.isOpen && g.btnGiftPkg.gameObject.activeSelf && g.item == g.config.items[0]);
        Close(act);
        Assert.Null(Top(act));
        StorageSnake.AddPlayNum(4);
        act.home.OnBtnGiftPkg();
        g.OnEnterHome();
        // The button's dialog and the popup from entering the home again are stacked, giving two
        // dialogs.
        Assert.Equal(2, act.DlgMgr.GetComponentsInChildren<UIDialog>().Length);
        EngineHost.Step();
        Assert.Equal(GiftPkgLogic.FormatTime((int)g.timeLast), g.btnGiftPkg.label.text);
        // Moving the server clock forward by the item's hours in milliseconds (for example, 2 h is
        // 7,200,000 ms) expires it on the next step. The package then turns to the second item.
        DateUtil.ServerDelta = g.item.time * 3600 * 1000L;
        EngineHost.Step();
        DateUtil.ServerDelta = 0;
        // A new `GiftPkgLogic` reads the open state back from storage.
        Assert.True(g.item == g.config.items[1] && new GameObject("again").AddComponent<GiftPkgLogic>().isOpen);
        Assert.Equal("03:04:05", GiftPkgLogic.FormatTime(3 * 3600 + 4 * 60 + 5));
        // Past one day, the three fields show days, hours and minutes, so 2 d 3 h 4 m 5 s becomes
        // "02:03:04".
        Assert.Equal("02:03:04", GiftPkgLogic.FormatTime(2 * 86400 + 3 * 3600 + 4 * 60 + 5));
    }

    [Fact]
    public void HomeSnakeBuildsItsBodyInTheSkinColourAndWanders()
    {
        Fresh();
        StorageSnake.SetCharacter("{\"color\":1}");
        SnakeWarExample.Scene.Load();
        var snake = SnakeAct.Ins.home.GetComponentInChildren<CharacterHome>();
        var parts = snake.GetComponentsInChildren<Renderer>();
        // The home snake has 20 renderers, and every one takes the colour at index 1 from the
        // stored character.
        Assert.True(parts.Length == 20 && parts.All(r => r.material.color == ResSnake.Ins.colors[1]));
        var p = snake.transform.position;
        EngineHost.Advance(10);
        var cfg = GameConfig.I;
        // `ClosestPoint` returns the point itself only when it is inside the bounds, so after
        // wandering for 10 s the snake must have moved and still be inside `mapMinMax`.
        Assert.True(p != snake.transform.position && cfg.mapMinMax.ClosestPoint(snake.transform.position) == snake.transform.position);
    }

    [Fact]
    public void VideoRewardCoinFliesToTheHomeLabel()
    {
        var act = Home();
        StorageSnake.AddCoin(100);
        UIParticle.OnVideoReward(5, Vector3.zero, null);
        EngineHost.Advance(1.5f);
        // Five reward units count as 10 coins each, so 100 + 50 gives a label of "150" with the N0
        // format.
        Assert.Equal($"{100 + 5 * 10:N0}", act.home.lblCoin.text);
    }
}
