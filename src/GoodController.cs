using UnityEngine;
using DG.Tweening;

/// <summary>
/// A good on a shelf. A touch takes it, and let go over the trolley it goes into a trolley slot; while
/// the trolley screen is open, a tap takes it out of the trolley again.
/// </summary>
public class GoodController : InputBase
{
	public ShelveController parentShelve;
	public bool isHeap;
	public bool isShelvePiece;
	public SpriteRenderer spriteRenderer { get; private set; }
	public BoxCollider2D boxCollider2d { get; private set; }

	bool isDragged;
	Vector3 shelvePosition;

	void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
		boxCollider2d = GetComponent<BoxCollider2D> ();
	}

	/// <summary>
	/// Draws the sprite from the shelf's goods and heaps together.
	/// </summary>
	public void init ()
	{
		int goodsCount = parentShelve.goodsSpritesList.Count;
		int index = Random.Range (0, goodsCount + parentShelve.goodsHeapsSpritesList.Count);
		isHeap = index >= goodsCount;
		spriteRenderer.sprite = isHeap ? parentShelve.goodsHeapsSpritesList [index - goodsCount] : parentShelve.goodsSpritesList [index];
	}

	public void adjustColliderSize ()
	{
		boxCollider2d.size = spriteRenderer.sprite.bounds.size;
	}

	public override bool OnTouchDown (Vector2 point)
	{
		if (isShelvePiece || !PlaygroundController.Instance.isTouchEnabled)
			return false;
		if (TrolleyController.Instance.isUiOpened) {
			TrolleyController.Instance.freePlaceHolder (this);
			return true;
		}
		isDragged = true;
		shelvePosition = transform.localPosition;
		SetFocus ();
		return true;
	}

	public override bool OnTouchMove (Vector2 point)
	{
		if (isDragged)
			transform.position = new Vector3 (point.x, point.y, transform.position.z);
		return isDragged;
	}

	/// <summary>
	/// The focused call and then the raycast's both bring the touch's end: only the first one drops.
	/// </summary>
	public override bool OnTouchUp (Vector2 point)
	{
		if (!isDragged)
			return false;
		isDragged = false;
		RemoveFocus ();
		TrolleyController trolley = TrolleyController.Instance;
		PlaygroundController playground = PlaygroundController.Instance;
		if (!trolley.GetComponent<SpriteRenderer> ().bounds.Contains (point)) {
			transform.DOLocalMove (shelvePosition, 0.3f);
			return true;
		}
		if (!trolley.isHasRoom ()) {
			playground.fullGui.SetActive (true);
			playground.fullGui.transform.localScale = Vector3.one;
			trolley.isNoRoomInTrolley = true;
		}
		GameObject place = trolley.getFreePlaceHolder (this);
		transform.parent = place.transform;
		transform.DOLocalMove (Vector3.zero, 0.3f);
		if (place == trolley.extraPlaceholder.gameObject)
			return true;
		trolley.addToTrolley (this);
		playground.animatedObjects.Add (this);
		collider2D.enabled = false;
		trolley.collider2D.enabled = true;
		for (int i = 0; i < playground.taskGoodsList.Count; i++) {
			Transform dash = playground.taskDashesList [i].transform;
			if (playground.taskGoodsList [i].name == name && dash.localScale == Vector3.zero) {
				dash.localScale = Vector3.one;
				playground.taskGoodsInTrolleyCount++;
				playground.checkIfTaskComplete ();
				break;
			}
		}
		return true;
	}
}
