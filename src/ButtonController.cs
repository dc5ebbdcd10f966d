/*
 * A touchable button that shows its pressed art while held and its up art again on release, then
 * runs the one action the scene gave it. The actions reach the game through the managers' Instance
 * fields: GameManager changes the screen, PlayerPrefs and the audio sources hold the music and
 * sound toggles, and MenuController, Languages, RateMeDialog, TrolleyController and
 * PlaygroundController take the rest.
 */
using UnityEngine;

/// <summary>
/// A button: sprites[0] up, sprites[1] pressed. A touch's end does the action that the scene gives it.
/// </summary>
public class ButtonController : InputBase
{
	public enum Actions
	{
		None,
		Play,
		Music,
		Sound,
		Language,
		Flag,
		Rate,
		RateNow,
		RateLater,
		CloseTrolley,
		CheckOut
	}

	public Actions action;
	public Sprite[] sprites;
	SpriteRenderer spriteRenderer;

	void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	/// <summary>
	/// The music and sound toggles: shows and applies the saved state, on at first.
	/// </summary>
	public void Init ()
	{
		// The key is the action's name, Music or Sound; a key never saved counts as 1, on.
		bool on = PlayerPrefs.GetInt (action.ToString (), 1) == 1;
		spriteRenderer.sprite = sprites [on ? 0 : 1];
		if (action == Actions.Music) {
			GameManager.Instance.music.mute = !on;
		} else {
			GameManager.Instance.environmentAudioSource.mute = !on;
			GameManager.Instance.peppaAudioSource.mute = !on;
			GameManager.Instance.dadAudioSource.mute = !on;
		}
	}

	public void ButtonUp ()
	{
		spriteRenderer.sprite = sprites [0];
	}

	public override bool OnTouchDown (Vector2 point)
	{
		spriteRenderer.sprite = sprites [1];
		return true;
	}

	public override bool OnTouchUp (Vector2 point)
	{
		ButtonUp ();
		// This is read for every action, so MenuController.Instance must be set even when the menu
		// is not shown.
		Transform flagPannel = MenuController.Instance.flagPannel.transform;
		switch (action) {
		case Actions.Play:
			GameManager.Instance.LayoutTransition (GameManager.Scenes.Playground);
			break;
		case Actions.Music:
		case Actions.Sound:
			// Flips between 1 and 0, with an unsaved key counting as 1: the first tap saves 0, and
			// Init then shows the pressed art and mutes.
			PlayerPrefs.SetInt (action.ToString (), PlayerPrefs.GetInt (action.ToString (), 1) == 1 ? 0 : 1);
			Init ();
			break;
		case Actions.Language:
			flagPannel.localScale = flagPannel.localScale == Vector3.zero ? Vector3.one : Vector3.zero;
			break;
		case Actions.Flag:
			// The flag button's own object name, such as German, is the language that gets saved.
			PlayerPrefs.SetString ("Language", name);
			Languages.Instance.SetLanguageByName (name);
			MenuController.Instance.initLanguageButton ();
			flagPannel.localScale = Vector3.zero;
			break;
		case Actions.Rate:
			RateMeDialog.Instance.GoToRate ();
			break;
		case Actions.RateNow:
			RateMeDialog.Instance.RateNow ();
			break;
		case Actions.RateLater:
			RateMeDialog.Instance.RateLater ();
			break;
		case Actions.CloseTrolley:
			TrolleyController.Instance.toggleUI ();
			break;
		case Actions.CheckOut:
			PlaygroundController.Instance.setGameState (PlaygroundController.GameStates.CheckOut);
			break;
		}
		return true;
	}
}
