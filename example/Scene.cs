// The engine's part: builds the game's scene in code, as Unity would load it, and runs its frames
// with the device's input. Art and sounds are named blank placeholders.
using System;
using System.Reflection;
using UnityEngine;
using static ButtonController;

/// <summary>
/// The constructor builds every object, and each input method then runs whole frames of frameTime
/// through Player.Frame, so game time only moves when a command asks for it.
/// </summary>
public class Scene
{
	/// <summary>
	/// This gives thirty frames a second: Wait (1) runs 30 frames, and a Tap takes two frames.
	/// </summary>
	public const float frameTime = 1f / 30;

	public Scene (int seed = 1)
	{
		// Reset empties the objects, prefs, tweens, clock and input left from an earlier Scene, so
		// it must run before any object is made here.
		Player.Reset ();
		// The fixed seed makes the Random draws of shelf art, and so the shopping list, repeat
		// from run to run.
		UnityEngine.Random.InitState (seed);
		AdmobManager.Instance = new AdmobManager ();

		GameManager game = Make ("GameManager").AddComponent<GameManager> ();
		game.music = Make ("music", game.transform).AddComponent<AudioSource> ();
		game.environmentAudioSource = Make ("environment", game.transform).AddComponent<AudioSource> ();
		game.peppaAudioSource = Make ("voice", game.transform).AddComponent<AudioSource> ();
		game.dadAudioSource = Make ("dad voice", game.transform).AddComponent<AudioSource> ();
		// -1 sets every bit of the mask.
		Make ("InputManager").AddComponent<InputManager> ().touchInputMask = -1;
		Make ("ManagerGoogle").AddComponent<ManagerGoogle> ();
		Make ("Languages").AddComponent<Languages> ();
		Make ("LanguageAudio").AddComponent<LanguageAudio> ();
		RateMeDialog rate = Make ("RateMeDialog").AddComponent<RateMeDialog> ();
		rate.package_name = "com.example.shoppinggame";
		// At z -5 the dialog lies in front of the screens at z 0, and its buttons, at -1 below it,
		// end up at z -6.
		rate.dialog = Sprite ("rate dialog", null, 0, 0, -5, 6, 4);
		Button ("rate now", rate.dialog.transform, -1.5f, -1, Actions.RateNow);
		Button ("rate later", rate.dialog.transform, 1.5f, -1, Actions.RateLater);

		// 17 x 10 world units is 1224 x 720 pixels, nearly the whole screen.
		GameObject splash = Sprite ("splash", null, 0, 0, 0, 17, 10);
		MenuController menu = Make ("Menu").AddComponent<MenuController> ();
		PlaygroundController shop = Make ("Playground").AddComponent<PlaygroundController> ();
		// The order must follow GameManager.Scenes (Splash, Menu, Playground), since
		// LayoutTransition indexes this array by that enum.
		game.screens = new BaseController[] { splash.AddComponent<SplashController> (), menu, shop };

		// Positions are world units from the screen's centre, 72 pixels each: the play button at
		// (0, -1) shows at pixel (640, 288), and the music toggle at (-7, 4) shows at (136, 648).
		Transform m = menu.transform;
		menu.peppaLogo = Sprite ("logo", m, 0, 2);
		menu.car = Sprite ("car", m, -3.8f, -3.5f, 0, 3, 2);
		menu.playButton = Button ("play", m, 0, -1, Actions.Play).gameObject;
		menu.music_btn = Button ("music", m, -7, 4, Actions.Music);
		menu.musicButton = menu.music_btn.gameObject;
		menu.sounds_btn = Button ("sound", m, -5.5f, 4, Actions.Sound);
		menu.soundButton = menu.sounds_btn.gameObject;
		menu.rateButton = Button ("rate", m, 7, 4, Actions.Rate).gameObject;
		menu.purchaseButton = Sprite ("purchase", m, 5.5f, 4);
		menu.moreGamesButton = Sprite ("more games", m, 7, -4);
		menu.ChooseLanguageButton = Button ("language", m, -7, -4, Actions.Language);
		menu.flagPannel = Make ("flags", m, -7, -2.5f);
		// Each flag sits 1.5 to the right of the last one (English 0, German 1.5, French 3 within
		// the panel), and its object name is the language that Actions.Flag saves.
		foreach (string language in new string[] { "English", "German", "French" })
			menu.flags.Add (Button (language, menu.flagPannel.transform, menu.flags.Count * 1.5f, 0, Actions.Flag));

		Transform s = shop.transform;
		shop.self = shop.gameObject;
		// At (100, 100) the prefab lies at pixel x 7840, far off the screen; its renderer has no
		// sprite, so Show leaves it out.
		shop.goodPrefab = Make ("good", null, 100, 100);
		shop.goodPrefab.AddComponent<SpriteRenderer> ();
		shop.goodPrefab.AddComponent<BoxCollider2D> ();
		shop.goodPrefab.AddComponent<GoodController> ();
		string[][] goods = { new [] { "apple", "banana", "pear", "apples heap" }, new [] { "milk", "juice", "water", "bottles heap" }, new [] { "cake", "candy", "cookie", "candy heap" } };
		for (int i = 0; i < goods.Length; i++) {
			// The shelves stand at y 2.5, 0.3 and -1.9, and shelf i gets ShelveTypes i: Food,
			// Drinks, Sweets from top to bottom.
			ShelveController shelve = Sprite ("shelf " + i, s, -3, 2.5f - i * 2.2f, 0, 11, 0.3f).AddComponent<ShelveController> ();
			shelve.type = (PlaygroundController.ShelveTypes)i;
			shelve.placeholderGroup = Make ("slots", shelve.transform, 0, 0.7f);
			// Four slots at x -4.5, -1.5, 1.5 and 4.5: the first three names become goods art and
			// the fourth the heap art, so GoodController.init draws a heap one time in four.
			for (int j = 0; j < 4; j++) {
				Make ("slot " + j, shelve.placeholderGroup.transform, -4.5f + j * 3, 0);
				(j < 3 ? shelve.goodsSpritesList : shelve.goodsHeapsSpritesList).Add (Art (goods [i] [j]));
			}
			shop.shelves.Add (shelve);
		}
		for (int i = 0; i < 3; i++) {
			// The list entries sit at x 4.5, 5.7 and 6.9 across the top, each with its dash 0.6
			// below it.
			shop.taskGoodsList.Add (Sprite ("task " + i, s, 4.5f + i * 1.2f, 4.3f).GetComponent<SpriteRenderer> ());
			shop.taskDashesList.Add (Sprite ("dash " + i, s, 4.5f + i * 1.2f, 3.7f));
		}
		// GoodController tests a drop point against this sprite's bounds.
		TrolleyController trolley = Collider (Sprite ("trolley", s, 6, -3, -1, 3, 2.5f)).AddComponent<TrolleyController> ();
		trolley.placeholdersGroup = Make ("trolley slots", trolley.transform, 0, 0, 0.5f);
		trolley.trolleyUIPlaceholdersGroup = Make ("screen slots", s, 0, 0);
		// Two rows of three: trolley slots at x -1, 0, 1 and y 0.5 or -0.3, and screen slots at x
		// -3, 0, 3 (j % 3 * 3 binds as (j % 3) * 3) and y 1 or -1.5.
		for (int j = 0; j < 6; j++) {
			Make ("trolley slot " + j, trolley.placeholdersGroup.transform, -1 + j % 3, j < 3 ? 0.5f : -0.3f);
			Make ("screen slot " + j, trolley.trolleyUIPlaceholdersGroup.transform, -3 + j % 3 * 3, j < 3 ? 1 : -1.5f);
		}
		// A spot outside the rows: a good dropped here is not added to the trolley or counted for
		// the list.
		trolley.extraPlaceholder = Make ("extra spot", s, 3.5f, -3.5f).transform;
		shop.trolleyUIBackground = Sprite ("trolley screen", s, 0, 0, -2, 17, 10);
		// Scale 0 hides the trolley screen and shrinks the close button's collider with it, so a
		// tap hits that button only at its exact centre until the screen is scaled up.
		shop.trolleyUIBackground.transform.localScale = Vector3.zero;
		shop.CloseTrolleyButton = Button ("close", shop.trolleyUIBackground.transform, 7, 3.5f, Actions.CloseTrolley);
		shop.fullGui = Sprite ("trolley full", s, 0, 0, -4, 6, 2);
		shop.fullGui.SetActive (false);
		shop.pauseGUI = Sprite ("pause", s, -8, 4.3f);
		shop.goToCheckOutButton = Button ("go to checkout", s, 6, 1, Actions.CheckOut).gameObject;
		GameObject people = Make ("people", s, -7.5f, -3);
		shop.dadTranasform = Sprite ("dad", people.transform, 0, 0, 0, 1.5f, 3).transform;
		shop.georgeTranasform = Sprite ("George", people.transform, 1.5f, 0, 0, 1, 2).transform;
		shop.checkOut = Sprite ("checkout", s, 0, 0, -5, 17, 10);
		// Bills 5 and 10 and coins 1 and 2 sit at x -4.5, -1.5, 1.5 and 4.5 on the checkout; each
		// keeps an empty origin object at its starting spot and adds one bill-count and one
		// coin-drop clip.
		int[] values = { 5, 10, 1, 2 };
		for (int i = 0; i < values.Length; i++) {
			string name = (values [i] >= 5 ? "bill " : "coin ") + values [i];
			MoneyController money = Collider (Sprite (name, shop.checkOut.transform, -4.5f + i * 3, -2, -1, 2, 1)).AddComponent<MoneyController> ();
			money.value = values [i];
			money.origin = Make (name + " origin", shop.checkOut.transform, -4.5f + i * 3, -2).transform;
			shop.billCountAudioClips.Add (Sound ("bill count " + i));
			shop.coinDropsAudioClips.Add (Sound ("coin drop " + i));
		}

		// This runs last, once the named fields are set. FindObjectsOfType sees only objects
		// active in the hierarchy, and lists and arrays need no filling here, since AddComponent
		// has already given them empty ones.
		foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ())
			FillBlanks (b);
	}

	/// <summary>Gives every unset GameObject, Transform or AudioClip field a blank object named after it.</summary>
	static void FillBlanks (MonoBehaviour b)
	{
		// Public fields only: a field that is already set keeps its object, and fields of other
		// types, such as AudioSource or ShelveController, stay null.
		foreach (FieldInfo f in b.GetType ().GetFields ())
			if (f.GetValue (b) == null) {
				if (f.FieldType == typeof(AudioClip))
					f.SetValue (b, Sound (f.Name));
				else if (f.FieldType == typeof(GameObject))
					f.SetValue (b, Make (f.Name));
				else if (f.FieldType == typeof(Transform))
					f.SetValue (b, Make (f.Name).transform);
			}
	}

	/// <summary>
	/// The size is in world units, and Collider reads it back for the box.
	/// </summary>
	static Sprite Art (string name, float width = 1, float height = 1)
	{
		Sprite sprite = new Sprite { name = name };
		sprite.bounds.size = new Vector3 (width, height, 0);
		return sprite;
	}

	static AudioClip Sound (string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The parent is set first, so x, y, z are taken relative to it: a child at (0, 0.7) of a shelf
	/// at (-3, 2.5) ends up at world (-3, 3.2).
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, z);
		return go;
	}

	static GameObject Sprite (string name, Transform parent, float x, float y, float z = 0, float width = 1, float height = 1)
	{
		GameObject go = Make (name, parent, x, y, z);
		go.AddComponent<SpriteRenderer> ().sprite = Art (name, width, height);
		return go;
	}

	static GameObject Collider (GameObject go)
	{
		// This must follow Sprite, since it reads that sprite's size.
		go.AddComponent<BoxCollider2D> ().size = go.GetComponent<SpriteRenderer> ().sprite.bounds.size;
		return go;
	}

	static ButtonController Button (string name, Transform parent, float x, float y, Actions action)
	{
		// At z -1 the button lies in front of a parent at z 0, so the Raycast picks the button
		// over the parent's own collider.
		ButtonController button = Collider (Sprite (name, parent, x, y, -1)).AddComponent<ButtonController> ();
		button.action = action;
		// sprites[0] is the up art that Sprite made, and the pressed art is a second blank.
		button.sprites = new Sprite[] { button.GetComponent<SpriteRenderer> ().sprite, Art (name + " pressed") };
		return button;
	}

	/// <summary>Runs the frames of so many seconds.</summary>
	public void Wait (float seconds)
	{
		// The time is rounded to whole frames: 1 s is 30 frames, and 0.01 s rounds to no frame at
		// all.
		for (int i = (int)Math.Round (seconds / frameTime); i > 0; i--)
			Player.Frame (frameTime);
	}

	/// <summary>One frame with the finger at screen pixel x, y.</summary>
	public void Touch (TouchPhase phase, float x, float y)
	{
		// The touch lasts this one frame only; emptying touches afterwards means the next frame
		// sees no finger.
		Input.touches = new Touch[] { new Touch { phase = phase, position = new Vector2 (x, y) } };
		Player.Frame (frameTime);
		Input.touches = new Touch[0];
	}

	public void Tap (float x, float y)
	{
		Touch (TouchPhase.Began, x, y);
		Touch (TouchPhase.Ended, x, y);
	}

	public void Drag (float x1, float y1, float x2, float y2)
	{
		Touch (TouchPhase.Began, x1, y1);
		// Five Moved frames at each fifth of the way, the last at the end point: a drag from (0,
		// 0) to (100, 50) passes (20, 10), (40, 20) and on to (100, 50), seven frames in all.
		for (int i = 1; i <= 5; i++)
			Touch (TouchPhase.Moved, x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5);
		Touch (TouchPhase.Ended, x2, y2);
	}

	public void Back ()
	{
		// Escape is down for this one frame, and GameManager.Update turns it into IsLayoutBack.
		Input.keyDown = KeyCode.Escape;
		Player.Frame (frameTime);
		Input.keyDown = null;
	}

	/// <summary>Each shown sprite (name, sprite, screen pixel, scale), then what each audio source plays.</summary>
	public string Show ()
	{
		string screen = string.Format ("at {0:0.##} s\n", Time.time);
		// Only renderers that are active in the hierarchy and have a sprite are listed, in the
		// order they were made; a sprite at world (0, -1) prints at 640, 288.
		foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer> ())
			if (r.sprite != null) {
				Vector3 p = Camera.main.WorldToScreenPoint (r.transform.position);
				screen += string.Format ("  {0}: {1} at {2:0}, {3:0} scale {4:0.##}\n", r.name, r.sprite.name, p.x, p.y, r.transform.lossyScale.x);
			}
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource> ())
			screen += string.Format ("  {0} plays {1}{2}\n", a.name, a.isPlaying ? a.clip.name : "nothing", a.mute ? " (muted)" : "");
		return screen;
	}
}
