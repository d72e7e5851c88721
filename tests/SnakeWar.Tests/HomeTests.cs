using System.IO;
using System.Linq;
using SnakeWar.Config;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SnakeWar.Tests;

public class HomeTests
{
    static T New<T>(string name, Component parent = null, bool off = false) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(!off);
        if (parent) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // Gives every empty Text, Image, Transform and GameObject field of c a child of that name, as the prefab holds it.
    static T Fill<T>(T c) where T : Component
    {
        foreach (var f in typeof(T).GetFields())
        {
            var t = f.FieldType;
            if (f.GetValue(c) != null || t != typeof(Text) && t != typeof(Image) && t != typeof(Transform) && t != typeof(GameObject)) continue;
            var g = new GameObject(f.Name, typeof(RectTransform), t == typeof(Text) ? t : typeof(Image));
            g.transform.SetParent(c.transform);
            f.SetValue(c, t == typeof(GameObject) ? g : t == typeof(Transform) ? g.transform : g.GetComponent(t));
        }
        return c;
    }

    static GameObject Dlg<T>(string name) where T : UIDialog
    {
        var p = EngineHost.NewPrefab(name);
        Fill(p.AddComponent<T>());
        var an = p.AddComponent<Animator>();
        an.AddState("AnimEnter", 0.2f, "OnShown");
        an.AddState("Exit", 0.1f, "OnAnimExit", 1);
        an.AddTransition(null, "Exit", "AnimExit", 1);
        return p;
    }

    static void Fresh()
    {
        EngineHost.Reset();
        PlayerPrefs.Path = Path.GetTempFileName();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        OnlineChest.RewardTime = 0;
    }

    // The home part of the scene by hand (resources, dialogs, coin pool, home, gift package). SnakeAct stays
    // disabled: its OnCreate (theme, game) runs on the example's scene.
    static SnakeAct Home(int plays = 0)
    {
        Fresh();
        StorageSnake.AddPlayNum(plays);
        New<Canvas>("Canvas");
        New<ToastMgr>("Toasts");
        New<SoundMgr>("Sound");
        var toast = Fill(EngineHost.NewPrefab("MsgToast").AddComponent<UIToast>());
        toast.canvas = toast.gameObject.AddComponent<CanvasGroup>();
        EngineHost.Register("MsgToast", toast.gameObject);
        var fx = EngineHost.NewPrefab("FxCoin");
        fx.AddComponent<Animator>().AddState("CoinFxSuc", 1f);
        EngineHost.Register("FxCoin", fx);
        New<MonoPools>("Pools");
        New<LanviVia.ValneniaBridge>("Bridge");
        var res = New<ResSnake>("Res", off: true);
        res.nickAsset = new TextAsset(" Ann \r\n\nBob\n");
        res.colors = new() { Color.white, Color.black };
        res.sCoins = new AudioClip { name = "coins" };
        foreach (var f in typeof(ResSnake).GetFields().Where(f => f.Name.StartsWith("lay")))
            f.SetValue(res, Dlg<UIDialog>(f.Name));
        res.layChest = Dlg<ChestDlg>("layChest");
        res.layCollect = Dlg<CollectDlg>("layCollect");
        res.gameObject.SetActive(true);
        var gift = New<GiftPkgLogic>("Gift");
        gift.config = ScriptableObject.CreateInstance<GiftConfig>();
        gift.config.items = new() { new GiftCfgItem { time = 1 }, new GiftCfgItem { time = 2 } };
        gift.btnGiftPkg = Fill(New<UIButton>("btnGiftPkg"));
        var act = New<SnakeAct>("SnakeAct");
        act.enabled = false;
        act.DlgMgr = New<Image>("DlgMgr", act).gameObject;
        act.uiParticle = act.transform;
        act.home = Fill(New<UIHome>("home", act));
        New<Image>("flash", act.home.lvlProgress);
        act.home.OnCreate(act);
        return act;
    }

    static UIDialog Top(SnakeAct act) => act.TopDialog();
    static string Toast() => ToastMgr.Instance.GetComponentInChildren<UIToast>().label.text;
    static bool Logged(string s) => EngineHost.Log.Any(l => l.Contains(s));
    static string Coins(int n) => CoinEnglish.Ins.GetBankCoin(n);
    static void Close(SnakeAct act) { Top(act).Dismiss(); EngineHost.Advance(0.5f); }

