/*
 * Each button logs its choice and dismisses only this dialog. Confirm then asks the host for a
 * rewarded video, passing Portal and By as labels. Skip and close end the round at once.
 */
using LanviVia;

namespace SnakeWar
{
    // layRevive: a reward video revives the player; skip or close ends the round.
    public class ReviveDlg : UIDialog
    {
        private const string Portal = "GameRevive";
        private const string By = "video";

        public void OnBtnConfirm()
        {
            ClickDismiss(() =>
            {
                AnaLog.GameReviveConfirm(By);
                Dismiss();
                // OnReviveOk receives the success. The other callback ends the round only if it is
                // still in Reviving, so a round that has already moved on is left alone.
                ValneniaBridge.AdvertRewardShow(Portal, By, SnakeGame.Ins.OnReviveOk, () =>
                {
                    if (SnakeGame.Ins.status == GameStatus.Reviving) SnakeGame.Ins.GameOver(0f);
                });
            });
        }

        public void OnBtnSkip()
        {
            ClickDismiss(() =>
            {
                AnaLog.GameReviveSkip();
                Dismiss();
                SnakeGame.Ins.GameOver(0f);
            });
        }

        public void OnBtnClose()
        {
            ClickDismiss(() =>
            {
                AnaLog.GameReviveClose();
                Dismiss();
                SnakeGame.Ins.GameOver(0f);
            });
        }

        public override bool OnBackPressed()
        {
            OnBtnClose();
            return true;
        }
    }
}
