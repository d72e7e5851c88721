/*
 * Tests for text and asset localization with I2 Localization. They check that `ResLang` loads its
 * language list, that every `ScriptLocalization` term resolves in each language, and how `GameApp`
 * fills names into translated text. Other tests cover the language switches from a button, a
 * dropdown and `GameApp`. The last two register an in-memory term source and check that sprites,
 * audio child names, materials and video clips follow the current language.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace SnakeWar.Tests;

public class LocalizationTests
{
    /// <summary>
    /// Each call gets its own random PlayerPrefs file in the temp folder, and the starting language
    /// is chosen per test.
    /// </summary>
    static void Fresh(string language = "English")
    {
        EngineHost.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "snakewar-loc-" + Path.GetRandomFileName());
        LocalizationManager.CurrentLanguage = language;
    }

    /// <summary>
    /// The object is created inactive, so its components can be filled in before their start-up
    /// code runs when the object is activated.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void ResLang_ReadsLanguageList_AndInitCollectsTheSources()
    {
        Fresh();
        // `GameApp` is created first, so it already exists when `ResLang` starts.
        new GameObject("GameApp").AddComponent<GameApp>();
        var go = Inactive("ResLang");
        var i2 = go.AddComponent<I2Localization>();
        var res = go.AddComponent<ResLang>();
        i2.sources.Add(LanguageSourceAsset.Load("I2Languages"));
        res.localization = i2;
        res.langJson = Resources.Load<TextAsset>("lang");
        go.SetActive(true);
        // One step is given to finish start-up after activation.
        EngineHost.Step();

        Assert.Same(res, ResLang.Instance);
        // The language list from `lang` must match I2's languages in the same order, each with a
        // non-empty text.
        Assert.Equal(LocalizationManager.GetAllLanguages(), res.data.Select(d => d.lang));
        Assert.All(res.data, d => Assert.False(string.IsNullOrEmpty(d.text)));
        Assert.True(i2.Data.ContainsKey("I2Languages"));
    }

    [Fact]
    public void ScriptLocalization_GivesEveryTermInEachLanguage()
    {
        Fresh();
        // Every public static property of `ScriptLocalization` is a term, read again under each
        // language.
        var props = typeof(ScriptLocalization).GetProperties(BindingFlags.Public | BindingFlags.Static);
        var texts = new List<string[]>();
        foreach (string lang in LocalizationManager.GetAllLanguages())
        {
            LocalizationManager.CurrentLanguage = lang;
            texts.Add(props.Select(p => (string)p.GetValue(null)).ToArray());
        }

        Assert.True(texts.Count > 1);
        Assert.All(texts.SelectMany(t => t), t => Assert.False(string.IsNullOrEmpty(t)));
        // The first two languages must differ on every term, which catches a term that falls back
        // to the same text in both.
        for (int i = 0; i < props.Length; i++) Assert.NotEqual(texts[0][i], texts[1][i]);
    }

    [Fact]
    public void GetLangText_FillsTheNameIntoTheCurrentLanguagesText()
    {
        Fresh("Chinese");
        // The Chinese text for the term gets the name filled into its placeholder.
        string tip = GameApp.GetLangText("GameToast.BeKill", "Bob");

        Assert.Equal(string.Format(ScriptLocalization.GameToastBeKill, "Bob"), tip);
        Assert.Contains("Bob", tip);
        Assert.DoesNotContain("{0}", tip);
    }

    [Fact]
    public void MissingTerm_TranslatesToNull_AndGetLangTextShowsTheTermFilled()
    {
        Fresh();
        Assert.Null(LocalizationManager.GetTermTranslation("No.Such.Term"));
        // A string that is not a term is used as the format itself, so "{0}-{1}-{2}" with a, b, c
        // gives "a-b-c".
        Assert.Equal("a-b-c", GameApp.GetLangText("{0}-{1}-{2}", "a", "b", "c"));
        Assert.Equal("a+b", GameApp.GetLangText("{0}+{1}", "a", "b"));
    }

    [Fact]
    public void SetLanguageButton_SwitchesLanguage()
    {
        Fresh();
        string english = ScriptLocalization.WordClaim;
        var button = new GameObject("Btn").AddComponent<SetLanguage>();
        button._Language = "Chinese";
        button.ApplyLanguage();
        Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
        Assert.NotEqual(english, ScriptLocalization.WordClaim);
    }

    [Fact]
    public void SetLanguageDropdown_ListsLanguages_ShowsTheChosenOne_AndOnlyAnIndexInRangeSwitches()
    {
        Fresh("Chinese");
        var go = Inactive("Drop");
        var drop = go.AddComponent<Dropdown>();
        go.AddComponent<SetLanguageDropdown>();
        go.SetActive(true);
        // On activation, the dropdown lists I2's languages in order and selects the current one.
        Assert.Equal(LocalizationManager.GetAllLanguages(), drop.options.Select(o => o.text));
        Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
        Assert.Equal("Chinese", drop.options[drop.value].text);

        drop.value = 0;
        Assert.Equal(drop.options[0].text, LocalizationManager.CurrentLanguage);
        drop.onValueChanged.Invoke(drop.options.Count);
        // Indexes outside the option list, both Count and -1, are passed straight to the change
        // event and must leave the language unchanged.
        drop.onValueChanged.Invoke(-1);
        Assert.Equal(drop.options[0].text, LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void GameAppSetLanguage_SwitchesAndRecordsIt()
    {
        Fresh();
        GameApp.SetLanguage("Chinese");
        Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
        // Besides switching I2, the choice is recorded in `ResLang.currentLang`.
        Assert.Equal("Chinese", ResLang.currentLang);
    }

    static void TestTerms()
    {
        // Builds an in-memory term source from CSV with English and Chinese columns. The spaces
        // around " voice_zh " are expected to be trimmed, as the audio test shows. The term
        // "mat_en" is keyed by the English material's name.
        var source = ScriptableObject.CreateInstance<LanguageSourceAsset>();
        source.name = "LocalizationTests";
        source.Import("Key,English,Chinese\nFlag,flag_en,flag_zh\nSnd,snd_en,snd_zh\nVoice,voice_en, voice_zh \nmat_en,mat_en,mat_zh\nIntro,intro_en,intro_zh");
    }

    [Fact]
    public void BootRegisteredTarget_LocalizesItsSprite_AndRelocalizesOnSwitch()
    {
        Fresh();
        // The host is booted before the source is created, and the new source must then be picked
        // up by `Localize` components.
        EngineHost.Boot();
        TestTerms();
        var go = Inactive("Flag");
        var sprite = go.AddComponent<SpriteRenderer>();
        go.AddComponent<Localize>().Term = "Flag";
        go.SetActive(true);
        // The sprite takes the translated term as its name.
        Assert.Equal("flag_en", sprite.sprite.name);

        LocalizationManager.CurrentLanguage = "Chinese";
        // Switching the language relocalizes the already active target without reactivating it.
        Assert.Equal("flag_zh", sprite.sprite.name);
    }

    [Fact]
    public void AudioMeshAndVideoTargets_FollowTheirOwnRules()
    {
        Fresh();
        EngineHost.Boot();
        TestTerms();
        var audio = Inactive("Audio");
        audio.AddComponent<AudioSource>();
        // This `Localize` has no term: the audio target renames the object's children by their own
        // names as terms, while the object itself keeps its name.
        audio.AddComponent<Localize>();
        var child = new GameObject("Snd");
        child.transform.SetParent(audio.transform);
        var voice = new GameObject("Voice");
        // A grandchild is renamed too, so the renaming goes below direct children.
        voice.transform.SetParent(child.transform);

        var mesh = Inactive("Mesh");
        var renderer = mesh.AddComponent<MeshRenderer>();
        var zh = new Material { name = "mat_zh" };
        renderer.sharedMaterial = new Material { name = "mat_base" };
        // One reference maps the base material to per-language materials in language order:
        // English first, then Chinese.
        mesh.AddComponent<MaterialLocalizationManager>().LocalizedMaterials = new[]
        {
            new MaterialLocalizationManager.MaterialReference
            {
                NonLocalizedMaterial = renderer.sharedMaterial,
                LocalizedMaterials = new List<Material> { new Material { name = "mat_en" }, zh }
            }
        };
        mesh.AddComponent<Localize>();

        var video = Inactive("Video");
        video.AddComponent<VideoPlayer>().clip = new VideoClip { name = "Intro" };
        video.AddComponent<Localize>();

        LocalizationManager.CurrentLanguage = "Chinese";
        // The language is switched before activation, so each target localizes on start into
        // Chinese.
        foreach (var go in new[] { audio, mesh, video }) go.SetActive(true);

        Assert.Equal(("Audio", "snd_zh"), (audio.name, child.name));
        Assert.Equal("voice_zh", voice.name);
        // The renderer's shared material is replaced by the Chinese entry itself, not by a copy.
        Assert.Same(zh, renderer.sharedMaterial);
        Assert.Equal("intro_zh", video.GetComponent<VideoPlayer>().clip.name);
    }
}
