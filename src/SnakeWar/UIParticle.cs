/*
 * Animates a pooled coin effect from a start point to a target, usually the home coin label, then
 * shows the new total. The total comes from the coin count read before the animation, plus coins
 * times unit; storage is not written here.
 */
using SnakeWar.Config;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SnakeWar
{
    public class UIParticle
    {
        public static void OnVideoReward(int coinAdd, Vector3 startPos, Text animLbl,
            int unit = 10)
        {
            InstanceFxCoins(startPos, SnakeAct.Ins.home.lblCoin.transform.position, coinAdd, animLbl, unit);
        }


        public static void InstanceFxCoins(Vector3 startPos, Vector3 endPos, int coins, Text animLbl,
            int unit = 10)
        {
            var preCoin = StorageSnake.GetCoin();
            var fx = MonoPools.Ins.SpawnFxCoin();
            fx.localScale = Vector3.one * 15f;
            fx.SetParent(SnakeAct.Ins.uiParticle);
            // startPos is in world space and is converted into the particle layer's local space;
            // the effect starts 15 times larger and shrinks to 1 over 0.3 s before flying.
            fx.localPosition = SnakeAct.Ins.uiParticle.InverseTransformPoint(startPos);
            DOTween.Sequence().Append(fx.DOScale(1, 0.3f)).AppendCallback(() =>
            {
                // 投掷金币
                var pos = new Vector3(0, 0.5f, -0.5f);
                fx.DOLocalPath(
                    new[]
                    {
                        pos,
                        SnakeAct.Ins.uiParticle.InverseTransformPoint(endPos),
                    },
                    1f);

                // A zero reward plays the losing animation.
                fx.GetComponent<Animator>().Play(coins == 0 ? "CoinFxLose" : "CoinFxSuc");

                DOTween.Sequence().Append(fx.DOScale(0.6f, 1f)).AppendCallback(() =>
                {
                    MonoPools.Ins.DeSpawn(fx.gameObject, 2);
                    // Example: 1000 stored coins, coins 5 and unit 10 show 1,050 under an English
                    // culture.
                    var now = preCoin + coins * unit;
                    SnakeAct.Ins.home.lblCoin.text = $"{now:N0}";
                    SnakeAct.Ins.home.lblCoin.transform.localScale = Vector3.one * 1.25f;
                    var tw = SnakeAct.Ins.home.lblCoin.transform.DOScale(1f, 0.45f);
                    tw.SetEase(Ease.OutElastic); //设置动画曲线
                    if (animLbl == null) return;
                    animLbl.text = $"{now:N0}";
                    // Random.Range(-3, 3) yields -3 to 2, so the start scale is 0.91 to 1.31,
                    // followed by one yoyo to 1 and back.
                    animLbl.GetComponent<RectTransform>().localScale = Vector3.one * (1.15f + 0.08f * Random.Range(-3, 3));
                    var rt = animLbl.GetComponent<RectTransform>().DOScale(Vector3.one, 0.15f);
                    rt.SetLoops(2, LoopType.Yoyo);
                    rt.SetEase(Ease.OutBack);
                });
            });
        }
    }
}
