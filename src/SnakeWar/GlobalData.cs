using UnityEngine;

namespace SnakeWar
{
    public static class GlobalData
    {
        // Set by home buttons whose dialog refreshes the home's red dots when it closes.
        public static bool tmpSign;

        public enum NetOperateKey
        {
            InEndlessMode,
            InBattleMode,
            InTimingMode,
            InTaskMode,
            InWheelMode,
            InRankMode
        }

        // True (and a toast) when there is no network: the caller stops.
        public static bool CheckInternet(NetOperateKey key)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable) return false;
            ToastUtil.Show("No network connection, please try again later.");
            return true;
        }
    }
}
