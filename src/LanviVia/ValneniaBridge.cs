/*
 * Routes platform services from static methods to the native platform object held by the single
 * Instance: SDK start-up, banner, interstitial and rewarded adverts, analytics, rating, sharing,
 * purchases, leaderboards and exit. Awake must run first, because it sets Instance and creates
 * plat, which the static methods reach through NativeHost. On Android and iPhone the calls are
 * forwarded; on other platforms most of them print a message or run the supplied callbacks at
 * once. Results arrive later through the public instance methods at the end, which run the
 * callbacks stored in static fields by the earlier requests.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace LanviVia
{
	public class ValneniaBridge : MonoBehaviour
	{
		public ValneniaBridgePlatform plat;

		/// <summary>
		/// Default set by InitAdvertCB resumes the game through GameApp's focus handler.
		/// </summary>
		public static Action HomeResumeCB;

		/// <summary>
		/// Default set by InitAdvertCB forwards to the reward close callback, so a failed fill ends
		/// the flow the same way a closed advert does.
		/// </summary>
		public static Action AdvertRewardNoFill;

		/// <summary>
		/// Hold the callbacks of the latest advert request; each new request overwrites them.
		/// </summary>
		private static Action AdvertRewardOkCB;

		private static Action AdvertRewardCloseCB;

		private static Action AdvertInterstitialOkCB;

		/// <summary>
		/// Assigned by game code; OnPaySuccess and OnPaySkuInfo invoke them with the string they
		/// receive.
		/// </summary>
		public static Action<string> PaySuccessCB;

		public static Action<string> PaySkuInfoCB;

		public static ValneniaBridge Instance { get; private set; }

		private static ValneniaBridgePlatform NativeHost => ValneniaBridge.Instance.plat;

		private void Awake()
		{
			ValneniaBridge.Instance = this;
			// On Android, reads the installed package's first signature, takes the hashCode of its
			// character form and compares it with a fixed value; on a mismatch the app quits and
			// plat is never assigned.
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaObject packageInfo = activity.Call<AndroidJavaObject>("getPackageManager", new object[0]).Call<AndroidJavaObject>("getPackageInfo", new object[]
				{
					activity.Call<string>("getPackageName", new object[0]),
					64
				});
				if (packageInfo.Get<AndroidJavaObject[]>("signatures")[0].Call<AndroidJavaObject>("toCharsString", new object[0]).Call<int>("hashCode", new object[0]) != 1247849039)
				{
					Application.Quit();
					MonoBehaviour.print("签名校验错误，退出游戏！");
					return;
				}
			}
			this.plat = new ValneniaPlatAndroid();
		}

		public static void InitSdk()
		{
			// Android and iPhone start the SDK with different orientation codes and both log the
			// login event; on any other platform only a Canvas found in the scene has its
			// referencePixelsPerUnit changed.
			if (Application.platform == RuntimePlatform.Android)
			{
				NativeHost.InitSdk();
				NativeHost.AppOrientation(1);
				NativeHost.EventLog(ValneniaConstants.LoginEnter(), true);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.InitSdk();
				NativeHost.AppOrientation(2);
				NativeHost.EventLog(ValneniaConstants.LoginEnter(), true);
			}
			else
			{
				UnityEngine.Object.FindObjectOfType<Canvas>().referencePixelsPerUnit = 0.01f;
			}
		}

		public static void AdvertBannerShow()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.AdvertBannerShow();
			}
		}

		public static void AdvertBannerHide()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.AdvertBannerHide();
			}
		}

		public static void AdvertInterstitialShow(string ScenePortal, Action cb = null)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// InitAdvertCB runs before the show, so the resume and no-fill defaults exist
				// before any response can arrive.
				ValneniaBridge.InitAdvertCB();
				ValneniaBridge.AdvertInterstitialOkCB = cb;
				NativeHost.AdvertInterstitialShow(ScenePortal);
			}
			else
			{
				// Without a device advert the callback runs at once.
				if (cb != null)
				{
					cb();
				}
			}
		}

		public static bool AdvertInterstitialIsReady(string ScenePortal)
		{
			return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && NativeHost.AdvertInterstitialIsReady(ScenePortal);
		}

		public static void AdvertRewardShow(string ScenePortal, string SubPortal, Action OnRewardOK, Action OnRewardClose = null)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ValneniaBridge.InitAdvertCB();
				ValneniaBridge.AdvertRewardOkCB = OnRewardOK;
				ValneniaBridge.AdvertRewardCloseCB = OnRewardClose;
				NativeHost.AdvertRewardShow(ScenePortal, SubPortal);
			}
			else
			{
				// Off-device the reward is granted immediately and the close callback follows;
				// OnRewardOK must not be null here.
				OnRewardOK();
				OnRewardClose?.Invoke();
			}
		}

		public static bool AdvertRewardIsReady(string ScenePortal)
		{
			return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && NativeHost.AdvertRewardIsReady(ScenePortal);
		}

		public static void AdvertRewardBadgeCheck(string ScenePortal, string[] SubPortal)
		{
			NativeHost.AdvertRewardBadgeCheck(ScenePortal, SubPortal);
		}

		public static void AnalysisLog(string category, string parameters = "")
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.AnalysisLog(category, parameters);
			}
			else
			{
				MonoBehaviour.print("打点 " + category + "&" + parameters);
			}
		}

		public static void AppGameExit()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.AppGameExit();
			}
			else
			{
				GameApp.Instance.ExitGame();
			}
		}

		public static void AppSplashClose()
		{
		}

		public static void AppStar()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.AppStar();
			}
			else
			{
				MonoBehaviour.print("执行 AppStar");
			}
		}

		public static void AppShare(string title, string msg)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.AppShare(title, msg);
			}
			else
			{
				MonoBehaviour.print("执行 AppShare");
			}
		}

		public static int AppOSVersion()
		{
			return NativeHost.AppOSVersion();
		}

		public static void PayBuyItem(string sku)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.PayBuyItem(sku);
			}
			else
			{
				MonoBehaviour.print("执行 PayBuyItem：" + sku);
			}
		}

		public static void SocialRankUpload(string board, int score)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeHost.SocialRankUpload(board, score);
			}
			else
			{
				MonoBehaviour.print("执行 SocialRankUpload");
			}
		}

		public static bool SocialRankOpen(string board)
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return NativeHost.SocialRankOpen(board);
			}
			MonoBehaviour.print("执行 SocialRankOpen");
			// Off-device the leaderboard counts as opened.
			return true;
		}

		public static void InitAdvertCB()
		{
			// Each default is installed only when its field is null, so handlers assigned
			// elsewhere are kept.
			if (ValneniaBridge.HomeResumeCB == null)
			{
				ValneniaBridge.HomeResumeCB = delegate()
				{
					GameApp.Instance.OnApplicationFocus(true);
				};
			}
			if (ValneniaBridge.AdvertRewardNoFill == null)
			{
				ValneniaBridge.AdvertRewardNoFill = delegate()
				{
					ValneniaBridge.AdvertRewardCloseCB?.Invoke();
				};
			}
		}

		/// <summary>
		/// Called from outside this class with a string the method ignores; like the handlers
		/// below, it runs the matching static callback.
		/// </summary>
		public void OnAppResumeFromHome(string msg)
		{
			ValneniaBridge.HomeResumeCB();
		}

		public void OnAdvertRewardNoFill(string msg)
		{
			ValneniaBridge.AdvertRewardNoFill();
		}

		public void OnAdvertRewardOk(string msg)
		{
			// Runs the reward callback stored by the most recent AdvertRewardShow.
			ValneniaBridge.AdvertRewardOkCB();
		}

		public void OnAdvertRewardClose(string msg)
		{
			ValneniaBridge.AdvertRewardCloseCB?.Invoke();
		}

		public void OnAdvertInterstitialOk()
		{
			ValneniaBridge.AdvertInterstitialOkCB?.Invoke();
		}

		public void OnPaySuccess(string sku)
		{
			ValneniaBridge.PaySuccessCB(sku);
		}

		public void OnPaySkuInfo(string msg)
		{
			ValneniaBridge.PaySkuInfoCB(msg);
		}
	}
}
