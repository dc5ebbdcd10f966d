using UnityEngine;

/// <summary>
/// The voices' language: Init takes the current one from Languages.
/// </summary>
public class LanguageAudio : MonoBehaviour
{
	public static LanguageAudio Instance = null;

	public string language { get; private set; }

	void Awake ()
	{
		Instance = this;
	}

	public void Init ()
	{
		language = Languages.Instance.currentLanguage;
	}
}
