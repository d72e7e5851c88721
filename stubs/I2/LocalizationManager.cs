// Stand-in for the I2 Localization core (not I2): LocalizationManager and LanguageSourceAsset.
// A source is a terms table "Key,Lang1,Lang2..." (one term a line, cells split at commas: texts hold none).
// As in I2, GetTermTranslation gives null for a missing term or an empty cell: a ScriptLocalization
// text is then null (a Text shows nothing); GameApp.GetLangText shows the term itself.
// The global source "I2Languages" (Resources/I2Languages.csv) loads itself on first use, as I2 loads it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public class LanguageSourceAsset : ScriptableObject
    {
        public List<string> languages = new List<string>();
        readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        // The asset named so, built from the TextAsset of that name; null when there is none.
        public static LanguageSourceAsset Load(string name)
        {
            TextAsset text = Resources.Load<TextAsset>(name);
            if (text == null) return null;
            var source = CreateInstance<LanguageSourceAsset>();
            source.name = name;
            source.Import(text.text);
            return source;
        }

        // Reads a terms table and makes the source known to LocalizationManager (replacing one of the same name).
        public void Import(string csv)
        {
            string[] lines = csv.Replace("\r", "").Split('\n', StringSplitOptions.RemoveEmptyEntries);
            languages = lines[0].Split(',').Skip(1).ToList();
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                terms[cells[0]] = cells.Skip(1).ToArray();
            }
            LocalizationManager.AddSource(this);
        }

        internal string Translate(string term, string language)
        {
            int i = languages.IndexOf(language);
            return i >= 0 && terms.TryGetValue(term, out string[] row) && i < row.Length && row[i].Length > 0 ? row[i] : null;
        }
    }

    public static class LocalizationManager
    {
        static readonly List<LanguageSourceAsset> sources = new List<LanguageSourceAsset>();
        static readonly List<ILocalizeTargetDescriptor> targets = new List<ILocalizeTargetDescriptor>();
        internal static readonly List<Localize> shown = new List<Localize>();
        static string current;
        static bool global;

        static List<LanguageSourceAsset> Sources
        {
            get
            {
                if (!global) global = LanguageSourceAsset.Load("I2Languages") != null;
                return sources;
            }
        }

        internal static void AddSource(LanguageSourceAsset source)
        {
            sources.RemoveAll(s => s.name == source.name);
            sources.Add(source);
        }

        // The first language of the sources until one is set; a language no source has is ignored.
        public static string CurrentLanguage
        {
            get => current ?? GetAllLanguages().FirstOrDefault();
            set
            {
                if (value == CurrentLanguage || !GetAllLanguages().Contains(value)) return;
                current = value;
                LocalizeAll();
            }
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true) =>
            Sources.SelectMany(s => s.languages).Distinct().ToList();

        public static string GetTermTranslation(string Term)
        {
            if (string.IsNullOrEmpty(Term)) return null;
            string language = CurrentLanguage;
            foreach (LanguageSourceAsset source in Sources)
            {
                string text = source.Translate(Term, language);
                if (text != null) return text;
            }
            return null;
        }

        // Relocalizes every enabled Localize component.
        public static void LocalizeAll(bool Force = false)
        {
            shown.RemoveAll(l => l == null);
            foreach (Localize l in shown.ToArray()) l.OnLocalize();
        }

        // A descriptor of the same Name is replaced.
        public static void RegisterTarget(ILocalizeTargetDescriptor desc)
        {
            targets.RemoveAll(d => d.Name == desc.Name);
            targets.Add(desc);
        }

        internal static ILocalizeTargetDescriptor FindTarget(Localize cmp) => targets.Find(d => d.CanLocalize(cmp));
    }
}
