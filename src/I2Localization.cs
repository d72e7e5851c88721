/*
 * Indexes the language source assets by asset name for lookup through the static Ins.
 */
using System.Collections.Generic;
using UnityEngine;

public class I2Localization : MonoBehaviour
{
    public List<I2.Loc.LanguageSourceAsset> sources;
    public Dictionary<string, I2.Loc.LanguageSourceAsset> Data;
    public static I2Localization Ins;

    void Awake()
    {
        Ins = this;
        // With a GameApp present, Init is not called here, so Data stays null until something
        // calls Init.
        if (GameApp.Instance == null)
            Init();
    }

    public void Init()
    {
        Data = new Dictionary<string, I2.Loc.LanguageSourceAsset>();
        for (int i = 0; i < sources.Count; i++)
        {
            // Dictionary.Add throws on two assets with the same name.
            Data.Add(sources[i].name, sources[i]);
        }
        // The list is emptied afterwards, so a second Init leaves Data empty.
        sources.Clear();
    }
}
