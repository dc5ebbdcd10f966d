/*
 * Shows a rate prompt until the player chooses to rate. need_ask is stored in PlayerPrefs as 1 or
 * 0 and is written as 1 when the key is absent.
 */
using UnityEngine;

public class RateMeDialog : MonoBehaviour
{
	public static RateMeDialog Instance = null;

	public GameObject dialog;
	bool enable;
	bool need_ask;
	string ask_key = "need_ask";
	public string package_name;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		Init ();
	}

	public void Init()
	{
		enable = false;
		dialog.SetActive (false);
		if (PlayerPrefs.HasKey(ask_key))
			need_ask = PlayerPrefs.GetInt(ask_key)==1;
		else
		{
			need_ask = true;
			PlayerPrefs.SetInt(ask_key,((need_ask) ? 1 : 0));
		}
	}

	public bool IsEnabled()
	{
		return enable;
	}

	public void EnableDialog(bool _enable)
	{
		enable = _enable;
		dialog.SetActive (enable);
	}

	public void AskRate()
	{
		// Does nothing visible once need_ask is false. RateLater hides the dialog without touching
		// the stored flag, so the prompt can return.
		EnableDialog (need_ask);
	}

	public void RateLater()
	{
		EnableDialog (false);
	}

	public void RateNow()
	{
		need_ask = false;
		PlayerPrefs.SetInt(ask_key,((need_ask) ? 1 : 0));
		Application.OpenURL("market://details?id=com.example.shoppinggame");
		EnableDialog (false);
	}

	public void GoToRate()
	{	
		// Unlike RateNow, this leaves need_ask set, so AskRate can still show the dialog later.
		Application.OpenURL("market://details?id=" + package_name);
		EnableDialog (false);
	}

}
