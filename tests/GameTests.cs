using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	Scene scene = new Scene ();

	static Vector3 At (Component c)
	{
		return Camera.main.WorldToScreenPoint (c.transform.position);
	}

	void Tap (Component c)
	{
		scene.Tap (At (c).x, At (c).y);
		scene.Wait (0.5f);
	}

	void Drop (GoodController good)
	{
		Vector3 to = At (TrolleyController.Instance);
		scene.Drag (At (good).x, At (good).y, to.x, to.y);
		scene.Wait (0.5f);
	}

	void Menu ()
	{
		scene.Wait (8.1f);
	}

	void Shop ()
	{
		Menu ();
		Tap (MenuController.Instance.playButton.transform);
	}

	static List<GoodController> Goods ()
	{
		return PlaygroundController.Instance.allGoodsList.FindAll (good => !good.isShelvePiece);
	}

	[Fact]
	public void SplashGivesWayToTheMenuAfterTwoSeconds ()
	{
		scene.Wait (1.9f);
		Assert.True (SplashController.Instance.gameObject.activeSelf);
		Assert.False (MenuController.Instance.gameObject.activeSelf);
		scene.Wait (0.2f);
		Assert.False (SplashController.Instance.gameObject.activeSelf);
		Assert.True (MenuController.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void InputManagerRoutesTheTouch ()
	{
		Shop ();
		GoodController good = Goods () [0];
		Vector3 p = At (good), start = good.transform.position;
		scene.Touch (TouchPhase.Began, p.x, p.y);
		Assert.True (good.IsFocused ());
		scene.Touch (TouchPhase.Moved, p.x + 72, p.y);
		Assert.Equal (start.x + 1, good.transform.position.x, 3);
		Assert.Equal (1, InputManager.Instance.GetDeltaPosition ().x, 3);
		scene.Touch (TouchPhase.Ended, p.x + 72, p.y);
		Assert.False (good.IsFocused ());
		scene.Touch (TouchPhase.Began, 640, 700);
		Assert.Equal (0, InputManager.Instance.GetDeltaPosition ().x);
		InputManager.Instance.LockListener (true);
		scene.Touch (TouchPhase.Began, At (Goods () [1]).x, At (Goods () [1]).y);
		Assert.False (Goods () [1].IsFocused ());
	}

	[Fact]
	public void FirstIntroIsLongAndLaterOnesShort ()
	{
		scene.Wait (5.1f);
		Transform play = MenuController.Instance.playButton.transform;
		AudioSource music = GameManager.Instance.music;
		Assert.Equal (0, play.localScale.x);
		Assert.Equal ("shopping", music.clip.name);
		scene.Wait (3.5f);
		Assert.Equal (1, play.localScale.x);
		scene.Wait (3.2f);
		Assert.Equal ("shopping", music.clip.name);
		scene.Wait (0.5f);
		Assert.Equal ("menuMusicAudioclip", music.clip.name);
		Tap (play);
		scene.Back ();
		Assert.Equal ("menuMusicAudioclip", music.clip.name);
		scene.Wait (1);
		Assert.Equal (0, play.localScale.x);
		scene.Wait (1);
		Assert.Equal (1, play.localScale.x);
	}

	[Fact]
	public void LanguageIsEnglishAtFirstAndAChosenFlagStays ()
	{
		Menu ();
		Assert.Equal ("English", PlayerPrefs.GetString ("Language"));
		Tap (MenuController.Instance.ChooseLanguageButton);
		Tap (MenuController.Instance.flags [1]);
		Assert.Equal ("German", Languages.Instance.currentLanguage);
		Assert.Equal (0, MenuController.Instance.flagPannel.transform.localScale.x);
		SpriteRenderer choose = MenuController.Instance.ChooseLanguageButton.GetComponent<SpriteRenderer> ();
		Assert.Equal ("German", choose.sprite.name);
		Tap (MenuController.Instance.playButton.transform);
		scene.Back ();
		Assert.Equal ("German", choose.sprite.name);
		Assert.Equal ("German", LanguageAudio.Instance.language);
	}

	[Fact]
	public void MusicAndSoundButtonsToggleAndTheStateStays ()
	{
		Menu ();
		ButtonController musicButton = MenuController.Instance.music_btn;
		Tap (musicButton);
		Tap (MenuController.Instance.sounds_btn);
		Assert.True (GameManager.Instance.music.mute);
		Assert.True (GameManager.Instance.environmentAudioSource.mute && GameManager.Instance.dadAudioSource.mute);
		Tap (MenuController.Instance.playButton.transform);
		scene.Back ();
		Assert.Equal ("music pressed", musicButton.GetComponent<SpriteRenderer> ().sprite.name);
		scene.Wait (1);
		Tap (musicButton);
		Assert.False (GameManager.Instance.music.mute);
		Assert.True (GameManager.Instance.peppaAudioSource.mute);
	}

	[Fact]
	public void PlayOpensTheShopAndKeepsTheMenuMusicOff ()
	{
		Shop ();
		Assert.True (PlaygroundController.Instance.gameObject.activeSelf);
		Assert.False (MenuController.Instance.gameObject.activeSelf);
		Assert.False (AdmobManager.Instance.isBannerShown);
		scene.Wait (3);
		Assert.Equal ("shopping", GameManager.Instance.music.clip.name);
	}

	[Fact]
	public void RateDialogAsksUntilRatedAndTheBackKeyQuits ()
	{
		Shop ();
		scene.Back ();
		Assert.True (RateMeDialog.Instance.IsEnabled ());
		Assert.Equal (1, AdmobManager.Instance.interstitialsShown);
		Tap (RateMeDialog.Instance.dialog.GetComponentsInChildren<ButtonController> () [1]);
		Assert.False (RateMeDialog.Instance.dialog.activeSelf);
		scene.Wait (2);
		Tap (MenuController.Instance.playButton.transform);
		scene.Back ();
		Assert.True (RateMeDialog.Instance.IsEnabled ());
		Tap (RateMeDialog.Instance.dialog.GetComponentsInChildren<ButtonController> () [0]);
		Assert.Equal ("market://details?id=com.example.shoppinggame", Application.openedURL);
		scene.Wait (2);
		Tap (MenuController.Instance.playButton.transform);
		scene.Back ();
		Assert.False (RateMeDialog.Instance.IsEnabled ());
		scene.Back ();
		Assert.True (Application.isQuit);
	}

	[Fact]
	public void AdsShowNothingOnceDisabledButTheBannerStillHides ()
	{
		Menu ();
		Assert.True (AdmobManager.Instance.isBannerShown);
		ManagerGoogle.Instance.DisableAdmob ();
		ManagerGoogle.Instance.ShowFullscreenBanner ();
		Assert.Equal (0, AdmobManager.Instance.interstitialsShown);
		ManagerGoogle.Instance.HideSmallBanner ();
		ManagerGoogle.Instance.ShowSmallBanner ();
		Assert.False (AdmobManager.Instance.isBannerShown);
	}
}
