/*
 * Exercises the app framework on the engine host. Tiny subclasses count back presses, dialog shows
 * and orientation turns, and helpers build each fixture. The tests drive frames and time with
 * Step, Advance, PressKey and Focus, and check dialogs, toasts, buttons, sound, storage, posted
 * work, JSON and time helpers, and screen fitting at chosen moments. Most tests first call Fresh,
 * since the scene and PlayerPrefs are global and would otherwise carry objects and saved values
 * from one test into the next.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AppBase.UI;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

namespace SnakeWar.Tests;

/// <summary>
/// Counts OnBackPressed calls instead of acting on them; the dialog tests read backs to see when
/// closing a dialog has reached the activity.
/// </summary>
public class Act : Activity
{
    public int backs;
    public override void OnBackPressed(bool sound = true) => backs++;
}

public class Dlg : UIDialog
{
    public int shown;
    public override void OnShown() => shown++;
}

/// <summary>
/// Exposes the Selected state, which pointer events on Selectable never enter.
/// </summary>
public class SelButton : UIButton
{
    public void Selected() => DoStateTransition(SelectionState.Selected, false);
}

public class OrientApp : GameApp
{
    public int turns;
    protected override IEnumerator OnOrientationChange() { turns++; yield break; }
}

public class FrameworkTests
{
    /// <summary>
    /// Each call points PlayerPrefs at a new empty temporary file, so values saved by an earlier
    /// test are not read back.
    /// </summary>
    internal static void Fresh()
    {
        Reset();
        PlayerPrefs.Path = Path.GetTempFileName();
    }

    /// <summary>
    /// The object is named after the component type and is parented only when a parent is given.
    /// </summary>
    internal static T New<T>(Component parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        if (parent) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static Act NewAct(bool app = true)
    {
        if (app) New<GameApp>();
        var act = New<Act>();
        // Dialogs opened by PopUpUI end up under this object, as the first dialog test asserts.
        act.DlgMgr = new GameObject("DlgMgr", typeof(RectTransform));
        return act;
    }

    // The scene's dialog prefabs: an enter state whose end calls OnShown, an exit state (AnimExit 1) calling OnAnimExit(1).
    static GameObject Prefab<T>(bool animated = false) where T : Component
    {
        var p = NewPrefab(typeof(T).Name);
        p.AddComponent<T>();
        // Without an animator a dialog shows and closes at once; with one, the Enter state lasts
        // 0.3 s and the Exit state 0.2 s.
        if (!animated) return p;
        var an = p.AddComponent<Animator>();
        an.AddState("Enter", 0.3f, "OnShown");
        an.AddState("Exit", 0.2f, "OnAnimExit", 1);
        an.AddTransition(null, "Exit", "AnimExit", 1);
        return p;
    }

    [Fact]
    public void DialogOpensAndClosesWithoutAnimator()
    {
        Fresh();
        var act = NewAct();
        var dlg = (Dlg)act.PopUpUI(Prefab<Dlg>());
        Assert.True(dlg.IsShowing && dlg.shown == 1 && dlg.Context == act && dlg.transform.parent == act.DlgMgr.transform);
        // With canceledOnOutside still false, a background click leaves the dialog open.
        dlg.SendMessage("OnBGClick");
        Assert.True(dlg.gameObject.activeSelf);
        dlg.canceledOnOutside = true;
        dlg.SendMessage("OnBGClick");
        // The dialog is hidden at once, but backs is still 0: the activity's back handling and the
        // destruction of the dialog only show up after the next Step.
        Assert.True(!dlg.gameObject.activeSelf && act.backs == 0);
        Step();
        Assert.True(act.backs == 1 && dlg == null);
    }

    [Fact]
    public void DialogWithAnimatorShowsAndExitsByItsStates()
    {
        Fresh();
        var act = NewAct();
        var dlg = (Dlg)act.PopUpUI(Prefab<Dlg>(true));
        // Each pass shows the dialog (the first by PopUpUI), then checks shown at 0.25 s, before
        // the 0.3 s Enter state ends, and again at 0.35 s, after it ends.
        for (int i = 0; i < 2; i++)
        {
            if (i > 0) dlg.Show();
            Advance(0.25f);
            Assert.Equal(i, dlg.shown);
            Advance(0.1f);
            Assert.Equal(i + 1, dlg.shown);
        }
        dlg.Dismiss();
        // Dismiss leaves the dialog active while the 0.2 s Exit state plays; after 0.3 s it is
        // destroyed and one back press reaches the activity.
        Assert.True(dlg.gameObject.activeSelf);
        Advance(0.3f);
        Assert.True(act.backs == 1 && dlg == null);
    }

    [Fact]
    public void BackKeyGoesToTheTopDialogAndCollectRefuses()
    {
        Fresh();
        var act = NewAct();
        var low = act.PopUpUI(Prefab<Dlg>());
        var top = act.PopUpUI(Prefab<Dlg>());
        PressKey(KeyCode.Escape);
        // Two frames are stepped after the key press; only the top dialog closes, so the lower one
        // becomes TopDialog.
        Step(2);
        Assert.True(top == null && act.TopDialog() == low);
        var collect = act.PopUpUI(Prefab<CollectDlg>(true));
        PressKey(KeyCode.Escape);
        Step(2);
        // The back key must neither close the collect dialog nor reach the dialog under it.
        Assert.True(act.TopDialog() == collect && low.gameObject.activeSelf);
    }

    [Fact]
    public void CollectDismissesOnceAndClosesAllDialogs()
    {
        Fresh();
        var act = NewAct(false);
        var low = act.PopUpUI(Prefab<Dlg>());
        var collect = act.PopUpUI(Prefab<CollectDlg>(true));
        // With the animator off, closing must finish within one Step.
        collect.animator.enabled = false;
        collect.Dismiss();
        collect.Dismiss();
        Step();
        // Two Dismiss calls still give exactly one back press, and the lower dialog is closed
        // along with the collect dialog.
        Assert.True(act.backs == 1 && low == null && collect == null);
    }

    [Fact]
    public void ToastRisesFadesAndIsReusedOrCancelled()
    {
        Fresh();
        New<ToastMgr>();
        var p = NewPrefab("MsgToast");
        var ui = p.AddComponent<UIToast>();
        ui.canvas = p.AddComponent<CanvasGroup>();
        ui.label = New<Text>(ui);
        // The toast prefab is registered under the name ToastUtil looks up.
        Register("MsgToast", p);
        ToastUtil.Show("  hi ");
        ToastUtil.Show(" again ");
        // The second Show reuses the single toast and trims its text, so exactly one UIToast holds
        // "again".
        var toast = ToastMgr.Instance.GetComponentsInChildren<UIToast>().Single();
        Assert.Equal("again", toast.label.text);
        Advance(1f);
        // At 1 s the toast has risen, is partly faded and its tween is still running; by 2.1 s it
        // has been destroyed.
        Assert.True(toast.transform.localPosition.y > 0 && toast.canvas.alpha is > 0 and < 1 && toast.tween != null);
        Advance(1.1f);
        Assert.True(toast == null);
        ToastUtil.Show("x");
        Step();
        // Cancel removes a toast that is still showing.
        ToastUtil.Cancel();
        Step();
        Assert.Empty(ToastMgr.Instance.GetComponentsInChildren<UIToast>());
    }

    [Fact]
    public void ButtonRecoloursItsItemsAndClicks()
    {
        Fresh();
        // The default click sound is named "menu" so it can be told apart from the button's own
        // clip at the end.
        New<ResAssets>().sMenu = new AudioClip { name = "menu" };
        var b = New<SelButton>();
        var item = New<Image>(b);
        b.items.Add(item);
        var cb = b.colors;
        cb.pressedColor = Color.black;
        b.colors = cb;
        b.OnPointerDown(new PointerEventData());
        // Right after pointer down the item is partway from white toward black; after 0.2 s, past
        // the 0.1 s fadeDuration of the default colours, it is fully black.
        Assert.Equal(new Color(0xAF / 255f, 0xAF / 255f, 0xAF / 255f), item.color);
        Advance(0.2f);
        Assert.Equal(Color.black, item.color);
        // Even with transition None, the Selected state still recolours the items after one Step.
        b.transition = Selectable.Transition.None;
        b.Selected();
        Step();
        Assert.Equal(cb.selectedColor, item.color);
        b.OnPointerUp(new PointerEventData());
        // After release and with interaction turned off, the test expects normalColor on the
        // items.
        b.interactable = false;
        Step();
        Assert.Equal(cb.normalColor, item.color);
        New<GameApp>();
        b.interactable = b.isSound = true;
        // Of all the presses, only the two made after GameApp exists and isSound is set add
        // sounds: first the shared menu clip, then the button's own clip once it is set.
        b.OnPointerDown(new PointerEventData());
        b.clip = new AudioClip { name = "own" };
        b.OnPointerDown(new PointerEventData());
        Assert.Equal(new[] { "menu", "own" }, Sounds);
    }

    [Fact]
    public void SoundAndMusicPlayWithVolumesAndMute()
    {
        Fresh();
        New<SoundMgr>();
        var got = new List<SoundType>();
        SoundMgr.OnMusicVolChangeCB = SoundMgr.OnSoundVolChangeCB = got.Add;
        SoundMgr.MusicPlay(false, "hall");
        // Playing the same clip again without force adds no new sound; the forced third call
        // restarts it. Three calls therefore give two "hall" entries.
        SoundMgr.MusicPlay(false, SoundMgr.sMusic2D.clip);
        Assert.True(SoundMgr.isMusicPlaying && SoundMgr.sMusic2D.loop);
        SoundMgr.MusicPlay(true, SoundMgr.sMusic2D.clip);
        Assert.Equal(new[] { "hall", "hall" }, Sounds);
        // A music volume of 0.01 mutes the music source and 0.02 does not; MuteSound turns true
        // only once sound is at 0.01 and music is at 0.
        SoundMgr.MusicVol = 0.01f;
        Assert.True(SoundMgr.sMusic2D.mute);
        SoundMgr.MusicVol = 0.02f;
        Assert.False(SoundMgr.sMusic2D.mute || SoundMgr.MuteSound);
        SoundMgr.SoundVol = 0.01f;
        SoundMgr.MusicVol = 0;
        Assert.True(SoundMgr.MuteSound);
        // Each volume assignment reports its type once, in order: two music changes, one sound
        // change, then music again.
        Assert.Equal(new[] { SoundType.Music, SoundType.Music, SoundType.Sound, SoundType.Music }, got);
        var clip = SoundMgr.GetAudioClip("eat");
        // Sound volume is still 0.01 here, and the count of 2 at 0.4 s shows this play added
        // nothing.
        SoundMgr.SoundPlay2D(clip);
        SoundMgr.SoundVol = SoundMgr.MusicVol = 1;
        // The callbacks are static and would otherwise keep appending to this test's list in later
        // tests.
        SoundMgr.OnMusicVolChangeCB = SoundMgr.OnSoundVolChangeCB = null;
        SoundMgr.SoundPlayDelay(clip, 0.5f);
        var audio = New<MonoAudio>();
        audio.audioSrc = audio.gameObject.AddComponent<AudioSource>();
        audio.audioSrc.clip = clip;
        audio.PlayAudio(0.7f);
        Advance(0.4f);
        Assert.Equal(2, Sounds.Count);
        Advance(0.4f);
        // The delayed play fires at 0.5 s and PlayAudio at 0.7 s, so both "eat" entries appear
        // only after the second 0.4 s step, at 0.8 s.
        Assert.Equal(new[] { "hall", "hall", "eat", "eat" }, Sounds);
    }

    [Fact]
    public void VolumesScaleEffectsAndMusicAndSourcesRenewAfterAReload()
    {
        Fresh();
        New<SoundMgr>();
        var clip = new AudioClip();
        SoundMgr.SoundPlay(clip);
        // The first manager is destroyed and a new one created, so the next SoundPlay must work
        // through the new manager's sources.
        Object.Destroy(SoundMgr.Instance.gameObject);
        Step();
        var mgr = New<SoundMgr>();
        SoundMgr.SoundPlay(clip);
        Advance(1.1f);
        SoundMgr.SoundVol = SoundMgr.MusicVol = 0.5f;
        SoundMgr.MusicPlay(false, "hall");
        SoundMgr.SoundPlay(clip, 1, 0.5f);
        // Music at MusicVol 0.5 plays at 0.5; the effect asks for 0.5 at SoundVol 0.5, giving 0.5
        // × 0.5 = 0.25.
        Assert.Equal(new[] { 0.5f, 0.25f }, mgr.GetComponentsInChildren<AudioSource>().Select(s => s.volume));
        SoundMgr.MusicPlay2D(clip, true, 0.5f);
        // Likewise 0.5 requested × MusicVol 0.5 = 0.25.
        Assert.Equal(0.25f, SoundMgr.sMusic2D.volume);
        // Volumes are static and are put back to 1 for the tests that follow.
        SoundMgr.SoundVol = SoundMgr.MusicVol = 1;
    }

    [Fact]
    public void StorageRoundTripsAndPersists()
    {
        Fresh();
        Assert.Equal(7, StorageSnake.SetMaxSurvival(7));
        StorageSnake.AddCoin(10);
        // AddCoin returns the new total: 10 + 5 = 15.
        Assert.Equal(15, StorageSnake.AddCoin(5));
        // Unset values read as their defaults: joystick on, and "0|0" for a task item.
        Assert.True(StorageSnake.GetOptJoystick() && StorageSnake.GetTaskItem(1) == "0|0");
        StorageSnake.SetOptJoystick(false);
        StorageSnake.SetNick("Ann");
        // 20000000000 is above int.MaxValue (2147483647), so this checks the sign-in time is kept
        // as a long.
        StorageSnake.SetSignInTime(20000000000L);
        StorageSnake.AddBotLvl(FoodId.Cake);
        Assert.Equal(2, StorageSnake.AddBotLvl(FoodId.Cake));
        // The test expects Cheese to read level 2 while characters holds an entry naming it; the
        // entry is cleared afterwards because the list is static.
        SnakeSkuConfig.characters.Add(new List<int> { 1, (int)FoodId.Cheese });
        Assert.Equal(2, StorageSnake.GetBotLvl(FoodId.Cheese));
        SnakeSkuConfig.characters.Clear();
        StorageSnake.SetWheelTap();
        Assert.Equal(0, StorageSnake.GetWheelTap());
        // With play_time moved 65 seconds into the past, GetWheelTap gives 2 instead of 0.
        Preference.Set("play_time", (int)DateUtil.CurrentSecondsI() - 65);
        Assert.Equal(2, StorageSnake.GetWheelTap());
        // The reads after reassigning Path must still see every value written above.
        PlayerPrefs.Path = PlayerPrefs.Path;
        Assert.True(StorageSnake.GetMaxSurvival() == 7 && StorageSnake.GetCoin() == 15);
        Assert.True(!StorageSnake.GetOptJoystick() && StorageSnake.GetNick() == "Ann" && StorageSnake.GetSignInTime() == 20000000000L);
    }

    [Fact]
    public void GameAppRunsPostedWorkInOrderAndHandlesFocusAndQuit()
    {
        Fresh();
        var app = New<OrientApp>();
        var order = new List<int>();
        // Post and PostDelayed run nothing at once; the two posts run in posting order on the next
        // Step, and the delayed one only after 0.5 s.
        app.PostDelayed(0.5f, () => order.Add(3));
        app.Post(() => order.Add(1));
        app.Post(() => order.Add(2));
        Assert.Empty(order);
        Step();
        Assert.Equal(new[] { 1, 2 }, order);
        Advance(0.5f);
        Assert.True(order.Count == 3 && app.turns == 1);
        var root = new GameObject("root");
        var child = New<Image>(root.transform);
        // Destroying the root also takes its child with it by the next Step.
        GameApp.Destroy(root);
        Step();
        Assert.True(root == null && child == null);
        Time.timeScale = 0;
        Focus(true);
        app.ExitGame();
        // After focus returns and ExitGame is called, timeScale is back at 1 and quitting has been
        // requested.
        Assert.True(Time.timeScale == 1 && QuitRequested);
    }

    [Fact]
    public void HelpersReadJsonFormatTimesAndCoins()
    {
        long ms = DateUtil.CurrentTimeMillis();
        // The helper's time may lag the system clock by up to a second but never run ahead of it.
        Assert.InRange(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - ms, 0, 1000);
        var o = JObject.Parse("{\"a\":3,\"s\":\"x\",\"d\":2.7,\"t\":\"9\",\"l\":[1,\"b\"]}");
        // 2.7 truncates to 2, the string "9" parses to 9, the non-numeric "x" and a missing key
        // give the supplied defaults.
        Assert.True(o.OptInt("d") == 2 && o.OptInt("t") == 9 && o.OptInt("s", -1) == -1 && o.OptInt("no", 4) == 4);
        // A number comes back as its text, and an array comes back as its JSON.
        Assert.True(o.OptString("a") == "3" && o.OptString("l") == "[1,\"b\"]" && o.OptString("no", "d") == "d");
        var l = o["l"];
        // An index past the end of the array, or an index used on an object, gives the default.
        Assert.True(l.OptString(1) == "b" && l.OptInt(5, 7) == 7 && o.OptInt(0, 8) == 8);
        l.Put(new JsonData(5));
        o.Put("n", new JsonData(1));
        // Put appends to an array and adds a new key at the end of an object, and key order is
        // kept in the output.
        Assert.Equal("{\"a\":3,\"s\":\"x\",\"d\":2.7,\"t\":\"9\",\"l\":[1,\"b\",5],\"n\":1}", o.ToJson());
        // Empty or null input parses to an empty object or array rather than failing.
        Assert.True(JObject.Parse("").IsObject && JArray.Parse(null).IsArray);
        // 125 s is "02:05"; the Chinese form drops a zero part, so 120 s gives minutes only and 5
        // s gives seconds only.
        Assert.True(125.TimerToMMSS() == "02:05" && 125.TimerToMMSSChar() == "2分5秒" && 120.TimerToMMSSChar() == "2分" && 5.TimerToMMSSChar() == "5秒");
        // The value is read as RGBA, so 0xFF0000FF is opaque red.
        Assert.Equal(new Color(1, 0, 0, 1), 0xFF0000FF.ToColor());
        Assert.Equal("1,234,567", CoinEnglish.Ins.GetBankCoin(1234567));
    }

    [Fact]
    public void SmallBehavioursHideDestroySpinAndFade()
    {
        Fresh();
        var hide = New<MonoActive>();
        hide.delay = 0.5f;
        hide.deFromEnable = true;
        hide.gameObject.SetActive(false);
        // Turning the object off and on again starts the 0.5 s hide countdown from enable; it is
        // still visible at 0.3 s and hidden by 0.9 s.
        hide.gameObject.SetActive(true);
        var gone = New<MonoDestroy>();
        gone.isAuto = true;
        gone.time = 0.5f;
        var spin = New<MonoRotate>();
        spin.speed = 1;
        var fade = New<UITransition>();
        fade.image = New<Image>(fade);
        fade.image.color = new Color(1, 1, 1, 0);
        var steps = new List<string>();
        fade.Show(() => steps.Add("hide"), () => steps.Add("show"), () => steps.Add("over"));
        // At 0.3 s the fade has reached full alpha and fired only its first callback; by 0.9 s it
        // is back at 0 and has fired all three in order.
        Advance(0.3f);
        Assert.True(hide.gameObject.activeSelf && gone != null && spin.transform.eulerAngles.x > 0 && fade.image.color.a == 1);
        Assert.Equal(new[] { "hide" }, steps);
        Advance(0.6f);
        Assert.True(!hide.gameObject.activeSelf && gone == null && fade.image.color.a == 0);
        Assert.Equal(new[] { "hide", "show", "over" }, steps);
    }

    [Fact]
    public void CamerasAndCanvasFitANarrowScreen()
    {
        Fresh();
        float aspect = (float)Screen.width / Screen.height, design = 1920f / 1080f;
        var root = new GameObject("cams");
        // The root stays inactive while the fitters are configured and activated only at the end,
        // so their startup code sees the final settings, including the private field width of 30
        // set by reflection.
        root.SetActive(false);
        var ortho = root.AddComponent<Camera>();
        var fit = root.AddComponent<CameraAdjustO>();
        typeof(CameraAdjustO).GetField("expectedFieldWidth", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fit, 30f);
        var persp = New<Camera>(root.transform);
        float tan0 = Mathf.Tan(persp.fieldOfView * Mathf.Deg2Rad / 2);
        var pf = persp.gameObject.AddComponent<CameraAdjustP>();
        fit.ManualWidth = pf.ManualWidth = 1920;
        fit.ManualHeight = pf.ManualHeight = 1080;
        var scaler = New<CanvasScaler>(root.transform);
        scaler.gameObject.AddComponent<CanvasAdjustM>();
        scaler.matchWidthOrHeight = 0.5f;
        root.SetActive(true);
        Step();
        // The orthographic camera keeps the 30-unit width on any aspect: orthographicSize equals
        // 30 / (2 × aspect).
        Assert.Equal(30f, 2 * ortho.orthographicSize * aspect, 3);
        // The perspective camera keeps the horizontal view of the 1920×1080 design: tan(fov/2) ×
        // aspect must equal the original tan × 1.778.
        Assert.Equal(tan0 * design, Mathf.Tan(persp.fieldOfView * Mathf.Deg2Rad / 2) * aspect, 3);
        // The test expects this screen to make the canvas scaler match width fully (0).
        Assert.Equal(0f, scaler.matchWidthOrHeight);
    }
}