    [Fact]
    public void StartsOnTheHomeAndBackKeyAndModesLeadFromIt()
    {
        Fresh();
        SnakeWarExample.Scene.Load();
        var act = SnakeAct.Ins;
        Assert.True(act.home.gameObject.activeSelf && !act.theme.gameObject.activeSelf && act.foodPool != null && act.bodyPool != null);
        Assert.True(EngineHost.Sounds.Contains(ResSnake.Ins.sMusicHall.name) && act.home.lblCoin.text == Coins(0));
        act.home.OnBtnTheme();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Advance(1);
        Assert.False(act.theme.gameObject.activeSelf);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step();
        Assert.IsType<GameExitDlg>(Top(act));
        Close(act);
        act.home.OnBtnBattle();
        Assert.Equal("You need level 11 Battle mode unlocking.", Toast());
        Application.internetReachability = NetworkReachability.NotReachable;
        StorageSnake.AddGameExp(SnakeConfig.LvlExp.Take(10).Sum());
        act.home.OnBtnEndless();
        Assert.DoesNotContain("level", Toast());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        act.PopUpUI(ResSnake.Ins.laySetting).OnBackPressed();
        EngineHost.Advance(0.5f);
        Assert.Equal("11", act.home.lblLvl.text);
        act.home.OnBtnTiming();
        EngineHost.Advance(1);
        Assert.True(!act.home.gameObject.activeSelf && act.game.status == GameStatus.Playing && SnakeData.Ins.mold == PlayMold.Timing);
        Assert.Equal(2, EngineHost.Log.Count(l => l.Contains("GameStart")));
    }

