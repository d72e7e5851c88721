/*
 * Button subclass that plays a click sound on press and tints an extra list of graphics to match
 * the selection state using DOTween. DoStateTransition picks the colour from the button's
 * ColorBlock and, while the object is active in the hierarchy, tweens each entry of items toward
 * it. SoundPlay either uses the assigned clip or, when no GameApp exists, falls back to the shared
 * menu sound from ResAssets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class UIButton : Button
{
    public bool isSound;
    public bool colorChild = false;
    /// <summary>
    /// Graphics tinted alongside the button; state changes only tint them when the list is
    /// non-empty.
    /// </summary>
    public List<MaskableGraphic> items;
    [Space]
    public Transform icon;
    public Text label;
    public AudioClip clip;

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color color;
        switch (state)
        {
            case SelectionState.Normal:
                color = base.colors.normalColor;
                break;
            case SelectionState.Highlighted:
                color = base.colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                color = base.colors.pressedColor;
                break;
            case SelectionState.Selected:
                color = base.colors.selectedColor;
                break;
            case SelectionState.Disabled:
                color = base.colors.disabledColor;
                break;
            // Any other state uses black, but the second switch tints nothing for it, and nothing
            // for Disabled either.
            default:
                color = Color.black;
                break;
        }
        if (base.gameObject.activeInHierarchy)
        {
            if (items.Count > 0)
            {
                switch (state)
                {
                    case SelectionState.Normal:
                        foreach (var item in items)
                        {
                            // With Transition.None the tween lasts 0 seconds and the colour
                            // changes at once; otherwise it lasts colors.fadeDuration, for example
                            // 0.1 seconds.
                            item.DOColor(color, transition == Transition.None ? 0 : base.colors.fadeDuration);
                        }
                        break;
                    case SelectionState.Highlighted:
                        foreach (var item in items)
                        {
                            item.DOColor(color, transition == Transition.None ? 0 : base.colors.fadeDuration);
                        }
                        break;
                    case SelectionState.Pressed:
                        {
                            Color colormask;
                            // The parsed grey is applied at once, keeping each item's own alpha,
                            // so the press visibly darkens before fading toward pressedColor.
                            ColorUtility.TryParseHtmlString("#AFAFAFFF", out colormask);
                            foreach (var item in items)
                            {
                                Color masked = colormask;
                                masked.a = item.color.a;
                                item.color = masked;
                                item.DOColor(color, transition == Transition.None ? 0 : base.colors.fadeDuration);
                            }
                        }
                        break;
                    case SelectionState.Selected:
                        foreach (var item in items)
                        {
                            item.DOColor(color, transition == Transition.None ? 0 : base.colors.fadeDuration);
                        }
                        break;
                }
            }
        }
    }

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The sound plays on press rather than on release, so it is heard even if the click is
        // later cancelled.
        SoundPlay();
        base.OnPointerDown(eventData);
    }

    public void SetText(string text)
    {
        // Unity's bool conversion skips the call when no label is assigned.
        if (label) label.text = text;
    }

    public void SoundPlay()
    {
        try
        {
            // With GameApp present, sound needs interactable, isSound and a clip all true; without
            // GameApp it always plays, using sMenu when clip is null.
            if ((this.interactable && this.isSound && clip != null) || GameApp.Instance == null)
            {
                // PlayClipAtPoint plays through a temporary audio source at the world origin.
                AudioSource.PlayClipAtPoint(clip == null ? ResAssets.Instance.sMenu : clip, Vector3.zero);
            }
        }
        catch (Exception e)
        {
        }
    }
}
