// A plain stand-in for the ad service: it counts and prints what would be shown, with no network.
using UnityEngine;

public class AdsManager : MonoBehaviour{
	public static int interstitialsShown;
	public static BannerView bannerView = new BannerView();
	
	public static void ShowAdmobInterstitial (){
		interstitialsShown++;
		print("interstitial ad " + interstitialsShown);
	}
	
	public class BannerView {
		public bool shown;
		
		public void Show (){
			shown = true;
			print("banner ad shown");
		}
	}
}
