/*
 * A scene component that holds the skin prefabs and the map bounds, and publishes itself through
 * the static I.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SnakeWar.Config
{
    public class GameConfig : MonoBehaviour
    {
        public List<SkinCfg> skinConfigs;
        public Bounds mapMinMax;

        public static GameConfig I { get; private set; }

        private void Awake()
        {
            I = this;
        }
    }

    [Serializable]
    public class SkinCfg
    {
        public GameObject body;
    }
}
