/*
 * Runs the home screen. OnCreate stores the SnakeAct context, and Show and InfoUpdate refresh
 * coins, nickname and level from StorageSnake. The button handlers open popups or start a game.
 * Level and progress come from experience through cumulative SnakeConfig.LvlExp costs. The
 * sign-in, task, wheel and rank buttons set GlobalData.tmpSign, so the next Show only rechecks the
 * task dot instead of activating the panel. Buttons guarded by GlobalData.CheckInternet stop when
 * it returns true.
 */
using System.Collections.Generic;
using System.Linq;
using LanviVia;
using SnakeWar.Config;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
    public class UIHome : MonoBehaviour
    {
        public Text lblCoin;
        public Text lblNick;
        public Text lblLvl;
        public Image icon;
        public Image lvlProgress;

        public GameObject btnNoAd;
        public GameObject btnWheel;

        public Image tipSignIn;

        private SnakeAct ctx;
        /// <summary>
        /// Set by InfoUpdate; PlayGame reads it to lock modes below level 11.
        /// </summary>
        public int nowLvl { get; private set; }
        private int preLvl;
        public Image taskRedP;

        public static string RankKey = "2022_02";
        private const int TaskCount = 5;
        private const string TaskDone = "-1";

        public void OnCreate(SnakeAct ctx)
        {
            this.ctx = ctx;

            lblCoin.text = StorageSnake.GetCoin().ToString();
            CheckTaskRedP();
        }

        public void Show(bool fromSkin = false)
        {
            // Labels are refreshed only when the panel is already visible or the call comes from
            // the skin screen.
            if (gameObject.activeSelf || fromSkin) InfoUpdate();

            btnWheel.SetActive(StorageSnake.GetWheelTap() > 0);
            btnNoAd.SetActive(!StorageSnake.GetNoAd());
            GiftPkgLogic.Ins.OnEnterHome();

            if (GlobalData.tmpSign)
            {
                GlobalData.tmpSign = false;
                CheckTaskRedP();
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        public void InfoUpdate()
        {
            // Unlike OnCreate, coins here go through CoinEnglish formatting.
            lblCoin.text = CoinEnglish.Ins.GetBankCoin(StorageSnake.GetCoin());
            lblNick.text = OwnInfo.Ins.nick;

            var exp = StorageSnake.GetGameExp();
            nowLvl = GetLvl(exp);
            lblLvl.text = nowLvl.ToString();
            var lvlPercent = GetLvlProgress(nowLvl, exp);
            lvlProgress.transform.localScale = new Vector2(lvlPercent, 1);
            // The flash marker follows the end of the bar, reaching 136 local units at full
            // progress.
            lvlProgress.transform.Find("flash").localPosition = new Vector3(lvlPercent * 136, 0);
        }

        /// <summary>
        /// Adds level costs until the running total exceeds exp, and returns the level reached.
        /// With costs 100, 200: exp 0 gives 1, exp 100 gives 2, exp 299 still gives 2.
        /// </summary>
        private static int GetLvl(int exp)
        {
            var lvl = 0;
            var expMax = 0;
            while (exp >= expMax)
            {
                lvl++;
                expMax += LvlCost(lvl);
            }

            return lvl;
        }

        /// <summary>
        /// Returns the fraction of the current level done: expMin sums the costs of lower levels,
        /// and expMax adds this level's cost. With costs 100, 200, level 2 at exp 150 gives (150 -
        /// 100) / 200 = 0.25.
        /// </summary>
        public static float GetLvlProgress(int lvl, int exp)
        {
            var expMax = LvlCost(lvl);
            var expMin = 0;
            for (var i = lvl - 1; i >= 1; i--)
            {
                expMin += LvlCost(i);
            }

            expMax += expMin;
            return (exp - expMin) / (float) (expMax - expMin);
        }

        // Exp cost of level lvl; levels past the table cost its last entry.
        private static int LvlCost(int lvl)
        {
            // lvl must be at least 1, since 0 would index -1.
            return SnakeConfig.LvlExp[Mathf.Min(lvl, SnakeConfig.LvlExp.Length) - 1];
        }

        public void PlayGame(PlayMode mode)
        {
            // Endless is always allowed; the mode buttons have already logged the start and stored
            // the mode before this check.
            if (nowLvl < 11 &&
                (mode == PlayMode.Battle ||
                 mode == PlayMode.Timing))
            {
                ToastUtil.Show("You need level 11 " + mode + " mode unlocking.");
                return;
            }

            // The panel is hidden and the game started inside the transition callback.
            ctx.transition.Show(
                () =>
                {
                    gameObject.SetActive(false);
                    ctx.game.GameStart(mode);
                }, null);
        }

        public void CheckTaskRedP()
        {
            var red = false;
            for (var id = 1; id <= TaskCount; id++)
            {
                // Task items are '|'-separated strings; the dot shows if any of tasks 1–5 has
                // TaskDone as its first field.
                if (StorageSnake.GetTaskItem(id).Split('|')[0] != TaskDone) continue;
                red = true;
            }

            taskRedP.gameObject.SetActive(red);
        }

        public void OnBtnEndless()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InEndlessMode)) return;
            AnaLog.GameStart();
            SnakeData.Ins.mode = PlayMode.Endless;
            PlayGame(PlayMode.Endless);
        }

        public void OnBtnBattle()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InBattleMode)) return;
            AnaLog.GameStart();
            SnakeData.Ins.mode = PlayMode.Battle;
            PlayGame(PlayMode.Battle);
        }

        public void OnBtnTiming()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InTimingMode)) return;
            AnaLog.GameStart();
            SnakeData.Ins.mode = PlayMode.Timing;
            PlayGame(PlayMode.Timing);
        }

        public void OnBtnTheme()
        {
            ctx.theme.gameObject.SetActive(true);
            ctx.theme.Show();
            AnaLog.HomeBtnTheme();
        }

        public void OnBtnCoin()
        {
            ctx.PopUpUI(ResSnake.Ins.layMarket);
            AnaLog.HomeBtnCoinAdd();
        }

        public void OnBtnRemove()
        {
            ValneniaBridge.PayBuyItem(ChargeData.SkuRemoveAd);
            AnaLog.HomeBtnRemoveAds();
        }

        public void OnBtnGiftPkg()
        {
            if (!GiftPkgLogic.Ins.isOpen) return;

            ctx.PopUpUI(ResSnake.Ins.layGPkg);
        }

        public void OnBtnVideo()
        {
            ctx.PopUpUI(ResSnake.Ins.layVideoCoin);
            AnaLog.HomeBtnVideoCoins();
        }

        public void OnBtnInfo()
        {
            ctx.PopUpUI(ResSnake.Ins.layOwnInfo);
            AnaLog.HomeBtnInfo();
        }

        public void OnBtnSet()
        {
            ctx.PopUpUI(ResSnake.Ins.laySetting);
            AnaLog.HomeBtnSetting();
        }

        public void OnBtnMarket()
        {
            ctx.PopUpUI(ResSnake.Ins.layMarket);
            AnaLog.HomeBtnMarket();
        }

        public void OnBtnSignIn()
        {
            GlobalData.tmpSign = true;
            ctx.PopUpUI(ResSnake.Ins.laySignIn);
            AnaLog.HomeBtnSignIn();
        }

        public void OnBtnTask()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InTaskMode)) return;
            GlobalData.tmpSign = true;
            ctx.PopUpUI(ResSnake.Ins.layTask);
            AnaLog.HomeBtnTask();
        }

        public void OnBtnWheel()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InWheelMode)) return;
            GlobalData.tmpSign = true;
            ctx.PopUpUI(ResSnake.Ins.layWheel);
        }

        public void OnBtnRank()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InRankMode)) return;
            GlobalData.tmpSign = true;
            // The best score is uploaded under RankKey before the same board is opened.
            ValneniaBridge.SocialRankUpload(RankKey, StorageSnake.GetMaxScore());

            ValneniaBridge.SocialRankOpen(RankKey);
            AnaLog.HomeBtnRank();
        }
    }
}
