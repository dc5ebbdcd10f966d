/*
 * Manages a trolley that holds at most six goods and has two sets of slots. In-world slots are
 * split between freePlaceHolders and filledPlaceHolders, with TrolleyPlaceHolders keeping the full
 * ordered set. UI slots are matched to goodsInTrolley by index. getFreePlaceHolder picks a slot
 * for an incoming good, and addToTrolley records it. toggleUI opens or closes an overlay that
 * moves goods between the two slot sets, freezes or defrosts the world and changes game state.
 * init must run first to fill the slot lists. release destroys the goods and empties them.
 */
using System.Linq;

using UnityEngine;

using System.Collections.Generic;
using DG.Tweening;


public class TrolleyController : InputBase
{
	public static TrolleyController Instance;
	public bool isNoRoomInTrolley{ get; set; }
	public bool isUiOpened{ get; private set; }
	

	public GameObject placeholdersGroup;
	public GameObject trolleyUIPlaceholdersGroup;

	public List<GoodController> goodsInTrolley;
	public List <GameObject> trolleyUIPlaceholders;
	/// <summary>
	/// A slot is in freePlaceHolders or filledPlaceHolders, never both, except during the rebuild
	/// in CheckIfGoodsCountNotEqualPlaceholders.
	/// </summary>
	private List<GameObject> freePlaceHolders = new List<GameObject> ();
	private List<GameObject> filledPlaceHolders = new List<GameObject> ();
	
	public Transform extraPlaceholder;

	/// <summary>
	/// isHasRoom compares the good count against this: five goods leave room, six do not.
	/// </summary>
	private int maxCapacity = 6;
	/// <summary>
	/// The ordered copy of every in-world slot, used to rebuild the pairing by index.
	/// </summary>
	private List<GameObject> TrolleyPlaceHolders = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	public void freeze()
	{
		foreach (GoodController item in Instance.goodsInTrolley) {
			if (item != null)
				item.transform.DOPause ();
		}
	}
	/// <summary>
	/// DOKill(false) stops tweens where they are without jumping them to their end values. The
	/// goods are then re-seated in their in-world slots.
	/// </summary>
	public void defrost()
	{
		foreach (GoodController item in Instance.goodsInTrolley) {
			if (item != null)
				item.transform.DOKill (false);
		}
		Instance.moveGoodsFromUIToTrolley();
	}


	/// <summary>
	/// Removes the item from the trolley, flies it off and destroys it. It then hides the task dash
	/// of the first task good whose name matches, lowers the in-trolley task count and rechecks
	/// completion. The UI closes once the trolley is empty.
	/// </summary>
	public void freePlaceHolder (GoodController item)
	{
		if (item == null)
			return;
		
		for (int i =0; i <goodsInTrolley.Count; i++) {
			if( i<goodsInTrolley.Count && goodsInTrolley[i] !=null && item.Equals(goodsInTrolley[i]) )
				goodsInTrolley.RemoveAt(i);
		}


		item.transform.parent = PlaygroundController.Instance.self.transform;
		// Frees slot 0 regardless of which slot the item occupied;
		// CheckIfGoodsCountNotEqualPlaceholders later rebuilds the pairing when counts disagree.
		if (filledPlaceHolders.Count > 0 && filledPlaceHolders [0] != null)
			freePlaceHolders.Add (filledPlaceHolders [0]);
		if (filledPlaceHolders.Count > 0)
		filledPlaceHolders.RemoveAt (0);

		// The item moves to local (-10, 10) over 0.1 s and is destroyed when the move ends.
		item.transform.DOLocalMoveX (-10, 0.1f);
		item.transform.DOLocalMoveY (10, 0.1f).OnComplete (() => {
			if (item != null)
				Destroy (item.gameObject);
			item.boxCollider2d.enabled = true;
		});


		for (int i =0; i <PlaygroundController.Instance.taskGoodsList.Count; i++) {
			if( PlaygroundController.Instance.taskGoodsList[i].name == item.name ){
				PlaygroundController.Instance.taskDashesList[i].transform.localScale = new Vector3(0,0,0);
				PlaygroundController.Instance.taskGoodsInTrolleyCount--;
				PlaygroundController.Instance.checkIfTaskComplete();
				break;
			}
		}

		if (goodsInTrolley.Count == 0)
			toggleUI ();
	}

	

