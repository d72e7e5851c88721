/*
 * Shows the label at its start position, fully opaque, then moves it 60 units up while the group
 * fades to zero over 0.8 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
    // A "+N" label that rises and fades; a new score restarts it.
    public class SnakeGameUiFlyScore : MonoBehaviour
    {
        public Text label;
        public CanvasGroup canvas;
        private const float Rise = 60f;
        private const float Duration = 0.8f;

        public void Play(int score)
        {
            label.text = "+" + score;
            // Killing the running tweens first stops an earlier play from still moving or fading
            // the label after the reset.
            label.transform.DOKill();
            canvas.DOKill();
            label.transform.localPosition = Vector3.zero;
            canvas.alpha = 1f;
            label.transform.DOLocalMove(Vector3.up * Rise, Duration);
            canvas.DOFade(0f, Duration);
        }
    }
}
