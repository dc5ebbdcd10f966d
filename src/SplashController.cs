/*
 * Splash controller: Init starts a coroutine that waits two seconds, then asks GameManager to
 * switch to the Menu scene.
 */
using UnityEngine;

using System.Collections;

public class SplashController : BaseController
{
	public static BaseController Instance;

	void Awake()
	{
		Instance = this;
	}
	IEnumerator NextScene ()
	{
		yield return new WaitForSeconds (2f);
		GameManager.Instance.LayoutTransition (GameManager.Scenes.Menu);
	}
	#region implemented abstract members of BaseController

	public override void Init ()
	{
		StartCoroutine (NextScene ());
	}

	#endregion
}
