/*
 * Abstract contract for platform services: SDK start-up; banner, interstitial and reward adverts;
 * app actions such as exit, splash closing, sharing and orientation; analytics and event logs;
 * leaderboards; and purchases. A concrete subclass supplies every behaviour. Interstitial and
 * reward adverts are addressed by a ScenePortal string. Showing a reward also takes a SubPortal,
 * and the badge check takes an array of them.
 */
namespace LanviVia;

public abstract class ValneniaBridgePlatform
{
	public abstract void InitSdk();

	public abstract void AdvertBannerShow();

	public abstract void AdvertBannerHide();

	public abstract void AdvertInterstitialShow(string ScenePortal);

	public abstract bool AdvertInterstitialIsReady(string ScenePortal);

	public abstract void AdvertRewardShow(string ScenePortal, string SubPortal);

	public abstract bool AdvertRewardIsReady(string ScenePortal);

	public abstract void AdvertRewardBadgeCheck(string ScenePortal, string[] SubPortal);

	public abstract void AppGameExit();

	public abstract void AppSplashClose();

	public abstract void AppStar();

	public abstract void AppShare(string title, string msg);

	public abstract int AppOSVersion();

	public abstract void AnalysisLog(string category, string parameters = null);

	public abstract void SocialRankUpload(string board, int score);

	public abstract bool SocialRankOpen(string board);

	public abstract bool PayBuyItem(string sku);

	public abstract void AppOrientation(int orientation);

	public abstract void EventLog(string name, bool once);
}
