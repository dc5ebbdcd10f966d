using UnityEngine;

/// <summary>
/// The game's start: shows one screen at a time and runs the input and the shown screen each frame.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance = null;

	public enum Scenes
	{
		Splash,
		Menu,
		Playground
	}

	// One screen for each of Scenes, in its order.
	public BaseController[] screens;

	public AudioSource music;
	public AudioSource environmentAudioSource;
	public AudioSource peppaAudioSource;
	public AudioSource dadAudioSource;

	public bool isMenuLoaded { get; set; }
	public bool IsLayoutBack { get; set; }

	BaseController current;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		InputManager.Instance.Init ();
		ManagerGoogle.Instance.Init ();
		ManagerGoogle.Instance.LoadInterstitialAd ();
		foreach (BaseController screen in screens)
			screen.gameObject.SetActive (false);
		LayoutTransition (Scenes.Splash);
	}

	public void LayoutTransition (Scenes scene)
	{
		if (current != null) {
			current.Release ();
			current.gameObject.SetActive (false);
		}
		InputManager.Instance.Release ();
		current = screens [(int)scene];
		current.gameObject.SetActive (true);
		current.Init ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			IsLayoutBack = true;
		InputManager.Instance.Process ();
		current.Process ();
	}
}
