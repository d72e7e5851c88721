/*
 * Tests the theme (skin picker) screen by loading the example scene, opening the theme from the
 * home screen and driving its buttons and toggles. Open gives every test the same start: a reset
 * engine host, a fresh PlayerPrefs file, an optional stored skin JSON and 70 extra coins, then one
 * engine step after the theme button. The small helpers read the preview's body images, the stored
 * skin parsed back from JSON, the index of whichever toggle or object is on, and the coin text as
 * the game formats it. Timed effects are checked by advancing the engine clock.
 */
using System.IO;
using LitJson;
using SnakeWarExample;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SnakeWar.Tests;

public class ThemeTests
{
    // A start on the example's scene (optionally with a stored character), then the home opens the theme.
    static UITheme Open(string character = null)
    {
        EngineHost.Reset();
        // A new temp file per call keeps stored coins and skins from one test out of the next.
        PlayerPrefs.Path = Path.GetTempFileName();
        if (character != null) StorageSnake.SetCharacter(character);
        // Coins are stored before Scene.Load, so the coin label shown on open must already include
        // them.
        StorageSnake.AddCoin(70);
        Scene.Load();
        SnakeAct.Ins.home.OnBtnTheme();
        // The tests rely on this single step after OnBtnTheme to have the theme filled in before
        // they read it.
        EngineHost.Step();
        return SnakeAct.Ins.theme;
    }

    /// <summary>
    /// Child i of the preview character is read as an Image, so index 2 is the body tinted by color
    /// 2 in the tests below.
    /// </summary>
    static Image Body(UITheme t, int i) => t.character.transform.GetChild(i).GetComponent<Image>();
    static SnakeSkin Stored() => SnakeSkin.FromJson(JsonMapper.ToObject(StorageSnake.GetCharacter()));
    /// <summary>
    /// Returns the index of the first toggle that is on, or of the first active object for
    /// non-toggles, and -1 when none is. For example, with tg1 off and tg2 on it returns 1.
    /// </summary>
    static int On(params Component[] a) => System.Array.FindIndex(a, x => x is Toggle g ? g.isOn : x.gameObject.activeSelf);
    static string Coins() => CoinEnglish.Ins.GetBankCoin(StorageSnake.GetCoin());

    [Fact]
    public void OpenShowsCoinsStoredSkinAndMovingPreview()
    {
        // The stored JSON picks eye 1 and color 2, so color toggle 2 and face toggle 1 must be the
        // ones switched on.
        var t = Open("{\"eye\":1,\"color\":2,\"colors\":[5,4,3]}");
        Assert.Equal(Coins(), t.lblCoin.label.text);
        Assert.Equal((2, 1), (On(t.colors), On(t.faces)));
        // After half a second the preview shows the stored color and eye; one more step must then
        // change the body's scale, which shows the preview is animating.
        EngineHost.Advance(0.5f);
        Assert.Equal((ResSnake.Ins.colors[2], ResSnake.Ins.eyes[1]), (Body(t, 2).color, t.character.eye.sprite));
        var before = Body(t, 2).transform.localScale;
        EngineHost.Step();
        Assert.NotEqual(before, Body(t, 2).transform.localScale);
    }

    [Fact]
    public void ChoiceShowsInPreviewRevokeUndoesBuyKeeps()
    {
        var t = Open();
        t.OnBtnRight(); t.OnBtnRight();
        t.colors[1].isOn = true;
        Assert.Equal((ResSnake.Ins.colors[1], true), (Body(t, 1).color, t.btnBuy.gameObject.activeSelf));
        // Revoke puts the color choice back to index 0 and hides the buy button again; the same
        // holds for faces below.
        t.OnBtnRevoke();
        Assert.Equal((0, false), (On(t.colors), t.btnBuy.gameObject.activeSelf));
        t.OnBtnLeft(); t.OnBtnLeft();
        t.faces[2].isOn = true;
        Assert.Same(ResSnake.Ins.eyes[2], t.character.eye.sprite);
        t.OnBtnRevoke();
        Assert.Equal((0, ResSnake.Ins.eyes[0]), (On(t.faces), t.character.eye.sprite));
        t.colors[1].isOn = true;
        t.OnBtnBuy();
        // A second after buying, the chosen color index 1 is in storage and the theme is closed.
        EngineHost.Advance(1);
        Assert.Equal((1, false), (Stored().currentColorIndex, SnakeAct.Ins.theme.gameObject.activeSelf));
    }

