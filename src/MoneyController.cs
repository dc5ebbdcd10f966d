/*
 * A coin or bill the player can pick up. Touching it makes it the playground's active bill, marks
 * a bill as captured and plays a random sound, and moveBack returns it to its origin in 0.2 s.
 */
using UnityEngine;
using DG.Tweening;
using System;


public class MoneyController : InputBase
{
	public SpriteRenderer spriteRenderer { get; private set; }
	public int value;

	public Transform origin;
	void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	
	public override bool OnTouchDown (Vector2 point)
	{		
		PlaygroundController.Instance.activeBill = this;

		// Values 5 and 10 use the bill sounds and any other value uses a coin sound. Integer
		// Random.Range excludes the upper bound, so the index is valid for any non-empty list.
		if (value == 5 || value == 10) {
			AudioController.PlayStream (GameManager.Instance.environmentAudioSource, PlaygroundController.Instance.billCountAudioClips [UnityEngine.Random.Range (0, PlaygroundController.Instance.billCountAudioClips.Count)], false);
		} else {
			AudioController.PlayStream (GameManager.Instance.environmentAudioSource, PlaygroundController.Instance.coinDropsAudioClips [UnityEngine.Random.Range (0, PlaygroundController.Instance.coinDropsAudioClips.Count)], false);
		}

		PlaygroundController.Instance.isBillCaptured = true;
						
		return true;
	}

	public void moveBack ()
	{
		transform.DOMove (origin.position, 0.2f);

	}
}