    [Fact]
    public void HomeInfoShowsCoinsNickLevelAndButtons()
    {
        var h = Home().home;
        Assert.Equal(new[] { "Ann", "Bob" }, ResSnake.Ins.nicks);
        StorageSnake.AddCoin(1234);
        StorageSnake.SetNick("Ann");
        SnakeData.Ins.LoadOwnInfo();
        StorageSnake.SetNoAd();
        StorageSnake.SetTaskItem(3, "-1|0");
        h.OnCreate(SnakeAct.Ins);
        h.Show();
        Assert.Equal((Coins(1234), "Ann", "1"), (h.lblCoin.text, h.lblNick.text, h.lblLvl.text));
        Assert.True(!h.btnNoAd.activeSelf && h.btnWheel.activeSelf && h.taskRedP.gameObject.activeSelf);
        StorageSnake.SetWheelTap();
        StorageSnake.SetTaskItem(3, "-2|0");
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
            StorageSnake.AddGameExp(exp - StorageSnake.GetGameExp());
            h.InfoUpdate();
            return (h.nowLvl, h.lvlProgress.transform.localScale.x, h.lvlProgress.transform.Find("flash").localPosition.x);
        }
        Assert.Equal((2, 0f, 0f), At(c[0]));
        Assert.Equal((n + 1, 0f, 0f), At(sum));
        Assert.Equal((n + 3, 0f, 0f), At(sum + 2 * last));
        var (lvl, half, flash) = At(sum + last / 2);
        Assert.True(lvl == n + 1 && System.Math.Abs(half - last / 2 / (float)last) < 1e-4 && flash > 0);
    }

    [Fact]
    public void HomeButtonsOpenTheirLayersWithTheirEvents()
    {
        var act = Home();
        var h = act.home;
        StorageSnake.AddCoin(1500);
        foreach (var (btn, lay, ev) in new (System.Action, string, string)[] {
            (h.OnBtnCoin, "layMarket", "HomeBtnCoinAdd"), (h.OnBtnMarket, "layMarket", "HomeBtnMarket"),
            (h.OnBtnVideo, "layVideoCoin", "HomeBtnVideoCoins"), (h.OnBtnInfo, "layOwnInfo", "HomeBtnInfo"),
            (h.OnBtnSet, "laySetting", "HomeBtnSetting"), (h.OnBtnSignIn, "laySignIn", "HomeBtnSignIn"),
            (h.OnBtnTask, "layTask", "HomeBtnTask"), (h.OnBtnWheel, "layWheel", "layWheel") })
        {
            btn();
            Assert.True(Top(act).name.StartsWith(lay) && (Logged(ev) || ev == lay));
            Close(act);
        }
        Assert.Equal(Coins(1500), h.lblCoin.text);
        h.OnBtnGiftPkg();
        Assert.Null(Top(act));
        h.OnBtnRemove();
        h.OnBtnRank();
        Assert.True(Logged("PayBuyItem") && !StorageSnake.GetNoAd() && h.btnNoAd.activeSelf);
        Assert.True(Logged("SocialRankUpload") && Logged("SocialRankOpen") && Logged("HomeBtnRank"));
    }

    [Fact]
    public void OnlineChestCountsDownOpensAndTheNextFollows()
    {
        var act = Home();
        var oc = Fill(New<OnlineChest>("chest", act.home));
        EngineHost.Step();
        Assert.Equal(OnlineChest.DataTime[0].TimerToMMSS(), oc.lblTimer.text);
        oc.OnBtnChest();
        Assert.Null(Top(act));
        EngineHost.Advance(OnlineChest.DataTime[0] + 0.1f);
        Assert.Equal("", oc.lblTimer.text);
        oc.OnBtnChest();
        ((ChestDlg)Top(act)).OnBtnSkip();
        EngineHost.Advance(0.5f);
        Assert.True(Top(act) == null && StorageSnake.GetCoin() == 0);
        oc.OnBtnChest();
        var dlg = (ChestDlg)Top(act);
        dlg.OnBtnOpen();
        Assert.Equal((OnlineChest.DataReward[0], OnlineChest.DataReward[1]), (StorageSnake.GetCoin(), StorageSnake.GetOnlineChest()));
        Assert.True(Logged("HomeBtnOnlineChest") && Logged("OnlineChestOpen") && EngineHost.Sounds.Contains("coins"));
        Assert.True(Top(act) is CollectDlg && !dlg.btnOpen.gameObject.activeSelf);
        EngineHost.Step();
        Assert.Equal(OnlineChest.DataTime[1].TimerToMMSS(), oc.lblTimer.text);
    }

    [Fact]
    public void ChestMul2GivesTwiceAndCollectFliesRefusesBackAndClosesAll()
    {
        var act = Home();
        var oc = Fill(New<OnlineChest>("chest", act.home));
        OnlineChest.RewardTime = 1;
        oc.OnBtnChest();
        var chest = (ChestDlg)Top(act);
        chest.OnBtnMul2();
        int two = 2 * OnlineChest.DataReward[0];
        var c = (CollectDlg)Top(act);
        EngineHost.Advance(0.25f);
        Assert.Equal((Coins(0), two.ToString()), (c.lblCoin.text, chest.lblOpen.text));
        EngineHost.Advance(0.5f);
        Assert.True(c.lblCoin.text == Coins(two) && StorageSnake.GetCoin() == two && Logged("OnlineChestMul2"));
        act.CatchBackPressed();
        Assert.Same(c, Top(act));
        Close(act);
        Assert.True(Top(act) == null && chest == null && act.home.lblCoin.text == Coins(two));
    }

    [Fact]
    public void GiftPackageOpensPopsCountsAndTurns()
    {
        var act = Home(plays: 6);
        var g = GiftPkgLogic.Ins;
        g.OnEnterHome();
        Assert.True(!g.isOpen && !g.btnGiftPkg.gameObject.activeSelf && Top(act) == null);
        StorageSnake.AddPlayNum();
        g.OnEnterHome();
        Assert.True(g.isOpen && g.btnGiftPkg.gameObject.activeSelf && g.item == g.config.items[0]);
        Close(act);
        Assert.Null(Top(act));
        StorageSnake.AddPlayNum(4);
        act.home.OnBtnGiftPkg();
        g.OnEnterHome();
        Assert.Equal(2, act.DlgMgr.GetComponentsInChildren<UIDialog>().Length);
        EngineHost.Step();
        Assert.Equal(GiftPkgLogic.FormatTime((int)g.timeLast), g.btnGiftPkg.label.text);
        DateUtil.ServerDelta = 3600 * 1000L;
        EngineHost.Step();
        DateUtil.ServerDelta = 0;
        Assert.True(g.item == g.config.items[1] && New<GiftPkgLogic>("again").isOpen);
        Assert.Equal("03:04:05", GiftPkgLogic.FormatTime(3 * 3600 + 4 * 60 + 5));
        Assert.Equal("23:59:59", GiftPkgLogic.FormatTime(86399));
        Assert.Equal("02:03:04", GiftPkgLogic.FormatTime(2 * 86400 + 3 * 3600 + 4 * 60 + 5));
    }

    [Fact]
    public void HomeSnakeBuildsItsBodyInTheSkinColourAndWanders()
    {
        Home();
        var cfg = New<GameConfig>("cfg");
        var body = EngineHost.NewPrefab("body");
        body.AddComponent<SpriteRenderer>();
        cfg.skinConfigs = new() { new SkinCfg { body = body } };
        cfg.mapMinMax = new Bounds(Vector3.zero, new Vector3(40, 10, 40));
        SnakeGame.mySkin = new SnakeSkin { currentColorIndex = 1 };
        var snake = New<CharacterHome>("snake");
        EngineHost.Step();
        var parts = snake.GetComponentsInChildren<Renderer>();
        Assert.True(parts.Length == 20 && parts.All(r => r.material.color == Color.black));
        var p = snake.transform.position;
        EngineHost.Advance(10);
        Assert.True(p != snake.transform.position && cfg.mapMinMax.ClosestPoint(snake.transform.position) == snake.transform.position);
    }

    [Fact]
    public void VideoRewardCoinFliesToTheHomeLabel()
    {
        var act = Home();
        StorageSnake.AddCoin(100);
        UIParticle.OnVideoReward(5, Vector3.zero, null);
        EngineHost.Advance(1.5f);
        Assert.Equal($"{100 + 5 * 10:N0}", act.home.lblCoin.text);
    }
}
