/*
 * Runs a tiered chest for time spent online. The stored chest value picks a tier, and Update
 * counts down that tier's seconds. When the countdown ends, RewardTime records the moment, and
 * OnBtnChest can then open ChestDlg with this component. OnRewardDismiss moves the stored value on
 * a tier and restarts the countdown. RewardTime and dataIndex are static, so this state lasts
 * while the component is disabled.
 */
using System;
using System.Linq;
using SnakeWar.Config;
using UnityEngine;
using UnityEngine.UI;

namespace SnakeWar
{
    public class OnlineChest : MonoBehaviour
    {
        /// <summary>
        /// Countdown seconds and coin rewards, paired by index; the stored chest value is matched
        /// against DataReward.
        /// </summary>
        public static readonly int[] DataTime = {10, 20, 30, 40, 50, 60};
        public static readonly int[] DataReward = {123, 457, 867, 1234, 2350, 4250};
        private static int dataIndex = -1;
        public Button button;
        public Text lblTimer;
        public GameObject reward;
        private float timerTime;

        public static long RewardTime = 0;

        /// <summary>
        /// Reading this resets RewardTime and refreshes the home screen whenever the stored value
        /// has moved to another tier.
        /// </summary>
        private int timer
        {
            get
            {
                int curIndex = GetDataTime();
                if (dataIndex != curIndex)
                {
                    dataIndex = curIndex;

                    RewardTime = 0;
                    if (SnakeAct.Ins != null)
                        SnakeAct.Ins.home.InfoUpdate();
                }

                return DataTime[dataIndex];
            }
        }

        private void Awake()
        {
            if (dataIndex == -1) dataIndex = GetDataTime();
        }

        private void OnEnable()
        {
            CheckRewardTime();
            if (RewardTime == 0)
                OnTimerStart();
        }

        private static int GetDataTime()
        {
            var o = 0;
            while (o < DataTime.Length)
            {
                // An unmatched stored value falls back to tier 0.
                if (StorageSnake.GetOnlineChest() == DataReward[o])
                    return o;
                ++o;
            }

            return 0;
        }

        public static int GetDataReward()
        {
            var o = 0;
            while (o < DataTime.Length)
            {
                if (StorageSnake.GetOnlineChest() == DataReward[o])
                    return o;
                ++o;
            }

            return 0;
        }

        public void OnRewardDismiss()
        {
            if (RewardTime != 0)
            {
                var upDateIndex = GetDataTime();
                // Advances one tier, but from the last tier (index 5) it steps back to index 4, so
                // 4250 becomes 2350.
                if (upDateIndex + 1 >= DataReward.Length)
                    upDateIndex -= 1;
                else
                    upDateIndex += 1;
                StorageSnake.SetOnlineChest(DataReward[upDateIndex]);
                RewardTime = 0;
                OnTimerStart();
            }
        }

        public void CheckRewardTime()
        {
            if (RewardTime > 0)
            {
                // RewardTime holds DateTime ticks, so this gives seconds since the countdown
                // ended; passing the tier's seconds opens the chest.
                var timer = (DateTime.Now - new DateTime(RewardTime)).TotalSeconds;
                if (timer > DataTime[GetDataReward()])
                {
                    OnBtnChest();
                }
            }
        }

        private void Update()
        {
            if (timerTime > 0)
            {
                lblTimer.text = ((int)timerTime).TimerToMMSS();
                timerTime -= Time.deltaTime;
                // timerTime stays negative afterward, which stops this branch until the next
                // start.
                if (timerTime < 0)
                    OnTimerOver();
            }
        }

        private void OnTimerStart()
        {
            // A pending reward is claimed first; that call re-enters here after clearing
            // RewardTime, so the countdown is set either way.
            OnRewardDismiss();
            if (RewardTime == 0)
                timerTime = timer;
        }

        public void OnTimerOver()
        {
            lblTimer.text = String.Empty;

            if (RewardTime == 0)
            {
                RewardTime = DateTime.Now.Ticks;
            }
        }

        public void OnBtnChest()
        {
            if (RewardTime > 0)
            {
                AnaLog.HomeBtnOnlineChest();
                ChestDlg.ShowDlg(this);
            }
        }

        public int GetCoin()
        {
            return DataReward[GetDataReward()];
        }
    }
}
