/*
 * Fills a shelf with goods. Awake records each child of placeholderGroup as a slot. locateGoods,
 * which must run after Awake, then spawns one good per slot from the playground's prefab. Each
 * good is parented to its slot, linked back to this shelf, initialised, and added to both
 * goodsOnShelve and the playground's allGoodsList. Each call adds a fresh set of goods.
 */
using UnityEngine;


using DG.Tweening;

using System.Collections.Generic;

public class ShelveController : MonoBehaviour
{
public List<Sprite> goodsSpritesList;
public List<Sprite> goodsHeapsSpritesList;
public List<GoodController> goodsOnShelve;
private List<GameObject> goodsPlaceHoldersList = new List<GameObject>();
public GameObject placeholderGroup;
public PlaygroundController.ShelveTypes type;
public SpriteRenderer spriteRederer;

void Awake()
{
	foreach (Transform row in placeholderGroup.transform) {
		goodsPlaceHoldersList.Add (row.gameObject);
	}
}
public void locateGoods()
{
	foreach (var placeholder in goodsPlaceHoldersList)
	{
		var temp = Instantiate(PlaygroundController.Instance.goodPrefab, transform.position, transform.rotation) as GameObject;
		var newGood = temp.GetComponent<GoodController>();
		goodsOnShelve.Add(newGood);
		newGood.transform.parent = placeholder.transform;
		newGood.parentShelve = this;
		newGood.init();
		if (newGood.isHeap)
			newGood.isShelvePiece = true;
		// The good sits one unit along negative z from the centre of its slot. Its name is copied
		// from the sprite that init assigned.
		newGood.transform.localPosition = Vector3.back;
		newGood.name = newGood.spriteRenderer.sprite.name;
		newGood.adjustColliderSize();
		PlaygroundController.Instance.allGoodsList.Add(newGood);
	}
}
}
