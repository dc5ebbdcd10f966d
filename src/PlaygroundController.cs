/*
 * Runs the shop screen. GameManager calls Init when the screen is shown: it resets the trolley,
 * has each shelf place its goods, draws the shopping list from those goods and hides the checkout.
 * Release destroys the goods again, so each visit starts from new goods. GoodController reports
 * the list's goods as they land in the trolley through taskGoodsInTrolleyCount and
 * checkIfTaskComplete, and the CheckOut button switches state through setGameState. Each frame,
 * Process carries a captured bill with the finger and turns the back key into a return to the
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// The shop: shelves of goods, the trolley, the shopping list and the checkout with its money.
/// </summary>
public class PlaygroundController : BaseController
{
	public static PlaygroundController Instance = null;

	public enum ShelveTypes
	{
		Food,
		Drinks,
		Sweets
	}

	public enum fullTrolleyAction
	{
		PopOutFirst,
		PutBack
	}

	public enum GameStates
	{
		Playing,
		PlayingOpenUi,
		CheckOut
	}

	public GameObject self;
	public GameObject goodPrefab;
	public List<ShelveController> shelves;
	public List<GoodController> allGoodsList;
	public List<GoodController> animatedObjects;
	public List<SpriteRenderer> taskGoodsList;
	public List<GameObject> taskDashesList;
	public int taskGoodsInTrolleyCount;
	public fullTrolleyAction TrolleyControl;

	public ButtonController CloseTrolleyButton;
	public GameObject goToCheckOutButton;
	public GameObject checkOut;
	public GameObject fullGui;
	public GameObject pauseGUI;
	public GameObject trolleyUIBackground;
	public Transform dadTranasform;
	public Transform georgeTranasform;

	public bool isTouchEnabled;
	public GameStates gameState { get; private set; }

	public MoneyController activeBill;
	public bool isBillCaptured;
	public List<AudioClip> billCountAudioClips;
	public List<AudioClip> coinDropsAudioClips;

	void Awake ()
	{
		Instance = this;
	}

	public override void Init ()
	{
		TrolleyController.Instance.init ();
		foreach (ShelveController shelve in shelves)
			shelve.locateGoods ();
		// Each list entry shows a different good, taken from those on the shelves.
		List<GoodController> choice = allGoodsList.FindAll (good => !good.isShelvePiece);
		foreach (SpriteRenderer task in taskGoodsList) {
			// The list needs at least as many differently named goods as entries, or choice runs
			// empty and indexing it fails.
			GoodController good = choice [Random.Range (0, choice.Count)];
			// Removing by name drops every copy of the chosen good, so no two entries match: if
			// three apples stand on the shelves and one is picked, all three leave the choice.
			choice.RemoveAll (other => other.name == good.name);
			task.sprite = good.spriteRenderer.sprite;
			// GoodController matches a dropped good against this name.
			task.name = good.name;
		}
		foreach (GameObject dash in taskDashesList)
			dash.transform.localScale = Vector3.zero;
		taskGoodsInTrolleyCount = 0;
		isBillCaptured = false;
		hideGoToChekOutButton ();
		setGameState (GameStates.Playing);
		ManagerGoogle.Instance.HideSmallBanner ();
	}

	public override void Release ()
	{
		TrolleyController.Instance.release ();
		foreach (ShelveController shelve in shelves) {
			foreach (GoodController good in shelve.goodsOnShelve)
				if (good != null)
					Destroy (good.gameObject);
			shelve.goodsOnShelve.Clear ();
		}
		allGoodsList.Clear ();
		animatedObjects.Clear ();
	}

	public override void Process ()
	{
		if (isBillCaptured) {
			activeBill.transform.position = InputManager.Instance.GetTouchPosition ();
			// The bill follows the finger until the touch ends or no touch is left, then goes back
			// to its place.
			if (Input.touchCount == 0 || Input.GetTouch (0).phase == TouchPhase.Ended) {
				activeBill.moveBack ();
				isBillCaptured = false;
			}
		}
		if (GameManager.Instance.IsLayoutBack) {
			// Clearing the flag first keeps the key from acting twice; LayoutTransition then calls
			// Release on this screen.
			GameManager.Instance.IsLayoutBack = false;
			ManagerGoogle.Instance.ShowFullscreenBanner ();
			GameManager.Instance.LayoutTransition (GameManager.Scenes.Menu);
			RateMeDialog.Instance.AskRate ();
		}
	}

	/// <summary>
	/// The go-to-checkout button shows when every list entry is in the trolley.
	/// </summary>
	public void checkIfTaskComplete ()
	{
		// This compares counts only: with three entries, the button appears when the third one
		// lands.
		if (taskGoodsInTrolleyCount == taskGoodsList.Count)
			goToCheckOutButton.SetActive (true);
		else
			hideGoToChekOutButton ();
	}

	public void hideGoToChekOutButton ()
	{
		goToCheckOutButton.SetActive (false);
	}

	public void setGameState (GameStates state)
	{
		gameState = state;
		// The checkout layer is active only in the CheckOut state.
		checkOut.SetActive (state == GameStates.CheckOut);
	}

	/// <summary>
	/// Dad and George step out of the trolley screen's way; toggleUI's close brings them back.
	/// </summary>
	public void freezeWorld ()
	{
		foreach (Transform person in new Transform[] { dadTranasform, georgeTranasform })
			if (person != null)
				person.DOLocalMoveY (-10f, 0.2f);
	}

	public void defrostWorld ()
	{
		// Stops their tweens where they are, without jumping to the end.
		foreach (Transform person in new Transform[] { dadTranasform, georgeTranasform })
			if (person != null)
				person.DOKill (false);
	}
}
