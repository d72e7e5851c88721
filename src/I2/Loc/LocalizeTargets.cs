/*
 * Adapters that let a Localize component read and apply translations on Unity components: audio
 * sources, mesh renderers, sprite renderers and video players, plus descriptors that decide when
 * child and prefab targets apply. Each target class registers a type descriptor with
 * LocalizationManager, so AutoRegister can be reached from both its static constructor and the
 * runtime load hook. For each target, GetFinalTerms works out the terms from the component's
 * current state and any attached manager, and DoLocalize writes the translated results back.
 */
using UnityEngine;


namespace I2.Loc
{
    public class LocalizeTarget_UnityStandard_AudioSource : LocalizeTarget<AudioSource>
	{
		/// <summary>
		/// The static constructor runs AutoRegister when the type is first touched; the attribute
		/// below also calls it when the runtime loads.
		/// </summary>
		static LocalizeTarget_UnityStandard_AudioSource() { AutoRegister(); }
		[UnityEngine.RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			LocalizationManager.RegisterTarget(new LocalizeTargetDesc_Type<AudioSource, LocalizeTarget_UnityStandard_AudioSource>() { Name = "Audio:Clip", Priority = 0 });
		}
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.AudioClip; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.AudioClip; }
		public override bool CanUseSecondaryTerm() { return true; }
		public override bool AllowMainTermToBeRTL() { return false; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			// The terms come from the hierarchy, not from Main or Secondary: the primary term is
			// the first child's name, or null when there are no children.
			Transform trans = cmp.transform.childCount > 0 ? cmp.transform.GetChild(0) : null;
			primaryTerm = trans ? trans.name : null;

			// The secondary term is the first child of that first child. For example, a child "A"
			// with its own child "B" gives primaryTerm "A" and secondaryTerm "B"; if either level
			// is missing, the term is null.
			Transform transChild = trans && trans.childCount > 0 ? trans.GetChild(0) : null;
			secondaryTerm = transChild ? transChild.name : null;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			Transform trans = cmp.transform.childCount > 0 ? cmp.transform.GetChild(0) : null;
			// The translations are written back into the same two child names that GetFinalTerms
			// read.
			if (trans) trans.name = mainTranslation;

			Transform transChild = trans && trans.childCount > 0 ? trans.GetChild(0) : null;
			if (transChild) transChild.name = secondaryTranslation.Trim();
		}
	}

    public class LocalizeTargetDesc_Child : LocalizeTargetDesc<LocalizeTarget_UnityStandard_Child>
	{
		public override bool CanLocalize(Localize cmp)
		{
			// Objects with an FSMAdapter are always rejected. Otherwise this target applies only
			// when the object has at least one child.
			FSMAdapter fsm = cmp.GetComponent<FSMAdapter>();
			if (fsm != null)
				return false;

			return cmp.transform.childCount > 0;
		}
	}

	public class LocalizeTarget_UnityStandard_MeshRenderer : LocalizeTarget<MeshRenderer>
	{
		static LocalizeTarget_UnityStandard_MeshRenderer() { AutoRegister(); }
		[UnityEngine.RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			LocalizationManager.RegisterTarget(new LocalizeTargetDesc_Type<MeshRenderer, LocalizeTarget_UnityStandard_MeshRenderer>() { Name = "Mesh:Prefab", Priority = 0 });
		}
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.GameObject; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.GameObject; }
		public override bool CanUseSecondaryTerm() { return false; }
		public override bool AllowMainTermToBeRTL() { return false; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = Main;
			secondaryTerm = Secondary;
			// Reassigning Secondary does not change secondaryTerm, which is already set. It only
			// changes the key for the material lookup below, replacing it with the current shared
			// material's name.
			if( mTarget != null && mTarget.sharedMaterial != null )
				Secondary = mTarget.sharedMaterial.name;
			MaterialLocalizationManager mtManager = cmp.GetComponent<MaterialLocalizationManager>();
			if (mtManager != null)
			{
				// This takes the first reference whose non-localized material name matches.
				// secondaryTerm becomes the name of its first localized material. With no manager,
				// no match or an empty list, secondaryTerm keeps the passed Secondary.
				MaterialLocalizationManager.MaterialReference mtRef = System.Array.Find(mtManager.LocalizedMaterials, x => x.NonLocalizedMaterial.name == Secondary);
				if (mtRef != null && mtRef.LocalizedMaterials.Count > 0)
					secondaryTerm = mtRef.LocalizedMaterials[0].name;
			}
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			// A GameObject found for the translation is stored under "Mesh:Prefab", and the
			// material step is skipped. When none is found, the stored value is cleared first.
			GameObject GO = cmp.FindTranslatedObject<GameObject>(mainTranslation);
			if (GO)
			{
				cmp.SetObjectValue("Mesh:Prefab", GO);
				return;
			}
			else
			{
				cmp.SetObjectValue("Mesh:Prefab", null);
			}

			MaterialLocalizationManager mtManager = cmp.GetComponent<MaterialLocalizationManager>();
			if (mtManager != null)
			{
				// The material is replaced only when the manager resolves one for this term pair.
				Material mtTranslated = mtManager.GetLocalizedMaterial(mainTranslation, secondaryTranslation);
				if (mtTranslated)
					mTarget.material = mtTranslated;
			}
		}
	}

    public class LocalizeTargetDesc_Prefab : LocalizeTargetDesc<LocalizeTarget_UnityStandard_Prefab>
	{
		public override bool CanLocalize(Localize cmp)
		{
			// This target never applies outside play mode.
			if (!Application.isPlaying)
				return false;
			// It accepts only these five term types, read from mType.
			if (mType == eTermType.Object || mType == eTermType.GameObject || mType == eTermType.Sprite || mType == eTermType.Font || mType == eTermType.Material)
				return true;
			return false;
		}
	}


	public class LocalizeTarget_UnityStandard_SpriteRenderer : LocalizeTarget<SpriteRenderer>
	{
		static LocalizeTarget_UnityStandard_SpriteRenderer() { AutoRegister(); }
		[UnityEngine.RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			LocalizationManager.RegisterTarget(new LocalizeTargetDesc_Type<SpriteRenderer, LocalizeTarget_UnityStandard_SpriteRenderer>() { Name = "Sprite:Renderer", Priority = 0 });
		}
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.Sprite; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.Sprite; }
		public override bool CanUseSecondaryTerm() { return false; }
		public override bool AllowMainTermToBeRTL() { return false; }
		public override bool AllowSecondTermToBeRTL() { return false; }

		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			primaryTerm = Main;
			secondaryTerm = Secondary;

			// Unlike the mesh target, this one does not swap Secondary for the current asset's
			// name before the lookup. The current sprite's name is used only when no
			// SpritesLocalizationManager is attached.
			SpritesLocalizationManager spLocal = cmp.GetComponent<SpritesLocalizationManager>();
			if (spLocal != null)
			{
				SpritesLocalizationManager.SpriteReference spRef = System.Array.Find(spLocal.LocalizedSprites, x => x.NonLocalizedSprite.name == Secondary);
				if (spRef != null && spRef.LocalizedSprites.Count > 0)
					secondaryTerm = spRef.LocalizedSprites[0].name;
			}
			else if( mTarget!=null && mTarget.sprite!=null )
				secondaryTerm = mTarget.sprite.name;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			// The object value is always set, to null when no Sprite matches the translation. An
			// attached manager can then override the renderer's sprite directly.
			cmp.SetObjectValue("Sprite:Renderer", cmp.FindTranslatedObject<Sprite>(mainTranslation));

			SpritesLocalizationManager spLocal = cmp.GetComponent<SpritesLocalizationManager>();
			if (spLocal != null)
			{
				Sprite sp = spLocal.GetLocalizedSprite(mainTranslation, secondaryTranslation);
				if (sp)
					mTarget.sprite = sp;
			}
		}
	}

	public class LocalizeTarget_UnityStandard_VideoPlayer: LocalizeTarget<UnityEngine.Video.VideoPlayer>
	{
		static LocalizeTarget_UnityStandard_VideoPlayer() { AutoRegister(); }
		[UnityEngine.RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			LocalizationManager.RegisterTarget(new LocalizeTargetDesc_Type<UnityEngine.Video.VideoPlayer, LocalizeTarget_UnityStandard_VideoPlayer>() { Name = "Video:Clip", Priority = 0 });
		}
		public override eTermType GetPrimaryTermType(Localize cmp) { return eTermType.VideoClip; }
		public override eTermType GetSecondaryTermType(Localize cmp) { return eTermType.VideoClip; }
		public override bool CanUseSecondaryTerm() { return false; }
		public override bool AllowMainTermToBeRTL() { return false; }
		public override bool AllowSecondTermToBeRTL() { return false; }


		public override void GetFinalTerms(Localize cmp, string Main, string Secondary, out string primaryTerm, out string secondaryTerm)
		{
			// Main is ignored. The primary term is the current clip's name, or an empty string
			// with no clip, and there is never a secondary term.
			primaryTerm = mTarget.clip ? mTarget.clip.name : "";
			secondaryTerm = null;
		}

		public override void DoLocalize(Localize cmp, string mainTranslation, string secondaryTranslation)
		{
			// The lookup result is assigned directly, so a failed lookup leaves the player with a
			// null clip.
			mTarget.clip = cmp.FindTranslatedObject<UnityEngine.Video.VideoClip>(mainTranslation);
		}
	}
}
