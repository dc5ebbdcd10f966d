// Stand-in for the ad service's plug-in: it shows no ad, it only keeps what an ad would show.
public class AdmobManager
{
	public static AdmobManager Instance = new AdmobManager ();
	public bool isAdvertsDisabled;
	public bool isBannerShown;
	public int interstitialsShown;

	public void Init (bool banner, bool interstitial) { }
	public void LoadBanner (bool small) { }
	public void ShowBanner () { isBannerShown = !isAdvertsDisabled; }
	public void HideBanner () { isBannerShown = false; }
	public void ShowInterstitial () { if (!isAdvertsDisabled) interstitialsShown++; }
	public void DisableAllAds () { isAdvertsDisabled = true; }
}