    [Fact]
    public void RevokeHidesEveryAddedBody()
    {
        var t = Open();
        t.character.AddColor(2);
        t.character.AddColor(3);
        // A single revoke after two added colors must hide both added bodies, not only the last.
        t.character.RevokeColor();
        Assert.False(Body(t, 2).gameObject.activeSelf || Body(t, 3).gameObject.activeSelf);
    }

    [Fact]
    public void BackReloadsTheSceneWithTheSkinForHomeSnakeGameAndTheme()
    {
        var t = Open();
        t.colors[2].isOn = true;
        t.faces[1].isOn = true;
        StorageSnake.AddCoin(5);
        t.OnBtnBack();
        // Back does not close the theme at once; only after a second is the scene reloaded.
        Assert.True(t.gameObject.activeSelf);
        EngineHost.Advance(1);
        var act = SnakeAct.Ins;
        // The 5 coins added while the theme was open must show on the reloaded home label.
        Assert.Equal((false, Coins()), (act.theme.gameObject.activeSelf, act.home.lblCoin.text));
        Assert.Equal((2, 1), (SnakeGame.mySkin.currentColorIndex, SnakeGame.mySkin.eye));
        Assert.Equal((2, 1), (On(act.theme.colors), On(act.theme.faces)));
        // Every renderer of the home character must use color 2 chosen before Back.
        Assert.All(act.home.GetComponentInChildren<CharacterHome>().GetComponentsInChildren<Renderer>(), r => Assert.Equal(ResSnake.Ins.colors[2], r.material.color));
    }

    [Fact]
    public void CoinOpensModelVideoPaysCoins()
    {
        var t = Open();
        t.OnBtnCoin();
        Assert.True(t.layModel.gameObject.activeSelf);
        int coins = StorageSnake.GetCoin();
        t.OnBtnVideo();
        // After two seconds the video reward of 100 coins is in storage and on both the theme and
        // home coin labels.
        EngineHost.Advance(2);
        string now = CoinEnglish.Ins.GetBankCoin(coins + 100);
        Assert.Equal((coins + 100, now, now), (StorageSnake.GetCoin(), t.lblCoin.label.text, SnakeAct.Ins.home.lblCoin.text));
    }

    [Fact]
    public void PagesStepAndStopAtEnds()
    {
        var t = Open();
        (int, int) At() => (On(t.tg1, t.tg2, t.tg3), On(t.page1, t.page2, t.page3));
        // Left on the first page changes nothing, and right past the third page stays on the
        // third.
        t.OnBtnLeft();
        Assert.Equal((0, 0), At());
        t.OnBtnRight();
        Assert.Equal((1, 1), At());
        t.OnBtnRight(); t.OnBtnRight();
        Assert.Equal((2, 2), At());
    }

    [Fact]
    public void JsonLeavesDefaultsOutAndRoundTrips()
    {
        // A default skin writes no keys at all.
        Assert.Equal("{}", new SnakeSkin().ToJson());
        // A bare JSON array is read as the colors list and written back under "colors".
        var d = SnakeSkin.FromJson(JsonMapper.ToObject("[140,141,142]"));
        Assert.Equal("{\"colors\":[140,141,142]}", d.ToJson());
        string json = new SnakeSkin { eye = 2, currentColorIndex = 3, colors = new(), nodes = new() { "a" } }.ToJson();
        // Mouth is left at its default here, so its key must not appear, and reading the JSON back
        // must write the same text.
        Assert.DoesNotContain("mouth", json);
        Assert.Equal(json, SnakeSkin.FromJson(JsonMapper.ToObject(json)).ToJson());
    }
}
