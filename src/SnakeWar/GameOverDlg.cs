/*
 * When shown, fills the score, kill and rank labels from SnakeData. Each button first logs an
 * analytics event. Replay exits the round and starts a new one in the same mode, and close only
 * exits. Share sends a formatted message to the host app.
 */
using LanviVia;
using UnityEngine.UI;

namespace SnakeWar
{
    // layGameOver and layVictory: the round's score, kills and rank; replay, share or back home.
    public class GameOverDlg : UIDialog
    {
        public Text lblScore;
        public Text lblKill;
        public Text lblRank;
        private const string ShareTitle = "SnakeWar";
        private const string ShareMsg = "I scored {0} in SnakeWar!";

        public override void OnShown()
        {
            SnakeData data = SnakeData.Ins;
            lblScore.text = data.score.ToString();
            lblKill.text = data.kills.ToString();
            lblRank.text = data.rank.ToString();
        }

        public void OnBtnReplay()
        {
            ClickDismiss(() =>
            {
                AnaLog.GameOverReplay();
                DismissAll();
                // The current round is exited before PlayGame starts the next one with the mode
                // kept in SnakeData.
                SnakeGame.Ins.GameExit();
                SnakeAct.Ins.home.PlayGame(SnakeData.Ins.mode);
            });
        }

        public void OnBtnShare()
        {
            // Sharing leaves this dialog open.
            AnaLog.GameOverShare();
            ValneniaBridge.AppShare(ShareTitle, string.Format(ShareMsg, SnakeData.Ins.score));
        }

        public void OnBtnClose()
        {
            ClickDismiss(() =>
            {
                AnaLog.GameOverClose();
                DismissAll();
                SnakeGame.Ins.GameExit();
            });
        }

        public override bool OnBackPressed()
        {
            // Back does exactly what the close button does.
            OnBtnClose();
            return true;
        }
    }
}
