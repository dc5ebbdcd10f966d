using UnityEngine;

public class Languages : MonoBehaviour
{
	public static Languages Instance = null;

	public string currentLanguage { get; private set; }

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// Takes the language saved in PlayerPrefs "Language".
	/// </summary>
	public void Init ()
	{
		SetLanguageByName (PlayerPrefs.GetString ("Language"));
	}

	public void SetLanguageByName (string language)
	{
		currentLanguage = language;
	}
}
