// The scene "SnakeWar" as the scene file and its prefabs would hold it: objects, components, wired fields
// and button handlers. Sprites, clips and materials are blank placeholders (no renderer here).
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using LanviVia;
using SnakeWar;
using AppBase.UI;
using SnakeWar.Config;
using UnityEngine;
using UnityEngine.UI;
using static SnakeWarExample.Build;

namespace SnakeWarExample
{
    /// <summary>
    /// Builds the whole scene tree in code. Roots keeps the parentless objects in creation order;
    /// Shell.Find searches them by name and Shell.Screen prints them in that order.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Shared sizes that keep separate builders in step. Colors sizes the six-entry
        /// ResSnake.colors list, the theme color toggles and the character bodies. Faces sizes the
        /// eye and mouth sprite lists and the face toggles. Avatars sizes act.avatar and the theme
        /// bot items.
        /// </summary>
        public const int Colors = 6, Faces = 6, Avatars = 10;
        /// <summary>
        /// Filled only by Root and cleared at the start of Build. Since Find takes the first root
        /// with a matching name, a stale entry left from an earlier build could shadow a new one.
        /// </summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();

        // Loads the scene as the engine does at start: built first, then woken.
        public static void Load()
        {
            // Build is handed to the host under the scene name and also run now. Step comes last,
            // so every object exists with its fields wired before the engine steps any of them.
            EngineHost.RegisterScene("SnakeWar", Build);
            EngineHost.Load(Build);
            EngineHost.Step();
        }

        /// <summary>
        /// Drives the game's joystick directly. Zero on both axes releases the stick. Any other
        /// pair sends a fresh press and then a drag to the pair scaled by joy.radius, so the axes
        /// are fractions of the radius: with a radius of 100, (1, 0) drags to (100, 0).
        /// SnakeGame.Ins must already exist, so this only works after Load.
        /// </summary>
        public static void Joystick(float x, float y)
        {
            var joy = SnakeGame.Ins.joystick;
            var ev = new UnityEngine.EventSystems.PointerEventData();
            if (x == 0 && y == 0) { joy.OnPointerUp(ev); return; }
            joy.OnPointerDown(ev);
            ev.position = new Vector2(x, y) * joy.radius;
            joy.OnDrag(ev);
        }

