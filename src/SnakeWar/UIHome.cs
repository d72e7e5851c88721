using System.Collections.Generic;
using System.Linq;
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
        public int nowLvl { get; private set; }
        private int preLvl;
        public Image taskRedP;

        public static string RankKey = "2022_02";

        public void OnCreate(SnakeAct ctx)
        {
            this.ctx = ctx;

            lblCoin.text = StaticConfig.I.GetInt(GameConst.Coin).ToString();
        }

        public void Show(bool fromSkin = false)
        {
            if (gameObject.activeSelf || fromSkin) InfoUpdate();

            btnWheel.SetActive(!StaticConfig.I.GetBool(GameConst.WheelRed));

            if (GlobalData.tmpSign)
            {
                GlobalData.tmpSign = false;
                EventManager.Dispatch(SnakeCmd.Tmp.ToString(), null);
            }
            else
            {
                var seq = SfxComposite.OnDoShowUIDefault(gameObject);
                seq?.AppendCallback(() => { });

                if (UIBg.I.tweenCoin.isActiveAndEnabled == false)
                    UIBg.I.tweenCoin.enabled = true;
                UIBg.I.tweenCoin.GetComponentInChildren<Text>().text =
                    StaticConfig.I.GetInt(GameConst.Coin).ToString("N0");
                UIBg.I.tweenCoin.PlayForward();
            }
        }

        public void InfoUpdate()
        {
            lblCoin.text = GameSystem.UITool.FormatToUI(StaticConfig.I.GetInt(GameConst.Coin));
            if (PlayerCpt.I.tweenCoin.isActiveAndEnabled == false)
                PlayerCpt.I.tweenCoin.enabled = true;
            PlayerCpt.I.tweenCoin.GetComponentInChildren<Text>().text =
                StaticConfig.I.GetInt(GameConst.Coin).ToString("N0");
            PlayerCpt.I.tweenCoin.PlayForward();

            var exp = StaticConfig.I.GetInt(GameConst.Exp);
            nowLvl = GetLvl(exp);
            lblLvl.text = nowLvl.ToString();
            var lvlPercent = GetLvlProgress(nowLvl, exp);
            lvlProgress.transform.localScale = new Vector2(lvlPercent, 1);
            lvlProgress.transform.Find("flash").localPosition = new Vector3(lvlPercent * 136, 0);
        }

        private static int GetLvl(int exp)
        {
            var lvl = 0;
            var expMax = 0;
            while (exp >= expMax)
            {
                lvl++;
                expMax += GameConfig.I.levelExp;
            }

            return lvl;
        }

        public static float GetLvlProgress(int lvl, int exp)
        {
            var expMax = GameConfig.I.levelExp * lvl;
            var expMin = 0;
            for (var i = lvl - 1; i >= 1; i--)
            {
                expMin += GameConfig.I.levelExp * i;
            }

            var lvP = (exp - expMin) / (float) (expMax - expMin);
            return lvP;
        }

        public void PlayGame(PlayMold mold)
        {
            if (LevelConfig.I.levelId < 11 &&
                (mold == PlayMold.Battle || mold == PlayMold.Track ||
                 mold == PlayMold.Timing))
            {
                UIToast.I.ShowOnMiddle("You need level 11 " + mold + " mode unlocking.");
                return;
            }

            UIProgress.I.Show(LoadingComposite.OnLoadLevel, name, "Enter Level",
                () =>
                {
                    UIReward.I.OnClose();
                    var lvCfg = LevelConfig.I.GetBean();
                    var map = GlobalData.GetCurMap();
                    var level = ctx.Instance<LevelGame>();

                    level.Init(lvCfg.contents.ToArray(), map);
                    Destroy(gameObject);
                    if (mold is PlayMold.Battle) Destroy(PlayerCpt.I.gameObject);
                });
        }

        public void CheckTaskRedP()
        {
            if (StaticConfig.I.GetString(GameConst.Tasks).Equals(""))
                GameUtil.AddDefaultTaskIns();
            var taskIns = GameUtil.GetTaskIns();
            var red = false;
            foreach (var detail in taskIns.taskIns.SelectMany(detailsList => detailsList.details))
            {
                if (detail == null) continue;
                if (detail.state != State.finish) continue;
                red = true;
            }

            taskRedP.gameObject.SetActive(red);
        }

        public void OnBtnEndless()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InEndlessMode)) return;
            AnalyticsDo.I.ClickStartGame(AnalyticsDo.ModeIndex.Endless);
            GlobalData.playMold = PlayMold.Endless;
            GlobalData.eventDic = new Dictionary<string, object>();
            var type = StaticConfig.I.GetInt(GameConst.ModeEndless);
            GlobalData.eventDic.Add("touchStartGame", type == 0 ? "Mode1" : "Mode2");
            PlayGame(PlayMold.Endless);
        }

        public void OnBtnBattle()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InBattleMode)) return;
            AnalyticsDo.I.ClickStartGame(AnalyticsDo.ModeIndex.Battle);
            GlobalData.playMold = PlayMold.Battle;
            GlobalData.eventDic = new Dictionary<string, object>();
            GlobalData.eventDic.Add("touchStartGame", "Mode1");
            PlayGame(PlayMold.Battle);
        }

        public void OnBtnTiming()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InTimingMode)) return;
            AnalyticsDo.I.ClickStartGame(AnalyticsDo.ModeIndex.Timing);
            GlobalData.playMold = PlayMold.Timing;
            GlobalData.eventDic = new Dictionary<string, object>();
            GlobalData.eventDic.Add("touchStartGame", "Mode1");
            PlayGame(PlayMold.Timing);
        }

        public void OnBtnTheme()
        {
            var go = ObjectLoader.CreateInstance(UIMold.UIMap.GetSelectGameObject());
            go.SetActive(true);
        }

        public void OnBtnCoin()
        {
            ctx.PopUpUI(UIMold.UIGetCoin);
            AnalyticsDo.I.OtherUiAcAdd("1_8 gameHome_clickGetRmbBtn");
        }

        public void OnBtnRemove()
        {
            ctx.PopUpUI(UIMold.UINoAd);
            AnalyticsDo.I.OtherUiAcAdd("1_9 GameHome_ClickNoADBtn", false);
        }

        public void OnBtnGiftPkg()
        {
            if (!GlobalData.CheckCanOpenGiftPackage()) return;

            GiftPackagePopUp.I.Show((int) GiftPackagePopUp.BuyMode.Normal, false);
        }

        public void OnBtnVideo()
        {
            if (!GlobalData.CheckCanOpenGift())
            {
                UICountDown.I.label.gameObject.SetActive(true);
                return;
            }

            GlobalData.adSource = GlobalData.AdSource.FreeCoin;
            ctx.PopUpUI(UIMold.UIWatchAdGetCoin);
        }

        public void OnBtnInfo()
        {
            ctx.PopUpUI(UIMold.UIInfo);
        }

        public void OnBtnSet()
        {
            ctx.PopUpUI(UIMold.UISet);
        }

        public void OnBtnMarket()
        {
            ctx.PopUpUI(UIMold.UIMarket);
        }

        public void OnBtnSignIn()
        {
            GlobalData.tmpSign = true;
            ctx.PopUpUI(UIMold.UISignIn);
            AnalyticsDo.I.OtherUiAcAdd("1_10 gameHome_clickDailyBtn");
        }

        public void OnBtnTask()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InTaskMode)) return;
            GlobalData.tmpSign = true;
            ctx.PopUpUI(UIMold.UITaskMain);
            AnalyticsDo.I.OtherUiAcAdd("1_11 operation_clickTaskBtn", false);
        }

        public void OnBtnWheel()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InWheelMode)) return;
            GlobalData.tmpSign = true;
            ctx.PopUpUI(UIMold.UINewWheel);
        }

        public void OnBtnRank()
        {
            if (GlobalData.CheckInternet(GlobalData.NetOperateKey.InRankMode)) return;
            GlobalData.tmpSign = true;
            LeaderboadDataController.Instance.UploadMyScoreTotal();

            ctx.PopUpUI(UIMold.UIRank);
        }
    }
}
