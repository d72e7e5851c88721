// Stand-in for the I2 Localization core (not I2): Localize, the target base classes and descriptors,
// the Child/Prefab targets, FSMAdapter and the material/sprite localization managers.
// Localize asks the registered descriptors for one that can localize it, takes the
// final terms from that target and hands it their translations; a term without one is passed on as it is,
// and when neither term has one the target is left alone. Assets named by a translation come from Resources.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string Term, SecondaryTerm;
        ILocalizeTarget target;
        GameObject prefab;

        void OnEnable()
        {
            LocalizationManager.shown.Add(this);
            OnLocalize();
        }

        void OnDisable() => LocalizationManager.shown.Remove(this);

        public void OnLocalize()
        {
            ILocalizeTargetDescriptor desc = LocalizationManager.FindTarget(this);
            if (desc == null) return;
            if (target == null || target.GetType() != desc.GetTargetType()) target = desc.CreateTarget(this);
            target.GetFinalTerms(this, Term, SecondaryTerm, out string main, out string second);
            string mainText = LocalizationManager.GetTermTranslation(main), secondText = LocalizationManager.GetTermTranslation(second);
            if (mainText != null || secondText != null) target.DoLocalize(this, mainText ?? main, secondText ?? second);
        }

        // A sprite goes to the SpriteRenderer; a prefab value replaces the instance made under this object.
        public void SetObjectValue(string key, UnityEngine.Object value)
        {
            if (value is Sprite sprite && GetComponent<SpriteRenderer>() is SpriteRenderer r) r.sprite = sprite;
            if (!key.EndsWith("Prefab")) return;
            if (prefab) Destroy(prefab);
            prefab = value is GameObject go ? Instantiate(go, transform) : null;
        }

        public T FindTranslatedObject<T>(string translation) where T : UnityEngine.Object =>
            string.IsNullOrEmpty(translation) ? null : Resources.Load<T>(translation);
    }

    public abstract class ILocalizeTarget
    {
        internal virtual void Bind(Localize cmp) { }
        public abstract eTermType GetPrimaryTermType(Localize cmp);
        public abstract eTermType GetSecondaryTermType(Localize cmp);
        public abstract bool CanUseSecondaryTerm();
        public abstract bool AllowMainTermToBeRTL();
        public abstract bool AllowSecondTermToBeRTL();
        public abstract void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm);
        public abstract void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation);
    }

    public abstract class LocalizeTarget<T> : ILocalizeTarget where T : Component
    {
        protected T mTarget;
        internal override void Bind(Localize cmp) => mTarget = cmp.GetComponent<T>();
    }

    public abstract class LocalizeTargetDesc<T> : ILocalizeTargetDescriptor where T : ILocalizeTarget, new()
    {
        public eTermType mType;

        public override ILocalizeTarget CreateTarget(Localize cmp)
        {
            var t = new T();
            t.Bind(cmp);
            return t;
        }

        public override Type GetTargetType() => typeof(T);
    }

    // Localizes objects that carry a component of type T.
    public class LocalizeTargetDesc_Type<T, G> : LocalizeTargetDesc<G> where T : Component where G : LocalizeTarget<T>, new()
    {
        public override bool CanLocalize(Localize cmp) => cmp.GetComponent<T>() != null;
    }

    public abstract class LocalizeTarget_Object : LocalizeTarget<Transform>
    {
        public override eTermType GetPrimaryTermType(Localize cmp) => eTermType.GameObject;
        public override eTermType GetSecondaryTermType(Localize cmp) => eTermType.Text;
        public override bool CanUseSecondaryTerm() => false;
        public override bool AllowMainTermToBeRTL() => false;
        public override bool AllowSecondTermToBeRTL() => false;

        public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
        {
            primaryTerm = Main;
            secondaryTerm = null;
        }
    }

    // Shows only the child named by the translation.
    public class LocalizeTarget_UnityStandard_Child : LocalizeTarget_Object
    {
        public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
        {
            foreach (Transform child in cmp.transform) child.gameObject.SetActive(child.name == mainTranslation);
        }
    }

    // Puts an instance of the prefab named by the translation under the object.
    public class LocalizeTarget_UnityStandard_Prefab : LocalizeTarget_Object
    {
        public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation) =>
            cmp.SetObjectValue("Prefab", cmp.FindTranslatedObject<GameObject>(mainTranslation));
    }

    public class FSMAdapter : MonoBehaviour { }

    // The localized material named by the secondary translation.
    public class MaterialLocalizationManager : MonoBehaviour
    {
        [Serializable]
        public class MaterialReference
        {
            public Material NonLocalizedMaterial;
            public List<Material> LocalizedMaterials = new List<Material>();
        }

        public MaterialReference[] LocalizedMaterials = { };

        public Material GetLocalizedMaterial(string mainTranslation, string secondaryTranslation)
        {
            foreach (MaterialReference r in LocalizedMaterials)
                foreach (Material m in r.LocalizedMaterials) if (m != null && m.name == secondaryTranslation) return m;
            return null;
        }
    }

    // The localized sprite named by the secondary translation.
    public class SpritesLocalizationManager : MonoBehaviour
    {
        [Serializable]
        public class SpriteReference
        {
            public Sprite NonLocalizedSprite;
            public List<Sprite> LocalizedSprites = new List<Sprite>();
        }

        public SpriteReference[] LocalizedSprites = { };

        public Sprite GetLocalizedSprite(string mainTranslation, string secondaryTranslation)
        {
            foreach (SpriteReference r in LocalizedSprites)
                foreach (Sprite s in r.LocalizedSprites) if (s != null && s.name == secondaryTranslation) return s;
            return null;
        }
    }
}
