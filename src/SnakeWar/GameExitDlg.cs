using LanviVia;

namespace SnakeWar
{
    // layGameExit: in a round, confirm ends it and goes home; at the home, confirm quits the app.
    public class GameExitDlg : UIDialog
    {
        public void OnBtnConfirm()
        {
            ClickDismiss(() =>
            {
                DismissAll();
                if (SnakeGame.Ins.status == GameStatus.Waiting) ValneniaBridge.AppGameExit();
                else SnakeGame.Ins.GameExit();
            });
        }

        public void OnBtnCancel()
        {
            ClickDismiss(Dismiss);
        }
    }
}
