/*
 * Drives the shopping game through a scripted Scene with taps, drags, raw touches, the back key
 * and waits, then checks the shared singleton controllers for menu, shop, trolley, checkout,
 * audio, language and ads. Screen positions come from At, which maps a component's world position
 * through the main camera, so every gesture hits the object wherever the layout puts it. Tap and
 * Drop each wait half a second after the gesture so that animations settle before the asserts.
 * Shop and Menu build on the time-based startup the splash and intro tests pin down.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new GameTests for each test, so every test starts with its own new Scene.
	/// </summary>
	Scene scene = new Scene ();

	/// <summary>
	/// Returns screen pixels for the component's position; only x and y are used by the gestures.
	/// </summary>
	static Vector3 At (Component c)
	{
		return Camera.main.WorldToScreenPoint (c.transform.position);
	}

	void Tap (Component c)
	{
		scene.Tap (At (c).x, At (c).y);
		scene.Wait (0.5f);
	}

	/// <summary>
	/// Drags from the good's screen point to the trolley's, so the trolley must be in view when
	/// this is called.
	/// </summary>
	void Drop (GoodController good)
	{
		Vector3 to = At (TrolleyController.Instance);
		scene.Drag (At (good).x, At (good).y, to.x, to.y);
		scene.Wait (0.5f);
	}

	/// <summary>
	/// The intro test shows the play button at full scale by 8.6 seconds; this shorter wait is what
	/// the later tests rely on before they tap play.
	/// </summary>
	void Menu ()
	{
		scene.Wait (8.1f);
	}

	void Shop ()
	{
		Menu ();
		Tap (MenuController.Instance.playButton.transform);
	}

	/// <summary>
	/// Leaves out entries flagged isShelvePiece, so indexes here differ from indexes into
	/// allGoodsList.
	/// </summary>
	static List<GoodController> Goods ()
	{
		return PlaygroundController.Instance.allGoodsList.FindAll (good => !good.isShelvePiece);
	}

	[Fact]
	public void SplashGivesWayToTheMenuAfterTwoSeconds ()
	{
		// Brackets the two-second switch: at 1.9 seconds the splash still shows, and at 2.1
		// seconds the menu has replaced it.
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
		// A 72-pixel move gives a 1-unit world shift, and the delta reports the same 1, so this
		// camera maps 72 pixels to one world unit.
		scene.Touch (TouchPhase.Moved, p.x + 72, p.y);
		Assert.Equal (start.x + 1, good.transform.position.x, 3);
		Assert.Equal (1, InputManager.Instance.GetDeltaPosition ().x, 3);
		scene.Touch (TouchPhase.Ended, p.x + 72, p.y);
		Assert.False (good.IsFocused ());
		// A new Began touch at a fixed point must reset the delta to 0 rather than keep the
		// previous drag's value.
		scene.Touch (TouchPhase.Began, 640, 700);
		Assert.Equal (0, InputManager.Instance.GetDeltaPosition ().x);
		// With the listener locked, a touch on another good must not focus it.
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
		// At 5.1 seconds the play button is still at scale 0, and it reaches scale 1 by 8.6; menu
		// music takes over from "shopping" between 11.8 and 12.3 seconds.
		Assert.Equal (0, play.localScale.x);
		Assert.Equal ("shopping", music.clip.name);
		scene.Wait (3.5f);
		Assert.Equal (1, play.localScale.x);
		scene.Wait (3.2f);
		Assert.Equal ("shopping", music.clip.name);
		scene.Wait (0.5f);
		Assert.Equal ("menuMusicAudioclip", music.clip.name);
		Tap (play);
		// A return visit keeps the menu music and grows the play button from 0 to 1 within two
		// seconds instead of replaying the long intro.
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
		// With no choice made, the stored Language preference reads "English".
		Assert.Equal ("English", PlayerPrefs.GetString ("Language"));
		Tap (MenuController.Instance.ChooseLanguageButton);
		// The second flag selects German, closes the flag panel to scale 0 and sets the button
		// sprite; the visit to the shop checks that both the sprite and the audio language
		// persist.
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
		// Music and sounds are both toggled off; after a round trip through the shop the music
		// button keeps its pressed sprite, and toggling music back on leaves sound sources muted.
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
		// The shop hides the small banner, and after three seconds the music is the shopping clip.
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
		// The first back key from the shop shows one interstitial and the rate dialog; button 1
		// dismisses it, so the next visit asks again.
		Assert.Equal (1, AdmobManager.Instance.interstitialsShown);
		Tap (RateMeDialog.Instance.dialog.GetComponentsInChildren<ButtonController> () [1]);
		Assert.False (RateMeDialog.Instance.dialog.activeSelf);
		scene.Wait (2);
		Tap (MenuController.Instance.playButton.transform);
		scene.Back ();
		Assert.True (RateMeDialog.Instance.IsEnabled ());
		// Button 0 opens the store page, and after that the dialog is no longer shown, so the
		// following back key quits.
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
		// Once disabled, a fullscreen request shows no interstitial, and ShowSmallBanner after a
		// hide leaves the banner hidden.
		ManagerGoogle.Instance.DisableAdmob ();
		ManagerGoogle.Instance.ShowFullscreenBanner ();
		Assert.Equal (0, AdmobManager.Instance.interstitialsShown);
		ManagerGoogle.Instance.HideSmallBanner ();
		ManagerGoogle.Instance.ShowSmallBanner ();
		Assert.False (AdmobManager.Instance.isBannerShown);
	}

	[Fact]
	public void ShelvesAreFilledAndTheListShowsTheirGoods ()
	{
		Shop ();
		foreach (ShelveController shelve in PlaygroundController.Instance.shelves)
			Assert.All (shelve.goodsOnShelve, good => Assert.Equal (good.spriteRenderer.sprite.name, good.name));
		Assert.Equal (12, PlaygroundController.Instance.allGoodsList.Count);
		List<string> list = PlaygroundController.Instance.taskGoodsList.ConvertAll (task => task.sprite.name);
		// Exactly three distinct task sprite names must match goods on the shelves.
		Assert.Equal (3, list.Distinct ().Count (name => Goods ().Exists (good => good.name == name)));
	}

	[Fact]
	public void TrolleyTakesOneOfAKindAndWhenFullPopsOutOrPutsBack ()
	{
		Shop ();
		PlaygroundController shop = PlaygroundController.Instance;
		TrolleyController trolley = TrolleyController.Instance;
		// kinds holds the first good of each name and twins holds the rest; kind is the first good
		// sharing twins[0]'s name.
		List<GoodController> kinds = Goods ().GroupBy (good => good.name).Select (kind => kind.First ()).ToList ();
		List<GoodController> twins = Goods ().Except (kinds).ToList ();
		GoodController kind = kinds.Find (good => good.name == twins [0].name);
		Drop (kind);
		Assert.Equal (trolley.placeholdersGroup.transform, kind.transform.parent.parent);
		// A duplicate goes to the extra placeholder and is not added, so the trolley still holds
		// one good.
		Drop (twins [0]);
		Assert.Single (trolley.goodsInTrolley);
		Assert.Equal (trolley.extraPlaceholder, twins [0].transform.parent);
		kinds.FindAll (good => good != kind).ForEach (good => Drop (good));
		Assert.All (shop.taskDashesList, dash => Assert.Equal (1, dash.transform.localScale.x));
		Assert.Equal (3, shop.taskGoodsInTrolleyCount);
		Assert.True (shop.goToCheckOutButton.activeSelf);
		GoodController first = trolley.goodsInTrolley [0];
		// Dropping onto a full trolley in the default mode shows the full panel, destroys the
		// oldest good and puts the new one last at index 5; Unity's overloaded == reports the
		// destroyed object as null.
		Drop (twins [1]);
		Assert.True (shop.fullGui.activeSelf && trolley.isNoRoomInTrolley);
		Assert.DoesNotContain (first, trolley.goodsInTrolley);
		Assert.True (first.gameObject == null);
		Assert.Equal (twins [1], trolley.goodsInTrolley [5]);
		// In PutBack mode an overflow good joins the extra placeholder, leaving two children
		// there, and the count stays at 6.
		shop.TrolleyControl = PlaygroundController.fullTrolleyAction.PutBack;
		Drop (twins [2]);
		Assert.Equal (2, trolley.extraPlaceholder.childCount);
		Assert.Equal (6, trolley.goodsInTrolley.Count);
	}

	[Fact]
	public void TrolleyScreenOpensTakesGoodsOutAndCloses ()
	{
		Shop ();
		TrolleyController trolley = TrolleyController.Instance;
		Drop (Goods () [0]);
		// The second drop picks a good with another name so that it is not rejected as a
		// duplicate.
		Drop (Goods ().Find (good => good.name != Goods () [0].name));
		Tap (trolley);
		Assert.True (trolley.isUiOpened);
		Assert.Equal (trolley.trolleyUIPlaceholders [1].transform.position.x, trolley.goodsInTrolley [1].transform.position.x);
		Tap (PlaygroundController.Instance.CloseTrolleyButton);
		Assert.False (trolley.isUiOpened);
		// Closing the trolley screen seats each good back at its placeholder's local origin.
		Assert.Equal (Vector3.zero, trolley.goodsInTrolley [1].transform.localPosition);
		Tap (trolley);
		Tap (trolley.goodsInTrolley [0]);
		Assert.True (trolley.isUiOpened);
		// On the open screen, tapping a good removes it; emptying the trolley closes the screen
		// and resets the task dashes to 0.
		Tap (trolley.goodsInTrolley [0]);
		Assert.Empty (trolley.goodsInTrolley);
		Assert.False (trolley.isUiOpened);
		Assert.All (PlaygroundController.Instance.taskDashesList, dash => Assert.Equal (0, dash.transform.localScale.x));
	}

	[Fact]
	public void FreezePausesTheTrolleyGoodsAndDefrostSeatsThem ()
	{
		Shop ();
		TrolleyController trolley = TrolleyController.Instance;
		Drop (Goods () [0]);
		Tap (trolley);
		scene.Tap (At (trolley).x, At (trolley).y);
		// While frozen the good keeps its position through half a second; after defrost it settles
		// at its placeholder's local origin.
		trolley.freeze ();
		Vector3 paused = trolley.goodsInTrolley [0].transform.position;
		scene.Wait (0.5f);
		Assert.Equal (paused, trolley.goodsInTrolley [0].transform.position);
		trolley.defrost ();
		scene.Wait (0.5f);
		Assert.Equal (Vector3.zero, trolley.goodsInTrolley [0].transform.localPosition);
	}

	[Fact]
	public void CheckoutMoneySoundsByValueFollowsTheFingerAndGoesBack ()
	{
		Shop ();
		PlaygroundController shop = PlaygroundController.Instance;
		// Drops the good matching each task name, which brings up the checkout button tapped next.
		shop.taskGoodsList.ForEach (task => Drop (Goods ().Find (good => good.name == task.name)));
		Tap (shop.goToCheckOutButton.transform);
		MoneyController[] money = shop.checkOut.GetComponentsInChildren<MoneyController> ();
		Tap (money [0]);
		Assert.StartsWith ("bill count", GameManager.Instance.environmentAudioSource.clip.name);
		Tap (money [2]);
		Assert.StartsWith ("coin drop", GameManager.Instance.environmentAudioSource.clip.name);
		Vector3 p = At (money [1]);
		scene.Touch (TouchPhase.Began, p.x, p.y);
		// A 144-pixel move lifts the money 2 units above its origin, the same 72-pixels-per-unit
		// ratio; after release it returns to its origin within half a second.
		scene.Touch (TouchPhase.Moved, p.x, p.y + 144);
		Assert.Equal (money [1].origin.position.y + 2, money [1].transform.position.y, 3);
		scene.Touch (TouchPhase.Ended, p.x, p.y + 144);
		scene.Wait (0.5f);
		Assert.Equal (money [1].origin.position, money [1].transform.position);
	}

	[Fact]
	public void BackKeyReturnsToTheMenuAndTheNextVisitStartsAfresh ()
	{
		Shop ();
		GoodController dropped = Goods () [0];
		Drop (dropped);
		scene.Back ();
		Assert.True (MenuController.Instance.gameObject.activeSelf && AdmobManager.Instance.isBannerShown);
		scene.Wait (2);
		Tap (MenuController.Instance.playButton.transform);
		// Leaving the shop destroys the dropped good, and the next visit rebuilds all 12 goods
		// with an empty trolley and a task count of 0.
		Assert.True (dropped == null);
		Assert.Empty (TrolleyController.Instance.goodsInTrolley);
		Assert.Equal (12, PlaygroundController.Instance.allGoodsList.Count);
		Assert.Equal (0, PlaygroundController.Instance.taskGoodsInTrolleyCount);
		Drop (Goods () [0]);
		Assert.Single (TrolleyController.Instance.goodsInTrolley);
	}
}
