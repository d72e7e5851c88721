/*
 * Implements every bridge call as a no-op. The void methods do nothing, and each query returns its
 * type's default. So the ready checks, SocialRankOpen and PayBuyItem report false, and
 * AppOSVersion reports 0.
 */
using UnityEngine;

namespace LanviVia;

/// <summary>
/// Android side of the platform bridge.
/// </summary>
public class ValneniaPlatAndroid : ValneniaBridgePlatform
{
	public override void InitSdk()
	{
	}

	public override void AdvertBannerShow()
	{
	}

	public override void AdvertBannerHide()
	{
	}

	public override void AdvertInterstitialShow(string ScenePortal)
	{
	}

	public override bool AdvertInterstitialIsReady(string ScenePortal)
	{
		return default(bool);
	}

	public override void AdvertRewardShow(string ScenePortal, string SubPortal)
	{
	}

	public override bool AdvertRewardIsReady(string ScenePortal)
	{
		return default(bool);
	}

	public override void AdvertRewardBadgeCheck(string ScenePortal, string[] SubPortal)
	{
	}

	public override void AppGameExit()
	{
	}

	public override void AppSplashClose()
	{
	}

	public override void AppStar()
	{
	}

	public override void AppShare(string title, string msg)
	{
	}

	/// <summary>
	/// Gives 0 on every call, whatever the device.
	/// </summary>
	public override int AppOSVersion()
	{
		return default(int);
	}

	public override void AnalysisLog(string category, string parameters = null)
	{
	}

	public override void SocialRankUpload(string board, int score)
	{
	}

	public override bool SocialRankOpen(string board)
	{
		return default(bool);
	}

	/// <summary>
	/// Gives false for any sku, null included.
	/// </summary>
	public override bool PayBuyItem(string sku)
	{
		return default(bool);
	}

	public override void AppOrientation(int orientation)
	{
	}

	public override void EventLog(string name, bool once)
	{
	}
}