	/// <summary>
	/// Returns the slot a new good should go to. When the trolley is full, PopOutFirst reuses the
	/// first good's slot, and other settings send it to extraPlaceholder. When a good with the same
	/// name is already inside, it also goes to extraPlaceholder. Otherwise a random free slot is
	/// moved into filledPlaceHolders.
	/// </summary>
	public GameObject getFreePlaceHolder(GoodController similar)
	{
		if (!isHasRoom())
		{
			switch (PlaygroundController.Instance.TrolleyControl)
			{
			case PlaygroundController.fullTrolleyAction.PopOutFirst:
				// The popped good's slot stays in filledPlaceHolders because it is handed straight
				// to the incoming good.
				GameObject freedPlace = goodsInTrolley [0].transform.parent.gameObject;
				goodsInTrolley[0].transform.parent = transform;
				GoodController popped = goodsInTrolley[0];
				popped.transform.DOMoveX (-5, 0.5f);
				popped.transform.DOMoveY (10, 0.5f).OnComplete (() => {
					Destroy (popped.gameObject);
				});
				// Dropping from six to five lets the following addToTrolley call succeed.
				goodsInTrolley.RemoveAt(0);
				return freedPlace;
			case PlaygroundController.fullTrolleyAction.PutBack:
				return extraPlaceholder.gameObject;
			default:
				return extraPlaceholder.gameObject;
			}

		}
		foreach (var item in goodsInTrolley)
		{
			if (item != null && similar.name == item.name)
			{
				return extraPlaceholder.gameObject;
			}
		}
		// The integer Random.Range excludes its upper bound. With four free slots, the index is 0
		// to 3.
		int index = Random.Range (0, freePlaceHolders.Count);
		filledPlaceHolders.Add (freePlaceHolders [index]);
		GameObject freePlace = freePlaceHolders [index];
		freePlaceHolders.RemoveAt (index);
		return freePlace;
	}
	
	/// <summary>
	/// Does nothing when the trolley is already full, so the good stays out of the list.
	/// </summary>
	public void addToTrolley (GoodController obj)
	{
		if (isHasRoom())
			goodsInTrolley.Add (obj);
	}
	
	
	public bool isHasRoom ()
	{
		return goodsInTrolley.Count < maxCapacity;
	}

	/// <summary>
	/// Kills running tweens and flattens each good's rotation. Each good moves to the UI slot with
	/// the same index, at z 0, on sorting layer ID 1. trolleyUIPlaceholders must have at least as
	/// many entries as there are goods.
	/// </summary>
	public void moveGoodsFromTrolleyToUI ()
	{
		foreach (GoodController item in goodsInTrolley) {
			if(item != null)
				item.transform.DOKill(false);
		}
		for (int i =0; i<goodsInTrolley.Count; i++) {
			if (goodsInTrolley[i] != null) {
				goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerID = 1;
				goodsInTrolley[i].transform.DORotate(Vector3.zero, 0.3f);
				goodsInTrolley[i].transform.DOMove (new Vector3(trolleyUIPlaceholders[i].transform.position.x, trolleyUIPlaceholders[i].transform.position.y, 0), 0.3f);	
				PlaygroundController.Instance.CloseTrolleyButton.collider2D.enabled = true;
			}
		}
	}
	

	/// <summary>
	/// Pairs good i with filledPlaceHolders[i], gives it a random tilt of 0 to 69 degrees and sets
	/// its sorting layer back to 0. Goods without a matching filled slot are left where they are.
	/// </summary>
	public void moveGoodsFromUIToTrolley()
	{
		for (int i = 0; i < goodsInTrolley.Count; i++)
		{
			if (goodsInTrolley[i] != null && i< filledPlaceHolders.Count && i<goodsInTrolley.Count && filledPlaceHolders[i]!= null)
			{
				goodsInTrolley[i].transform.parent = filledPlaceHolders[i].transform;
				goodsInTrolley[i].transform.DOLocalMove(Vector3.zero, 0.3f);
				goodsInTrolley[i].transform.DORotate(new Vector3(0, 0, Random.Range(0, 70)), 0.3f);
				goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerID = 0;
			}
		}
	}
	
