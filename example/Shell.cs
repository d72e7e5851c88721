// The typed commands and the screen print (the renderer's stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SnakeWar;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SnakeWarExample
{
    public static class Shell
    {
        /// <summary>
        /// How many of EngineHost.Sounds have already been printed, so each Screen lists only the
        /// sounds played since the last one.
        /// </summary>
        static int soundsShown;

        // Runs one command and returns the screen, or what went wrong.
        public static string Run(string line)
        {
            // Blank lines never reach this method from Main, so a[0] exists there.
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Parsing with the invariant culture reads "0.5" with a dot whatever the machine's
            // locale.
            float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
            switch (a[0])
            {
                case "click":
                    var b = Find(a[1])?.GetComponent<Button>();
                    // Only buttons active in the hierarchy count, the same ones Screen lists.
                    if (b == null || !b.gameObject.activeInHierarchy) return "no button shown at " + a[1];
                    Tap(b);
                    break;
                case "toggle":
                    var t = Find(a[1])?.GetComponent<Toggle>();
                    if (t == null || !t.gameObject.activeInHierarchy) return "no toggle shown at " + a[1];
                    Tap(t);
                    break;
                case "key":
                    // Any key other than "escape" is sent as Home.
                    EngineHost.PressKey(a[1] == "escape" ? KeyCode.Escape : KeyCode.Home);
                    break;
                case "joy":
                    Scene.Joystick(F(1), F(2));
                    break;
                case "wait":
                    // Waiting only advances time, so it returns before the Step(2) that the other
                    // commands get.
                    EngineHost.Advance(F(1));
                    return Screen();
                case "show":
                    return Screen();
                default:
                    return "commands: click PATH, toggle PATH, key escape, joy X Y, wait SECONDS, show, quit";
            }
            // The click, toggle, key and joy commands all fall through to here, so their effects
            // are stepped before the screen is taken.
            EngineHost.Step(2);
            return Screen();
        }

        // A tap: press, release and click, as the event system sends them.
        static void Tap(Selectable s)
        {
            // Press, release and click are sent in the same order the event system uses.
            var ev = new PointerEventData();
            s.OnPointerDown(ev);
            s.OnPointerUp(ev);
            ((IPointerClickHandler)s).OnPointerClick(ev);
        }

        public static GameObject Find(string path)
        {
            // The first path segment picks a root by exact name, and the rest is resolved by
            // Transform.Find under that root. So "Canvas/Home/Coin" finds root Canvas and then
            // "Home/Coin". A path without a slash returns the root itself.
            int i = path.IndexOf('/');
            var root = Scene.Roots.FirstOrDefault(r => r != null && r.name == (i < 0 ? path : path.Substring(0, i)));
            if (root == null || i < 0) return root;
            return root.transform.Find(path.Substring(i + 1))?.gameObject;
        }

        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine("---- screen (t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s)");
            foreach (var r in Scene.Roots) if (r != null && r.activeInHierarchy) Print(r.transform, r.name, sb);
            var game = SnakeGame.Ins;
            // The round line appears only once the game has left Waiting and has a character.
            if (game != null && game.status != GameStatus.Waiting && game.character != null)
                sb.AppendLine("round: " + SnakeData.Ins.mode + ", " + game.status + ", score " + game.character.score + ", length " + game.character.bodies.Count + ", kills " + SnakeData.Ins.kills + (game.character.isDie ? ", dead" : ""));
            var dialogs = SnakeAct.Ins == null ? new UIDialog[0] : SnakeAct.Ins.DlgMgr.GetComponentsInChildren<UIDialog>();
            sb.AppendLine("dialogs: " + (dialogs.Length == 0 ? "none" : string.Join(", ", dialogs.Select(d => d.name))));
            var toast = ToastMgr.Instance == null ? null : ToastMgr.Instance.GetComponentInChildren<UIToast>();
            if (toast != null) sb.AppendLine("toast: " + toast.label.text);
            foreach (var s in EngineHost.Sounds.Skip(soundsShown)) sb.AppendLine("sound: " + s);
            soundsShown = EngineHost.Sounds.Count;
            return sb.ToString().TrimEnd();
        }

        static void Print(Transform t, string path, StringBuilder sb)
        {
            var group = t.GetComponent<CanvasGroup>();
            // A CanvasGroup at alpha 0.01 or less hides its whole subtree from the print.
            if (group != null && group.alpha <= 0.01f) return;
            var text = t.GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(text.text)) sb.AppendLine(path + ": " + text.text.Replace("\n", " / "));
            if (t.GetComponent<Button>() != null) sb.AppendLine(path + " [button]");
            var tg = t.GetComponent<Toggle>();
            if (tg != null) sb.AppendLine(path + " [toggle " + (tg.isOn ? "on" : "off") + "]");
            foreach (Transform c in t)
                if (c.gameObject.activeSelf) Print(c, path + "/" + c.name, sb);
        }
    }
}
