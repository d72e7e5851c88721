// Scene-building helpers: what the scene file and prefabs hold in Unity, made in code.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SnakeWarExample
{
    public static class Build
    {
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent).AddComponent<T>();

        public static Text Label(string name, Transform parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Img(string name, Transform parent) => Add<Image>(name, parent);

        // A button whose click calls target's method by name (private too), as the Inspector wires it.
        public static Button Btn(string name, Transform parent, Component target, string method)
        {
            var b = Add<Button>(name, parent);
            if (target != null) On(b.onClick, target, method);
            return b;
        }

        public static UIButton UBtn(string name, Transform parent, Component target, string method)
        {
            var b = Add<UIButton>(name, parent);
            b.isSound = true;
            b.clip = Clip("sClick");
            On(b.onClick, target, method);
            return b;
        }

        public static Toggle Tgl(string name, Transform parent, bool on, Component target = null, string method = null)
        {
            var t = Add<Toggle>(name, parent);
            t.isOn = on;
            if (target != null) t.onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), target, method));
            return t;
        }

        public static void On(UnityEvent e, Component target, string method) =>
            e.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));

        // A dialog prefab: the dialog class on the root, an Animator with the enter and exit states whose
        // end events call OnShown and OnAnimExit(1), and a background whose click is OnBGClick.
        public static T Dialog<T>(string name) where T : UIDialog
        {
            var go = EngineHost.NewPrefab(name);
            var a = go.AddComponent<Animator>();
            a.AddState("Enter", 0.3f, "OnShown");
            a.AddState("Exit", 0.3f, "OnAnimExit", 1);
            a.AddTransition(null, "Exit", "AnimExit", 1);
            var d = go.AddComponent<T>();
            Btn("BG", go.transform, d, "OnBGClick");
            return d;
        }

        public static Sprite Sprite(string name) => new Sprite { name = name };
        public static AudioClip Clip(string name) => new AudioClip { name = name };
    }
}
