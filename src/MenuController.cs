/*
 * Drives the main menu. Init restores the saved language flag, hides every button by scaling it to
 * zero, then pops the buttons back in with DOTween. The first showing plays a long intro and later
 * showings a short one, and GameManager.isMenuLoaded records that the intro has run. Release sets
 * isPlayBtnPressed, which stops the intro's delayed music from starting after the menu is left.
 * Process quits the application on a back request.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class MenuController : BaseController
{
	public static MenuController Instance = null;

	public GameObject flagPannel;
	public List<ButtonController> flags;
	public AudioClip shopping;
	public AudioClip bubblePop;
	public GameObject car;
	public GameObject peppaLogo;
	public ButtonController ChooseLanguageButton;
	
	public GameObject menuGUI;
	public GameObject playButton;
	public GameObject musicButton;
	public GameObject soundButton;
	public GameObject purchaseButton;
	public GameObject rateButton;
	public GameObject moreGamesButton;

	public AudioClip FamilyLaughingAudioclip;
	public AudioClip menuMusicAudioclip;

	public ButtonController sounds_btn;
	
	/// <summary>
	/// Set by Release and read by the delayed music callback in Init, so leaving the menu during
	/// the intro cancels the menu music.
	/// </summary>
	bool isPlayBtnPressed;

	public ButtonController music_btn;

	void Awake() {
		Instance = this;
	}

	public void initLanguageButton ()
	{
		// GetString returns an empty string for a missing key, so this branch runs on first launch
		// and stores English as the default.
		if (PlayerPrefs.GetString ("Language") == string.Empty) {
			print ("language = NULL");
			PlayerPrefs.SetString ("Language", "English");
			Languages.Instance.SetLanguageByName ("English");
			foreach (ButtonController flg in flags) {
				if (flg.name == "English") {
					// Copies the flag's sprites into the language button, so the flag's sprite
					// array must be at least as long as the button's.
					for (int i = 0; i < ChooseLanguageButton.sprites.Length; i++) {
						ChooseLanguageButton.sprites [i] = flg.sprites [i];
					}				
				}			
			}
		} else {
			string find_language = PlayerPrefs.GetString ("Language");
			print ("Lanuage is " + find_language);
			// Flags are matched by GameObject name against the saved language, so each flag must
			// be named exactly as stored. With no match the button keeps its current sprites.
			foreach (ButtonController flg in flags) {
				if (flg.name == find_language) {
					for (int i = 0; i < ChooseLanguageButton.sprites.Length; i++) {
						ChooseLanguageButton.sprites [i] = flg.sprites [i];
					}	
					ChooseLanguageButton.ButtonUp ();
				}			
			}
		}	
	}		
		
	public override void Init ()
	{
		sounds_btn.Init ();
		music_btn.Init ();
		initLanguageButton ();
		Languages.Instance.Init ();
		LanguageAudio.Instance.Init ();               

		// Everything starts at zero scale so the tweens below can grow it in. The language
		// button's collider stays off until its own tween completes, so it cannot be tapped while
		// invisible.
		flagPannel.transform.localScale = Vector3.zero;
		ManagerGoogle.Instance.ShowSmallBanner ();
		isPlayBtnPressed = false;
		ChooseLanguageButton.collider2D.enabled = false;
		ChooseLanguageButton.transform.localScale = new Vector3 (0, 0, 0);
		playButton.transform.localScale = new Vector3 (0, 0, 0);
		sounds_btn.transform.localScale = new Vector3 (0, 0, 0);
		music_btn.transform.localScale = new Vector3 (0, 0, 0);
		rateButton.transform.localScale = new Vector3 (0, 0, 0);
		moreGamesButton.transform.localScale = new Vector3 (0, 0, 0);
		purchaseButton.transform.localScale = new Vector3 (0, 0, 0);

		// First showing: the logo drops from y 9 to y 2 over 3 s after a 3 s wait, and the car
		// drives in over 8 s. Meanwhile the buttons pop in between 4 s and 5.5 s.
		if (!GameManager.Instance.isMenuLoaded) {
			AudioController.PlayStream (GameManager.Instance.music, shopping, false);
			peppaLogo.transform.position = new Vector3 (0f, 9f, 0f);
			peppaLogo.transform.DOMoveY (2f, 3f).SetDelay (3f);
			car.transform.localPosition = new Vector3 (-12f, -5f, 0f);
			car.transform.DOMove (new Vector3 (-3.8f, -3.5f, 0f), 8f);


			playButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.3f).SetDelay (5.5f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.peppaAudioSource, bubblePop, false);
				AudioController.PlayStream (GameManager.Instance.dadAudioSource, FamilyLaughingAudioclip, false);
			}).OnComplete (delegate {
				// This zero-length move to the current position, delayed 4 s, serves only as a
				// timer. Menu music starts about 9.8 s into the intro (5.5 s delay + 0.3 s scale +
				// 4 s), unless Release has run by then.
				this.transform.DOMove (this.transform.position, 0f).SetDelay (4f).OnComplete (delegate {
							
					if (!isPlayBtnPressed) {
						AudioController.PlayMusic (GameManager.Instance.music, menuMusicAudioclip, true);
					}	
				});        //background music when peppa game main intro voice comes
			});


			soundButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (4.5f).SetEase (Ease.OutBack);
			musicButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (4f).SetEase (Ease.OutBack);
			purchaseButton.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.5f).SetDelay (4.7f).SetEase (Ease.OutBack);
			rateButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (4.7f).SetEase (Ease.OutBack);
			moreGamesButton.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.5f).SetDelay (4.7f).SetEase (Ease.OutBack);
			ChooseLanguageButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (4.7f).SetEase (Ease.OutBack).OnComplete (delegate {
				ChooseLanguageButton.collider2D.enabled = true;
			});
						   
		}else{
			// Return visits use delays of 0.5 to 1.5 s and play a pop sound for each button. The
			// menu music starts at once.
			playButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (1.5f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			});
			soundButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (0.8f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			});
			musicButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (0.5f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			});
			purchaseButton.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.5f).SetDelay (1.3f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			});
			rateButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (1f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			});
			moreGamesButton.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.5f).SetDelay (1f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			});
			ChooseLanguageButton.transform.DOScale (new Vector3 (1f, 1f, 1f), 0.5f).SetDelay (1f).SetEase (Ease.OutBack).OnPlay (delegate {
				AudioController.PlayStream (GameManager.Instance.environmentAudioSource, bubblePop, false);
			}).OnComplete (delegate {
				ChooseLanguageButton.collider2D.enabled = true;
			});
			AudioController.PlayMusic (GameManager.Instance.music, menuMusicAudioclip, true);
		}
		// Set after both branches, so every later Init takes the short path.
		GameManager.Instance.isMenuLoaded = true;
	}
	
	public override void Release ()
	{
		isPlayBtnPressed = true;
		// Puts the car back at its off-screen start only while isMenuLoaded is still false.
		if (!GameManager.Instance.isMenuLoaded) {
			car.transform.localPosition = new Vector3 (-12f, -5f, 0f);
		}
	}
	
	
	public override void Process ()
	{
		// The back request is consumed before quitting, so it is handled once.
		if (GameManager.Instance.IsLayoutBack) {
			GameManager.Instance.IsLayoutBack = false;
			Application.Quit ();
		}
	}
}