	public void setTouchGoodsInTrolley (bool state)
	{
		foreach (var item in goodsInTrolley) {
			if(item != null)
				item.collider2D.enabled = state;
		}
	}
	public void setTouchAllGoods (bool state)
	{
		foreach (var item in PlaygroundController.Instance.allGoodsList) {
			if(item != null)
				item.collider2D.enabled = state;
		}
	}

	/// <summary>
	/// RemoveAt(i--) keeps the index on the element that shifts into the removed position.
	/// </summary>
	void updateAnimatedList ()
	{
		for (int i = 0; i < PlaygroundController.Instance.animatedObjects.Count; i++) {
			// Removes an animated object that is no longer in the trolley.
			if (!goodsInTrolley.Contains(PlaygroundController.Instance.animatedObjects[i]))
				PlaygroundController.Instance.animatedObjects.RemoveAt(i--);
		}
	}
	/// <summary>
	/// Only when the trolley is empty is every task dash scaled to zero.
	/// </summary>
	void updateTaskList ()
	{
		if (goodsInTrolley.Count == 0) {
			foreach (var item in PlaygroundController.Instance.taskDashesList) {
				item.transform.localScale = Vector3.zero;
			}
		}
	}
	/// <summary>
	/// First returns any filled slot with no children to the free list. If the filled count still
	/// differs from the good count, good i is placed in TrolleyPlaceHolders[i]. For example, three
	/// goods fill slots 0 to 2, and the first three entries are then dropped from the free list,
	/// leaving slots 3 to 5 free.
	/// </summary>
	void CheckIfGoodsCountNotEqualPlaceholders()
	{
		for (int i  = 0; i< filledPlaceHolders.Count; i ++){
			if (filledPlaceHolders[i].transform.childCount == 0)
			{
				freePlaceHolders.Add(filledPlaceHolders[i]);
				filledPlaceHolders.RemoveAt(i--);
			}
		}
		if ( goodsInTrolley.Count != filledPlaceHolders.Count){

			filledPlaceHolders.Clear();
			freePlaceHolders.Clear();

			foreach (var item in TrolleyPlaceHolders)
			{
				freePlaceHolders.Add(item);
			}

			for (int i = 0; i < goodsInTrolley.Count; i++)
			{
				print ("i=" + i);
				if (goodsInTrolley[i] != null)
				{

					goodsInTrolley[i].transform.parent = TrolleyPlaceHolders[i].transform;
					goodsInTrolley[i].transform.DOLocalMove(new Vector3(0,0,0), 0.3f);
					goodsInTrolley[i].transform.DORotate(new Vector3(0, 0, Random.Range(0, 70)), 0.3f);
					goodsInTrolley[i].GetComponent<SpriteRenderer>().sortingLayerID = 0;
					// freePlaceHolders was just refilled in TrolleyPlaceHolders order, so index i
					// names the same slot the good was parented to.
					filledPlaceHolders.Add(freePlaceHolders[i]);
					if (i == goodsInTrolley.Count -1){
						for (int z =0; z <= i ; z++)
						{
							
							if (freePlaceHolders.Count > 0)
								freePlaceHolders.RemoveAt(0);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the overlay when it is closed and closes it when it is open. The trolley's collider is
	/// switched off at once and touch is blocked, and both come back after 0.4 s, so taps during
	/// the 0.3 s animations are ignored. Null entries are removed first so that list indices match
	/// the slots.
	/// </summary>
	public void toggleUI ()
	{
		collider2D.enabled = false;

		PlaygroundController.Instance.fullGui.transform.localScale = new Vector3 (0, 0, 0);
		for (int i = 0; i < goodsInTrolley.Count; i++) {
			if(goodsInTrolley[i] == null)
				goodsInTrolley.RemoveAt(i--);
		}

		if (!isUiOpened)
		{
			PlaygroundController.Instance.isTouchEnabled = false;
			// If the trolley is empty by then, the overlay is not marked open and the collider
			// stays off.
			DOVirtual.DelayedCall(0.4f, (() => {

				if (goodsInTrolley.Count != 0) {
					isUiOpened = true;
					collider2D.enabled = true;
					PlaygroundController.Instance.isTouchEnabled = true;
				}
				setTouchGoodsInTrolley (true);
			}));


			PlaygroundController.Instance.fullGui.SetActive (false);
			PlaygroundController.Instance.pauseGUI.SetActive (false);
			setTouchAllGoods (false);
			updateTaskList ();

			moveGoodsFromTrolleyToUI ();
			AudioController.PlayStream (GameManager.Instance.environmentAudioSource, MenuController.Instance.bubblePop);
			// The background grows to (0.9, 0.7) with an OutBack ease, and the close button and
			// goods become touchable when it finishes.
			PlaygroundController.Instance.trolleyUIBackground.transform.DOScale (new Vector3 (0.9f, 0.7f, 0), 0.3f).SetEase (Ease.OutBack).OnComplete (() => {
				PlaygroundController.Instance.CloseTrolleyButton.collider2D.enabled = true;
				setTouchGoodsInTrolley (true);
			});
			PlaygroundController.Instance.setGameState (PlaygroundController.GameStates.PlayingOpenUi);
			PlaygroundController.Instance.freezeWorld ();
			PlaygroundController.Instance.hideGoToChekOutButton ();
		} 
		else if (isUiOpened == true)
		{
			isUiOpened = false;
			PlaygroundController.Instance.isTouchEnabled = false;
			DOVirtual.DelayedCall(0.4f, (() => {
				
				if (goodsInTrolley.Count != 0) {
					collider2D.enabled = true;
				}
				PlaygroundController.Instance.isTouchEnabled = true;
			}));
			// Pruning at 0.35 s finishes before touch returns at 0.4 s.
			DOVirtual.DelayedCall (0.35f, () => {
				updateAnimatedList ();
			});
			setTouchGoodsInTrolley(false);
			PlaygroundController.Instance.pauseGUI.SetActive (true);
			PlaygroundController.Instance.defrostWorld ();
			moveGoodsFromUIToTrolley ();
			// Runs after the goods are sent back, so any good left without a filled slot is paired
			// again.
			CheckIfGoodsCountNotEqualPlaceholders();
			updateTaskList ();
			PlaygroundController.Instance.CloseTrolleyButton.collider2D.enabled = false;
			PlaygroundController.Instance.checkIfTaskComplete();
			PlaygroundController.Instance.CloseTrolleyButton.collider2D.enabled = false;
			PlaygroundController.Instance.trolleyUIBackground.transform.DOScale (new Vector3 (0, 0, 0), 0.3f).OnComplete (() => {
				PlaygroundController.Instance.fullGui.SetActive (false);
				setTouchAllGoods (true);
			});
			try{
				PlaygroundController.Instance.dadTranasform.DOLocalMoveY (0, 0.2f);
				PlaygroundController.Instance.georgeTranasform.DOLocalMoveY (0, 0.2f);
			}catch{
				print("dad and George transforms Motherfuckerss!!");	
			}
			PlaygroundController.Instance.setGameState (PlaygroundController.GameStates.Playing);
		}
	}
	
	
	#region implemented abstract members of InputBase
	
	/// <summary>
	/// Opens or closes the overlay only when the trolley holds goods, and always returns true.
	/// </summary>
	public override bool OnTouchDown (Vector2 point)
	{


		if (goodsInTrolley.Count > 0)
		{
			toggleUI();
		}
		return true;
	}
	#endregion

	/// <summary>
	/// Every in-world slot starts free. The trolley's collider stays off until toggleUI re-enables
	/// it.
	/// </summary>
	public void init ()
	{
		foreach (Transform row in trolleyUIPlaceholdersGroup.transform) {
			trolleyUIPlaceholders.Add(row.gameObject);
		}
		foreach (Transform row in placeholdersGroup.transform) {
			freePlaceHolders.Add(row.gameObject);
			TrolleyPlaceHolders.Add(row.gameObject);
		}
		collider2D.enabled = false;
		isUiOpened = false;
		isNoRoomInTrolley =false;
		PlaygroundController.Instance.isTouchEnabled = true;
	}


	/// <summary>
	/// Destroys the goods and everything under extraPlaceholder, then clears the in-world slot
	/// lists. init must run again before slots can be handed out.
	/// </summary>
	public void release ()
	{
		foreach (GoodController item in goodsInTrolley) {
			if (item != null)
				Destroy(item.gameObject);
		}
		foreach (Transform goodContainer in extraPlaceholder.gameObject.transform)
			Destroy (goodContainer.gameObject);
		goodsInTrolley.Clear ();
		freePlaceHolders.Clear ();
		filledPlaceHolders.Clear ();
		TrolleyPlaceHolders.Clear ();


	}
	}
