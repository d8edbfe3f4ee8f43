// Stand-in for the AdMob plug-in: no ad service is reached and nothing is shown; each call only
// prints what it would do.
using System;

public class AdmobAd
{
	static AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void LoadInterstitialAd()
	{
		Console.WriteLine("ad: interstitial loaded");
	}

	public void ShowInterstitialAd()
	{
		Console.WriteLine("ad: interstitial shown");
	}
}