        /// <summary>
        /// Order matters here. Prefabs registers the pooled prefabs before any root is created.
        /// GameApp and its components come next, then the camera and the canvas, then SnakeAct,
        /// whose sections need the canvas transform, the camera object and the gift logic built
        /// earlier.
        /// </summary>
        public static void Build()
        {
            Roots.Clear();
            Prefabs();
            var app = Root("GameApp");
            app.AddComponent<GameApp>();
            app.AddComponent<ResAssets>().sMenu = Clip("sMenu");
            app.AddComponent<SoundMgr>();
            app.AddComponent<MonoPools>();
            app.AddComponent<ValneniaBridge>();
            var i2 = app.AddComponent<I2Localization>();
            // The same I2Localization instance gets the language source and is handed to ResLang,
            // together with the text asset loaded as "lang".
            i2.sources.Add(LanguageSourceAsset.Load("I2Languages"));
            var lang = app.AddComponent<ResLang>();
            lang.localization = i2;
            lang.langJson = Resources.Load<TextAsset>("lang");
            Res(app.AddComponent<ResSnake>());
            var gc = app.AddComponent<GameConfig>();
            // A single skin config. Its body is an unregistered prefab carrying a SpriteRenderer.
            gc.skinConfigs = new List<SkinCfg> { new SkinCfg { body = Prefab("HomeBody", typeof(SpriteRenderer)) } };
            // Bounds takes a center and a full size, so the extents are (10, 1, 15): x runs from
            // -10 to 10 and z from -15 to 15.
            gc.mapMinMax = new Bounds(Vector3.zero, new Vector3(20, 2, 30));
            // The gift logic lives on GameApp, but Home later stores its gift-package button in
            // gift.btnGiftPkg, so it is passed on to Home.
            var gift = app.AddComponent<GiftPkgLogic>();
            gift.config = ScriptableObject.CreateInstance<GiftConfig>();
            gift.config.items = new List<GiftCfgItem>
            {
                new GiftCfgItem { id = 1, type = 1, time = 24, price = "$0.99", rewards = new List<Vector2Int> { new Vector2Int(1, 1000) } },
                new GiftCfgItem { id = 2, type = 1, time = 48, price = "$1.99", rewards = new List<Vector2Int> { new Vector2Int(1, 3000) } },
            };

            var cam = Root("Main Camera");
            // Game later adds a SnakeCamera to this same object, so this is the camera the game
            // steers.
            cam.AddComponent<Camera>().orthographic = true;
            cam.transform.position = new Vector3(0, 0, -10);

            var canvas = Root("Canvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            canvas.AddComponent<CanvasAdjustM>();

            // The map and the game world sit under SnakeAct itself. Home, theme, dialogs,
            // transition and particle layer sit under the canvas, and so does the game's UI node.
            var act = Root("SnakeAct").AddComponent<SnakeAct>();
            act.map = Map(act.transform);
            act.game = Game(act.transform, canvas.transform, cam);
            act.home = Home(canvas.transform, gift);
            act.theme = Theme(canvas.transform);
            act.avatar = Enumerable.Range(0, Avatars).Select(i => Sprite("avatar" + i)).ToArray();
            // Shell.Screen reports every UIDialog below this node as an open dialog.
            act.DlgMgr = Node("Dialogs", canvas.transform);
            var tr = Add<UITransition>("Transition", canvas.transform);
            // The transition's image is added on its own object and assigned here by hand, since
            // Add only adds the UITransition.
            tr.image = tr.gameObject.AddComponent<Image>();
            act.transition = tr;
            act.uiParticle = Node("Particle", canvas.transform).transform;
            Add<ToastMgr>("Toasts", canvas.transform);
        }

        /// <summary>
        /// Unlike Build.Node, this creates a plain GameObject with no parent and no RectTransform,
        /// and records it in Roots.
        /// </summary>
        static GameObject Root(string name)
        {
            var go = new GameObject(name);
            Roots.Add(go);
            return go;
        }

        /// <summary>
        /// Makes a prefab through the host with the given component types. It is not registered
        /// under a name, unlike World.Prefab.
        /// </summary>
        static GameObject Prefab(string name, params System.Type[] comps)
        {
            var go = EngineHost.NewPrefab(name);
            foreach (var c in comps) go.AddComponent(c);
            return go;
        }

        static void Res(ResSnake r)
        {
            r.nickAsset = Resources.Load<TextAsset>("nicks");
            r.colors = new List<Color> { new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1), Color.white, Color.black };
            r.eyes = Enumerable.Range(0, Faces).Select(i => Sprite("eye" + i)).ToList();
            r.mouths = Enumerable.Range(0, Faces).Select(i => Sprite("mouth" + i)).ToList();
            r.bgs = new List<Sprite> { Sprite("bg") };
            // Each food list holds eight sprites numbered 0 to 7.
            r.food1 = Enumerable.Range(0, 8).Select(i => Sprite("candy" + i)).ToList();
            r.food2 = Enumerable.Range(0, 8).Select(i => Sprite("candyB" + i)).ToList();
            r.food3 = Enumerable.Range(0, 8).Select(i => Sprite("candyC" + i)).ToList();
            r.foodBots = Enumerable.Range(0, 8).Select(i => Sprite("bottle" + i)).ToList();
            // Range(1, 5) yields 1 to 5, giving the clips kill1 through kill5.
            r.sKill1to5 = Enumerable.Range(1, 5).Select(i => Clip("kill" + i)).ToArray();
            // Fills every public single-asset field with an asset named after the field. The lists
            // and the array set above are not of these three types, so none of them is
            // overwritten.
            foreach (var f in typeof(ResSnake).GetFields())
            {
                if (f.FieldType == typeof(AudioClip)) f.SetValue(r, Clip(f.Name));
                else if (f.FieldType == typeof(Sprite)) f.SetValue(r, Sprite(f.Name));
                else if (f.FieldType == typeof(Material)) f.SetValue(r, new Material { name = f.Name });
            }
            // The dialogs that have their own classes are assigned first, because the loop below
            // only fills GameObject fields that are still null.
            r.layChest = ChestDialog();
            r.layCollect = CollectDialog();
            r.layRevive = Buttons(Dialog<ReviveDlg>("Revive"), "OnBtnConfirm", "OnBtnSkip", "OnBtnClose");
            r.layGameOver = ResultDialog("GameOver");
            r.layVictory = ResultDialog("Victory");
            r.layGameExit = Buttons(Dialog<GameExitDlg>("GameExit"), "OnBtnConfirm", "OnBtnCancel");
            r.layRateUs = RateDialog();
            // The dialogs without a class of their own: a titled dialog each.
            foreach (var f in typeof(ResSnake).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.GetValue(r) == null))
            {
                // Drops the first three characters of the field name, so layChest would give
                // Chest. A field name shorter than three characters would throw.
                var d = Dialog<UIDialog>(f.Name.Substring(3));
                // The title shows the dialog object's name, the same text the dialog list in
                // Shell.Screen prints.
                Label("Title", d.transform, d.name);
                f.SetValue(r, d.gameObject);
            }
        }

        /// <summary>
        /// Each handler becomes a button named after the handler minus its first five characters,
        /// so OnBtnConfirm gives a button Confirm wired to OnBtnConfirm on the dialog.
        /// </summary>
        static GameObject Buttons(UIDialog d, params string[] handlers)
        {
            foreach (var h in handlers) Btn(h.Substring(5), d.transform, d, h);
            return d.gameObject;
        }

        /// <summary>
        /// GameOver and Victory share this layout and the GameOverDlg class and differ only by
        /// name.
        /// </summary>
        static GameObject ResultDialog(string name)
        {
            var d = Dialog<GameOverDlg>(name);
            d.lblScore = Label("Score", d.transform);
            d.lblKill = Label("Kill", d.transform);
            d.lblRank = Label("Rank", d.transform);
            return Buttons(d, "OnBtnReplay", "OnBtnShare", "OnBtnClose");
        }

        static GameObject ChestDialog()
        {
            var d = Dialog<ChestDlg>("Chest");
            d.lblTop = Label("Top", d.transform);
            d.lblBottom = Label("Bottom", d.transform);
            // The dialog keeps the buttons' transforms rather than the Button components.
            d.btnOpen = Btn("Open", d.transform, d, "OnBtnOpen").transform;
            d.lblOpen = Label("Amount", d.transform);
            d.btnMul2 = Btn("Mul2", d.transform, d, "OnBtnMul2").transform;
            d.btnSkip = Btn("Skip", d.transform, d, "OnBtnSkip").transform;
            d.chest = Img("ChestIcon", d.transform);
            d.flash = Img("Flash", d.transform);
            return d.gameObject;
        }

        static GameObject CollectDialog()
        {
            var d = Dialog<CollectDlg>("Collect");
            d.lblCoin = Label("Coin", d.transform);
            d.flash = Img("Flash", d.transform);
            // Close calls Dismiss, not an OnBtn handler, so it is wired by hand instead of through
            // Buttons.
            Btn("Close", d.transform, d, "Dismiss");
            return d.gameObject;
        }

        /// <summary>
        /// The star buttons call OnBtn1 to OnBtn5 on the RateStarActor, not on the dialog. Star1 to
        /// Star5 are the images it switches between the light and dark sprites.
        /// </summary>
        static GameObject RateDialog()
        {
            var d = Dialog<UIDialog>("RateUs");
            var rate = d.gameObject.AddComponent<RateStarActor>();
            rate._light = Sprite("star_light");
            rate.dark = Sprite("star_dark");
            var stars = Node("Stars", d.transform).transform;
            rate.stars = Enumerable.Range(1, 5).Select(i => Img("Star" + i, stars)).ToList();
            for (int i = 1; i <= 5; i++) Btn("Btn" + i, d.transform, rate, "OnBtn" + i);
            return d.gameObject;
        }

        /// <summary>
        /// The children are created before UIAtlas is added, so "text" and "icon" already exist
        /// when the component arrives.
        /// </summary>
        static UIAtlas Atlas(string name, Transform parent)
        {
            var go = Node(name, parent);
            go.AddComponent<Image>();
            Label("text", go.transform);
            Img("icon", go.transform);
            return go.AddComponent<UIAtlas>();
        }

        /// <summary>
        /// MsgToast is the only prefab registered here. It gets a CanvasGroup for fading and a
        /// label; World.Prefabs registers the rest.
        /// </summary>
        static void Prefabs()
        {
            var toast = EngineHost.NewPrefab("MsgToast").AddComponent<UIToast>();
            toast.canvas = toast.gameObject.AddComponent<CanvasGroup>();
            toast.label = Label("label", toast.transform);
            EngineHost.Register("MsgToast", toast.gameObject);
            World.Prefabs();
        }

        static RenderMap Map(Transform parent)
        {
            var map = Add<RenderMap>("Map", parent);
            map.bg = Add<SpriteRenderer>("bg", map.transform);
            map.left = Add<SpriteRenderer>("left", map.transform);
            map.right = Add<SpriteRenderer>("right", map.transform);
            map.top = Add<SpriteRenderer>("top", map.transform);
            map.bottom = Add<SpriteRenderer>("bottom", map.transform);
            return map;
        }

        /// <summary>
        /// Each name in the list becomes a button wired to OnBtn plus that name, so Coin calls
        /// OnBtnCoin. NoAd is the exception and is wired to OnBtnRemove.
        /// </summary>
        static UIHome Home(Transform canvas, GiftPkgLogic gift)
        {
            var home = Add<UIHome>("Home", canvas);
            var t = home.transform;
            home.lblCoin = Label("Coins", t);
            home.lblNick = Label("Nick", t);
            home.lblLvl = Label("Level", t);
            home.icon = Img("Icon", t);
            home.lvlProgress = Img("LvlProgress", t);
            Img("flash", home.lvlProgress.transform);
            home.tipSignIn = Img("TipSignIn", t);
            home.taskRedP = Img("TaskRedPoint", t);
            foreach (var h in new[] { "Endless", "Timing", "Battle", "Theme", "Coin", "Video", "Info", "Set", "Market", "SignIn", "Task", "Rank" })
                Btn(h, t, home, "OnBtn" + h);
            home.btnNoAd = Btn("NoAd", t, home, "OnBtnRemove").gameObject;
            home.btnWheel = Btn("Wheel", t, home, "OnBtnWheel").gameObject;
            // This UIButton lives under Home and its click goes to the home's OnBtnGiftPkg, but
            // the reference is stored on the gift logic.
            gift.btnGiftPkg = UBtn("GiftPkg", t, home, "OnBtnGiftPkg");
            gift.btnGiftPkg.label = Label("Timer", gift.btnGiftPkg.transform);
            var chest = Add<OnlineChest>("OnlineChest", t);
            // The chest's Button sits on the chest object itself and calls the chest's own
            // OnBtnChest.
            chest.button = chest.gameObject.AddComponent<Button>();
            On(chest.button.onClick, chest, "OnBtnChest");
            chest.lblTimer = Label("Timer", chest.transform);
            chest.reward = Node("Reward", chest.transform);
            Add<CharacterHome>("Snake", t);
            foreach (var l in new[] { "English", "Chinese" })
            {
                // With a null target, Btn adds no listener. SetLanguage does not exist until the
                // next line, so its OnClick is wired only after it is added.
                var b = Btn("Lang" + l, t, null, null);
                var s = b.gameObject.AddComponent<SetLanguage>();
                s._Language = l;
                On(b.onClick, s, "OnClick");
            }
            return home;
        }

        static UITheme Theme(Transform canvas)
        {
            var theme = Add<UITheme>("Theme", canvas);
            var t = theme.transform;
            // The tab states match the page states: Tab1 is on and Page1 is active, while the
            // other tabs are off and their pages start inactive. The listeners below then keep
            // each page in step with its tab.
            theme.tg1 = Tgl("Tab1", t, true);
            theme.tg2 = Tgl("Tab2", t, false);
            theme.tg3 = Tgl("Tab3", t, false);
            theme.page1 = Node("Page1", t).transform;
            theme.page2 = Node("Page2", t, false).transform;
            theme.page3 = Node("Page3", t, false).transform;
            theme.lblCoin = Atlas("Coins", t);
            theme.layModel = Node("Model", t, false).transform;
            theme.btnBuy = UBtn("Buy", t, theme, "OnBtnBuy");
            theme.leader = Node("Leader", t).transform;
            // Color toggles go under Page3 and face toggles under Page1. Each set therefore has
            // its own parent and gets its own ToggleGroup in Group.
            theme.colors = Enumerable.Range(0, Colors).Select(i => Tgl("Color" + i, theme.page3, false, theme, "OnColorValueChange")).ToArray();
            theme.faces = Enumerable.Range(0, Faces).Select(i => Tgl("Face" + i, theme.page1, false, theme, "OnEyeMouthValueChange")).ToArray();
            Group(theme.tg1, theme.tg2, theme.tg3);
            Group(theme.colors);
            Group(theme.faces);
            // SetActive is passed as the bool listener, so switching a tab on shows its page and
            // switching it off hides it.
            theme.tg1.onValueChanged.AddListener(theme.page1.gameObject.SetActive);
            theme.tg2.onValueChanged.AddListener(theme.page2.gameObject.SetActive);
            theme.tg3.onValueChanged.AddListener(theme.page3.gameObject.SetActive);
            theme.bots = Enumerable.Range(0, Avatars).Select(i =>
            {
                var b = Add<ThemeBotItem>("Bot" + i, theme.page2);
                b.icon = Img("icon", b.transform);
                return b;
            }).ToArray();
            var ch = theme.character = Add<CharacterTheme>("Character", t);
            // One body per color, each with a "head" image child. Eye and Mouth sit under the
            // theme node, not under the character.
            for (int i = 0; i < Colors; i++) Img("head", Img("Body" + i, ch.transform).transform);
            ch.eye = Img("Eye", t);
            ch.mouth = Img("Mouth", t);
            // The character shares the theme's Buy button instead of getting its own.
            ch.btnBuy = theme.btnBuy;
            foreach (var h in new[] { "Back", "Coin", "Video", "Left", "Right", "Revoke" }) Btn(h, t, theme, "OnBtn" + h);
            return theme;
        }

        /// <summary>
        /// The ToggleGroup goes on the parent of the first toggle, and every given toggle joins it.
        /// At least one toggle must be given.
        /// </summary>
        static void Group(params Toggle[] toggles)
        {
            var g = toggles[0].transform.parent.gameObject.AddComponent<ToggleGroup>();
            foreach (var x in toggles) x.group = g;
        }

        /// <summary>
        /// The world objects go under SnakeAct, and the HUD goes under an inactive GameUI node on
        /// the canvas. The SnakeCamera is added to the main camera object passed in.
        /// </summary>
        static SnakeGame Game(Transform act, Transform canvas, GameObject cam)
        {
            var game = Add<SnakeGame>("Game", act);
            var t = game.transform;
            game.ai = Node("AI", t).transform;
            game.dieBreath = Node("DieBreath", t).transform;
            game.Camera = cam.AddComponent<SnakeCamera>();
            game.mapC1 = Add<BoxCollider2D>("MapC1", t);
            game.mapC2 = Add<BoxCollider2D>("MapC2", t);
            game.mapC3 = Add<BoxCollider2D>("MapC3", t);
            var mask = Add<BattleMask>("BattleMask", t);
            mask.left = Add<SpriteRenderer>("left", mask.transform);
            mask.right = Add<SpriteRenderer>("right", mask.transform);
            mask.top = Add<SpriteRenderer>("top", mask.transform);
            mask.bottom = Add<SpriteRenderer>("bottom", mask.transform);
            game.bMask = mask;
            var ui = Node("GameUI", canvas, false).transform;
            game.ui = ui;
            game.uiC1 = Img("ZoneC1", ui);
            game.uiC2 = Img("ZoneC2", ui);
            game.lblKill = Atlas("Kill", ui);
            game.tipDanger = Label("Danger", ui, "Danger").gameObject;
            game.timing = Atlas("Timing", ui);
            game.shrinkTip = Atlas("ShrinkTip", ui);
            game.topBattle = Node("TopBattle", ui).transform;
            Label("alive", game.topBattle);
            Label("kill", game.topBattle);
            var joy = Add<UIJoystick>("Joystick", ui);
            // The cast holds because Node always creates its object with a RectTransform.
            joy.thumb = (RectTransform)Node("Thumb", joy.transform).transform;
            game.joystick = joy;
            game.bottles = Node("Bottles", ui).transform;
            for (int i = 0; i < 7; i++) Img("Bottle" + i, game.bottles);
            game.minMap = Add<MinMap>("MinMap", ui);
            var fly = Add<SnakeGameUiFlyScore>("FlyScore", ui);
            fly.label = Label("label", fly.transform);
            fly.canvas = fly.gameObject.AddComponent<CanvasGroup>();
            game.flyScore = fly;
            var top = Add<SnakeTopPlayers>("TopPlayers", ui);
            // Ten name labels and ten score labels, numbered 1 to 10, index-aligned in the two
            // arrays.
            top.names = Enumerable.Range(1, 10).Select(i => Label("Name" + i, top.transform)).ToArray();
            top.scores = Enumerable.Range(1, 10).Select(i => Label("Score" + i, top.transform)).ToArray();
            top.lblRank = Label("Rank", top.transform);
            game.topPlayers = top;
            game.tipToast = Atlas("TipToast", ui);
            game.tipToast.gameObject.AddComponent<CanvasGroup>();
            game.task = Add<GameTask>("Task", ui);
            game.dunpai = Img("Shield", ui).gameObject;
            game.mul10 = Img("Mul10", ui).gameObject;
            Btn("Back", ui, game, "OnBtnBack");
            return game;
        }
    }
}
