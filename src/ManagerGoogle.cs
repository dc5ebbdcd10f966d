/*
 * Thin pass-through to AdmobManager. The two show methods return early when its isAdvertsDisabled
 * flag is set, while hiding, loading and disabling are forwarded without that check.
 */
using UnityEngine;

public class ManagerGoogle : MonoBehaviour
{
	public static ManagerGoogle Instance = null;

	void Awake() {
		Instance = this;
	} 

	public void Init()
	{
		AdmobManager.Instance.Init (true,false);
	}

	public void InitFacebook(){
	}

	void FacebookPost()
	{
	}

	public void FacebookButton()
	{
	}



	public void LoadInterstitialAd()
	{
		AdmobManager.Instance.LoadBanner (false);
	}

	public void ShowFullscreenBanner()
	{
		if (IsAdmobDisabled ())
			return;
		AdmobManager.Instance.ShowInterstitial ();
	}

	public void HideSmallBanner()
	{
		AdmobManager.Instance.HideBanner ();
	}

	public void ShowSmallBanner()
	{
		if (IsAdmobDisabled ())
			return;
		AdmobManager.Instance.ShowBanner ();		
	}

	public void DisableAdmob()
	{
		AdmobManager.Instance.DisableAllAds ();
	}

	public bool IsAdmobDisabled()
	{
		return AdmobManager.Instance.isAdvertsDisabled;
	}

}
