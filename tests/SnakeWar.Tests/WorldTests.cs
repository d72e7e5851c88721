/*
 * Builds a started round by hand and checks the food map, eating, refilling, corpse food, renders
 * and pooling. World registers named prefabs carrying renderers, then creates the pools, ResSnake,
 * SoundMgr, a SnakeAct with its RenderMap and a SnakeGame, and lays out the food field. The game's
 * millisecond clock SnakeGame.Now is moved by the tests themselves: World pushes it forward per
 * test and Wait advances it together with engine time. Shown makes a region visible and updates it
 * once so its foods get renders. Key turns a position into the "x_y" region key used by SnakeMap.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.EngineHost;

namespace SnakeWar.Tests;

public class WorldTests
{
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // The implicit bool of a Unity object means a parent is set only when one was passed.
        if (parent) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static GameObject P(string name)
    {
        // Registering the prefab under its own name lets the pools spawn it by that name.
        var p = NewPrefab(name);
        Register(name, p);
        return p;
    }

    static SpriteRenderer Sr(Component c) => Add<SpriteRenderer>("sr", c.transform);

    /// <summary>
    /// The component is added and wired while its object is inactive, so its activation runs only
    /// after the fields are set.
    /// </summary>
    static T Inactive<T>(System.Action<T> wire) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        wire(c);
        go.SetActive(true);
        return c;
    }

    // SnakeGame.Now: the game object is kept still, so the tests move the clock (always forward).
    static long clock = 1_000_000_000;

    static void Wait(float s)
    {
        // Game time moves by the same span in milliseconds as engine time, e.g. Wait(0.3f) adds
        // 300 to Now.
        SnakeGame.Now += (long)(s * 1000);
        Advance(s);
    }

    // What a started round holds: pooled prefabs, ResSnake, SoundMgr, SnakeAct with its map, SnakeGame, map laid out.
    static SnakeGame World()
    {
        Reset();
        PlayerPrefs.Path = Path.GetTempFileName();
        // Each World call moves the shared clock another 1,000,000 ms, so a new test never sees
        // game time go back.
        SnakeGame.Now = clock += 1_000_000;
        var f = P("Food").AddComponent<RenderFood>();
        f.sprite = Sr(f);
        f.bottle = Sr(f);
        var b = P("Body").AddComponent<RenderBody>();
        b.render = Sr(b);
        var h = P("Head").AddComponent<RenderHead>();
        h.render = Sr(h);
        h.eye = Sr(h);
        h.mouth = Sr(h);
        P("Shield").AddComponent<RenderShield>();
        P("DieBreath").AddComponent<RenderDieBreath>();
        Add<Text>("Score", P("FlyScore").transform);
        P("Clout");
        Add<MonoPools>("Pools");
        Inactive<ResSnake>(r =>
        {
            r.nickAsset = new TextAsset("a");
            (r.colors, r.eyes, r.mouths) = (new() { Color.black }, new() { new Sprite() }, new() { new Sprite() });
            (r.sFoodCandy, r.sFoodBottle, r.sCoins) = (new() { name = "candy" }, new() { name = "bottle" }, new() { name = "coin" });
        });
        Add<SoundMgr>("Sound");
        var act = Add<SnakeAct>("Act");
        // The act stays inactive while its map is wired.
        act.gameObject.SetActive(false);
        act.map = Add<RenderMap>("Map");
        act.map.bg = Sr(act.map);
        act.map.left = Sr(act.map);
        act.map.right = Sr(act.map);
        act.map.top = Sr(act.map);
        act.map.bottom = Sr(act.map);
        var game = Inactive<SnakeGame>(g =>
        {
            g.ui = new GameObject("ui").transform;
            g.Camera = Add<Camera>("Cam").gameObject.AddComponent<SnakeCamera>();
            g.flyScore = Add<SnakeGameUiFlyScore>("Fly");
            g.ctx = act;
        });
        game.gameObject.SetActive(false);
        // The player snake is built by hand, with its head pointing back to it, before
        // BuildPlayFood lays out the food field.
        game.character = new SnakeObj { isCharacter = true, skin = new SnakeSkin() };
        game.character.head.snake = game.character;
        game.BuildPlayFood();
        return game;
    }

    static SnakeRegion Shown(string key)
    {
        var reg = SnakeMap.Ins.regions[key];
        // Visible first, then one update, so the region's foods have renders when the caller reads
        // them.
        reg.SetVisible(true);
        reg.OnUpdate();
        return reg;
    }

    /// <summary>
    /// Corpse food in each region's bodies list counts as food too.
    /// </summary>
    static IEnumerable<SnakeFood> AllFood => SnakeMap.Ins.regions.Values.SelectMany(r => r.foods.Concat(r.bodies));

    [Fact]
    public void Job1_FoodField_LaidOutSplitIntoNeighbouringRegionsShownAndBreathing()
    {
        var game = World();
        Assert.True(RenderMap.Ins.right.transform.position.x > SnakeMap.MapRight && RenderMap.Ins.left.transform.position.x < SnakeMap.MapLeft);
        var m = SnakeMap.Ins.regions;
        // The map is a 4 by 4 grid with 1-based "x_y" keys; column 4 has no right neighbour and
        // row 4 no bottom one.
        Assert.Equal(16, m.Count);
        Assert.True(m["1_1"].right == m["2_1"] && m["1_1"].bottom == m["1_2"] && m["1_1"].bottomRight == m["2_2"]);
        Assert.True(m["4_1"].right == null && m["1_4"].bottom == null);
        Assert.Contains(AllFood, f => f.foodType == FoodType.Bottle && SnakeConfig.FoodBot.Contains(f.fid));
        Assert.Contains(AllFood, f => f.foodType == FoodType.Coin);
        foreach (var r in SnakeMap.Ins.regions)
            Assert.All(r.Value.foods, f => Assert.Equal(r.Key, Key(f.position)));
        var view = new List<string>();
        SnakeMap.Ins.GetCoverRegion(Vector2.zero, view, 10, 10);
        // A 10 by 10 view at the origin covers the four middle regions, while one at (999, 999)
        // yields only "4_1".
        Assert.Equal(new[] { "2_2", "2_3", "3_2", "3_3" }, view.OrderBy(k => k));
        view.Clear();
        SnakeMap.Ins.GetCoverRegion(new Vector2(999, 999), view, 10, 10);
        Assert.Equal(new[] { "4_1" }, view);
        var reg = Shown("3_3");
        Assert.All(reg.foods, f => Assert.Same(f, f.render.food));
        Assert.All(SnakeMap.Ins.regions["1_1"].foods, f => Assert.Null(f.render));
        var food = reg.foods.First(f => f.foodType == FoodType.Candy);
        Step();
        // Just after being shown, a candy is smaller than its scale times scaleMin.
        Assert.True(food.render.transform.localScale.x < food.scale * RenderFood.scaleMin);
        for (int i = 0; i < 60; i++)
        {
            reg.OnUpdate();
            Step();
            // FrameTime is in seconds and BornTime in milliseconds, hence the division; past birth
            // the scale must stay within 11% of the food's scale.
            if (i * FrameTime > RenderFood.BornTime / 1000f) Assert.InRange(food.render.transform.localScale.x, food.scale * 0.89f, food.scale * 1.11f);
        }
    }

    [Fact]
    public void RegionsAreBuiltOnceAndTheMapLaysOutAgain()
    {
        World();
        var reg = Shown("3_3");
        var n = reg.foods.Count;
        // Changing the border keeps the region visible, its food count and its renders.
        reg.SetBorder(0);
        Assert.True(reg.isVisible && n == reg.foods.Count + reg.bodies.Count && reg.foods.All(f => f.render != null));
        SnakeMap.Ins.ReInitMap();
        Assert.Equal(16, SnakeMap.Ins.regions.Count);
        // ReInitMap builds new region objects for the same 16 keys.
        Assert.NotSame(reg, SnakeMap.Ins.regions["3_3"]);
    }

    static string Key(Vector3 p)
    {
        RenderMap.Ins.GetRegionKey(p.x, p.y, out var x, out var y);
        // GetRegionKey gives 0-based indices, so x 2 and y 2 become "3_3".
        return $"{x + 1}_{y + 1}";
    }

    [Fact]
    public void Job2_EatOnce_PopSoundRemovedAndReplacedAfterFifthOfASecond()
    {
        var game = World();
        var reg = Shown("3_3");
        var food = reg.foods.First(f => f.foodType == FoodType.Candy);
        var pos = food.position;
        var n = reg.foods.Count;
        game.Camera.transform.position = pos;
        // The head is given a render from the pool before it eats.
        game.character.head.render = MonoPools.pools.SpawnSnakeBody(game.character.head, null);
        food.OnBeEat(game.character.head, true);
        Assert.Equal("1", MonoPools.pools.transform.Find("FlyScore").GetComponentInChildren<Text>().text);
        Wait(0.1f);
        // A second bite within 0.1 s plays no second sound and the food stays until 0.3 s in total
        // have passed.
        food.OnBeEat(game.character.head, true);
        Assert.Equal(new[] { "candy" }, Sounds);
        Assert.Contains(food, reg.foods);
        Wait(0.2f);
        Assert.DoesNotContain(food, reg.foods);
        Assert.False(SnakeMap.Ins.mapFood.ContainsKey(food.entityId));
        Assert.Equal(n, reg.foods.Count);
        // The eaten food is replaced by a fresh one of the same id at the same position, so the
        // count is unchanged.
        Assert.Contains(reg.foods, f => f.position == pos && f.fid == food.fid && !f.isBeEat);
        game.character.botMultiply5 = true;
        reg.foods.First(f => f.foodType == FoodType.Candy && !f.isBeEat).OnBeEat(game.character.head, true);
        // With botMultiply5 set, the flying score shows 5 instead of 1.
        Assert.Contains(MonoPools.pools.transform.GetComponentsInChildren<Text>(), t => t.text == "5");
    }

    [Fact]
    public void Job3_RegionsTopUpOnlyInViewAndDropDeadCorpseFood()
    {
        World();
        var hidden = SnakeMap.Ins.regions["1_1"];
        var before = hidden.foods.Count + hidden.bodies.Count;
        for (int i = 0; i < 5; i++) hidden.OnUpdate();
        // A hidden region keeps its count however often it updates.
        Assert.Equal(before, hidden.foods.Count + hidden.bodies.Count);
        var reg = Shown("3_3");
        foreach (var f in reg.foods.ToList())
        {
            // Each food is moved to another spot and eaten by a throwaway snake, so the region is
            // empty after 0.3 s.
            f.position = new Vector3(20, -20);
            f.OnBeEat(new SnakeObj().head, false);
        }
        Wait(0.3f);
        Assert.Empty(reg.foods);
        reg.OnUpdate();
        var full = reg.foods.Count;
        reg.OnUpdate();
        // One update fills the visible region and a second adds nothing more.
        Assert.True(full > 0 && full == reg.foods.Count);
        Assert.All(reg.foods, f => Assert.Same(f, f.render.food));
        var corpse = reg.NewFoodFromPool(FoodId.Cake, FoodType.DieBody, new Vector3(5, -5), true);
        corpse.isDead = true;
        reg.OnUpdate();
        // A corpse marked dead is dropped from bodies on the next update.
        Assert.DoesNotContain(corpse, reg.bodies);
    }

    [Fact]
    public void Job4_DeadSnakeBodiesBecomeCorpseFoodWhereTheyLay_PlayersOwnMarked()
    {
        var game = World();
        var reg = Shown("3_3");
        var me = game.character;
        // The region is chosen by position, not by the region called: (30, -10) lands in "4_3".
        var mine = reg.NewFoodFromPool(FoodId.Cake, FoodType.DieBody, new Vector3(30, -10), true, me.BuildIndex, 2f);
        var other = reg.NewFoodFromPool(FoodId.Cake, FoodType.DieBody, new Vector3(5, -5), true, me.BuildIndex + 1);
        Assert.Contains(mine, SnakeMap.Ins.regions["4_3"].bodies);
        Assert.Contains(other, reg.bodies);
        Assert.Equal(FoodType.DieBody, mine.foodType);
        var head = new SnakeObj().head;
        other.OnBeEat(head, false);
        Wait(0.3f);
        Assert.DoesNotContain(other, reg.bodies);
        Assert.DoesNotContain(AllFood, f => f.position == other.position);
        // The flag is set only once the player's own corpse, built with me.BuildIndex, has been
        // eaten.
        Assert.False(SnakeMap.Ins.isPlayerFoodDieBreathDone);
        mine.OnBeEat(head, false);
        Wait(0.3f);
        Assert.True(SnakeMap.Ins.isPlayerFoodDieBreathDone);
    }

    [Fact]
    public void Job5_RendersFollowTheirModels()
    {
        World();
        var skin = new SnakeSkin { sprite = new Sprite(), scale = Vector3.one * 2 };
        var snake = new SnakeObj { skin = skin };
        snake.head.snake = snake;
        var body = new SnakeBody { snake = snake, hasSkin = true, position = new Vector3(3, 4) };
        var r = MonoPools.pools.SpawnSnakeBody(body, skin);
        Assert.IsNotType<RenderHead>(r);
        Assert.Same(skin.sprite, r.render.sprite);
        Assert.Equal(skin.scale, r.render.transform.localScale);
        r.RenderUpdate(body);
        Assert.Equal(body.position, r.transform.position);
        var head = Assert.IsType<RenderHead>(MonoPools.pools.SpawnSnakeBody(snake.head, skin));
        head.isMoveBreath = true;
        BreathyController.Instance.breathyScale = Vector3.one * 1.5f;
        Advance(2f);
        BreathyController.Instance.breathyScale = Vector3.one;
        // The head's scale follows the 1.5 breathing scale applied during the two seconds.
        Assert.InRange(head.transform.localScale.x, 1.45f, 1.5f);
        snake.isShield = true;
        var shield = new SnakeShield(snake);
        shield.OnShowHide(true);
        snake.head.position = new Vector3(5, 5);
        Step();
        // The shield render follows the head after a step.
        Assert.Equal(snake.head.position, shield.render.transform.position);
        var sr = shield.render.gameObject;
        shield.DeSpawn();
        // DeSpawn both hides the render and clears the snake's shield flag.
        Assert.False(sr.activeSelf || snake.isShield);
        var reg = Shown("3_3");
        var corpse = reg.NewFoodFromPool(FoodId.Cake, FoodType.DieBody, new Vector3(5, -5), true);
        reg.OnUpdate();
        var glow = corpse.dieBreath;
        Step(2);
        // The corpse's glow follows its render.
        Assert.Equal(corpse.render.transform.position, glow.transform.position);
        reg.SetVisible(false);
        Step();
        Assert.False(glow.gameObject.activeSelf);
        // Hiding the region hides the glow after a step and takes the corpse's render away.
        Assert.Null(corpse.render);
    }

    [Fact]
    public void Job6_RendersAndModelsComeBackFromTheirPools()
    {
        World();
        var reg = Shown("3_3");
        var food = reg.foods[0];
        var render = food.render;
        reg.SetVisible(false);
        Assert.False(render.gameObject.activeSelf);
        // A hidden region's render goes back under the pool, inactive, and the next shown region
        // reuses it.
        Assert.Same(MonoPools.pools.transform, render.transform.parent);
        Shown("2_2");
        Assert.Contains(SnakeMap.Ins.regions["2_2"].foods, f => f.render == render);
        var gone = reg.foods[1];
        gone.position = new Vector3(20, -20);
        gone.OnBeEat(new SnakeObj().head, false);
        Wait(0.3f);
        Assert.True(gone.isStopUpdate);
        var next = reg.NewFoodFromPool(FoodId.Cake, FoodType.Candy, new Vector3(1, -1));
        // An eaten food stops updating and is the very object NewFoodFromPool hands out next, with
        // its flags reset.
        Assert.Same(gone, next);
        Assert.False(next.isDead || next.isBeEat || next.isStopUpdate);
    }

    [Fact]
    public void MonoPools_SpawnReusesParkedByNameAndRecyclesSceneObjectsAtStart()
    {
        World();
        var pools = MonoPools.Ins;
        var a = pools.Spawn("Clout");
        pools.DeSpawn(a);
        Assert.Same(a, pools.Spawn("Clout", null));
        Assert.True(a.activeSelf);
        // A parked object is reused once by name; a second spawn makes a new one.
        Assert.NotSame(a, pools.Spawn("Clout"));
        var go = new GameObject("Pools2");
        go.SetActive(false);
        var p2 = go.AddComponent<MonoPools>();
        var scene = new GameObject("Clout");
        // The private scene list is set by reflection while the object is inactive; two steps
        // after activation, the scene object is parked and handed out by Spawn.
        typeof(MonoPools).GetField("objList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(p2, new List<GameObject> { scene });
        go.SetActive(true);
        Step(2);
        Assert.False(scene.activeSelf);
        Assert.Same(scene, p2.Spawn("Clout"));
    }
}
