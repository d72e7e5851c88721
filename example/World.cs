// The pooled prefabs of the game world, registered by the resource names MonoPools spawns.
using SnakeWar;
using UnityEngine;
using UnityEngine.UI;
using static SnakeWarExample.Build;

namespace SnakeWarExample
{
    public static class World
    {
        /// <summary>
        /// Each prefab is registered under the resource name that MonoPools spawns it by.
        /// </summary>
        public static void Prefabs()
        {
            var food = Prefab<RenderFood>("Food");
            food.sprite = Add<SpriteRenderer>("sprite", food.transform);
            food.bottle = Add<SpriteRenderer>("bottle", food.transform);
            Add<Text>("Score", food.transform);
            // C# evaluates the object on the left before the right side, so Prefab registers
            // "Body" before Res loads it by that name.
            Prefab<RenderBody>("Body").render = Add<SpriteRenderer>("render", Res("Body").transform);
            var head = Prefab<RenderHead>("Head");
            head.render = Add<SpriteRenderer>("render", head.transform);
            head.eye = Add<SpriteRenderer>("eye", head.transform);
            head.mouth = Add<SpriteRenderer>("mouth", head.transform);
            Prefab<RenderShield>("Shield").render = Add<SpriteRenderer>("render", Res("Shield").transform);
            var breath = Prefab<RenderDieBreath>("DieBreath");
            Add<SpriteRenderer>("glow", breath.transform);
            foreach (var n in new[] { "FlyScore", "DieFlyScore", "FlySubScore" }) Add<Text>("Score", Popup(n).transform);
            var coin = Popup("FxCoin");
            var anim = coin.gameObject.AddComponent<Animator>();
            anim.AddState("Idle", 0);
            anim.AddState("CoinFxSuc", 1);
            anim.AddState("CoinFxLose", 1);
            Prefab<SpriteRenderer>("Bottle");
            Add<SpriteRenderer>("sprite", Prefab<Transform>("Clout").transform);
        }

        static GameObject Res(string name) => Resources.Load<GameObject>(name);

        /// <summary>
        /// Every GameObject already has a Transform, so that type is fetched rather than added.
        /// </summary>
        static T Prefab<T>(string name) where T : Component
        {
            var go = EngineHost.NewPrefab(name);
            EngineHost.Register(name, go);
            return typeof(T) == typeof(Transform) ? go.GetComponent<T>() : go.AddComponent<T>();
        }

        // A pop-up that hides itself after a while, so its pool reuses it.
        static MonoActive Popup(string name)
        {
            // Each pop-up gets a delay of 0.8 with deFromEnable set.
            var a = Prefab<MonoActive>(name);
            a.delay = 0.8f;
            a.deFromEnable = true;
            return a;
        }
    }
}
