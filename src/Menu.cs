/*
 * Drives a touch-based main menu through a state machine held in processing, which Update reads
 * each frame to pick one input handler. The flow is: language choice on first run, then a splash
 * fade, then the menu, from which the options, rate and exit panels slide in and out. The Draw
 * methods size and place each GUITexture and GUIText from Screen.width and store the button rects
 * that the Use methods hit-test touches against. The Move methods run every frame regardless of
 * state and read the shared lastShowOptionsTime, so panel slides finish even after the state has
 * changed. Settings live in PlayerPrefs under Language, Sound, Music, Vibration, TiltSens,
 * LaunchTimes and Rated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Menu : MonoBehaviour
{

	[System.NonSerializedAttribute]
	public Transform langScreen;


	[System.NonSerializedAttribute]
	public Rect russianButtonRect;
	[System.NonSerializedAttribute]
	public Rect englishButtonRect;

	[System.NonSerializedAttribute]
	public Transform splash;
	[System.NonSerializedAttribute]
	public float lastSplashShowTime;

	[System.NonSerializedAttribute]
	public bool menuIsDrawed;

	[System.NonSerializedAttribute]
	public Transform main;
	[System.NonSerializedAttribute]
	public Rect playButtonRect;
	[System.NonSerializedAttribute]
	public Rect optionsButtonRect;
	[System.NonSerializedAttribute]
	public Rect statisticsButtonRect;
	[System.NonSerializedAttribute]
	public Rect rateUsButtonRect;
	[System.NonSerializedAttribute]
	public Rect moregamesButtonRect;
	[System.NonSerializedAttribute]
	public Transform lightButton;
	[System.NonSerializedAttribute]
	public Transform moreGamesText;

	[System.NonSerializedAttribute]
	public Rect langButtonRect;
	[System.NonSerializedAttribute]
	public Rect soundButtonRect;
	[System.NonSerializedAttribute]
	public Rect musicButtonRect;
	[System.NonSerializedAttribute]
	public Rect vibroButtonRect;
	[System.NonSerializedAttribute]
	public Rect closeButtonRect;
	[System.NonSerializedAttribute]
	public Rect tiltButtonRect;
	[System.NonSerializedAttribute]
	public float sensButtonX;
	[System.NonSerializedAttribute]
	public float sensButtonY;
	[System.NonSerializedAttribute]
	public Rect sensButtonRect;
	[System.NonSerializedAttribute]
	public float tiltSens;
	[System.NonSerializedAttribute]
	public float tiltLeftClamp;
	[System.NonSerializedAttribute]
	public float tiltRightClamp;


	[System.NonSerializedAttribute]
	public Transform optionsScreen;
	[System.NonSerializedAttribute]
	public float lastShowOptionsTime;
	[System.NonSerializedAttribute]
	public string moveDir;
	[System.NonSerializedAttribute]
	public bool needMove;
	[System.NonSerializedAttribute]
	public bool needMoveRate;

	[System.NonSerializedAttribute]
	public float sensButtonSize;
	[System.NonSerializedAttribute]
	public Transform sensButton;

	[System.NonSerializedAttribute]
	public Transform rateScreen;
	[System.NonSerializedAttribute]
	public Transform menuBack;
	[System.NonSerializedAttribute]
	public Rect rateButtonRect;
	[System.NonSerializedAttribute]
	public Rect laterButtonRect;
	[System.NonSerializedAttribute]
	public Transform rateLightButton;

	[System.NonSerializedAttribute]
	public Transform exitBack;
	[System.NonSerializedAttribute]
	public Transform exitLightButton;
	[System.NonSerializedAttribute]
	public bool needMoveExit;

	[System.NonSerializedAttribute]
	public Transform blackBack;
	[System.NonSerializedAttribute]
	public bool needMoveSelection;

	[System.NonSerializedAttribute]
	public GameObject cam;

	[System.NonSerializedAttribute]
	public bool sound;
	[System.NonSerializedAttribute]
	public TutorialScript tutorialScript;

	/// <summary>
	/// Current screen state; Update dispatches on it, and the Show and Hide methods and the
	/// selection coroutines are what change it. Unlike the other public fields it is serialized, so
	/// its starting value can be set on the component.
	/// </summary>
	public process processing = process.languageSelect;

	// Use this for initialization
	public virtual void  Start ()
	{
		// The lookups below need these children to exist under this object, and Find returns null
		// for a missing path.
		tutorialScript = (TutorialScript)transform.gameObject.GetComponent("TutorialScript");
		blackBack = transform.Find("Black");
		// Stretches the black backdrop over the whole screen in pixels.
		blackBack.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		main = transform.Find("Main");
		cam = GameObject.Find("Main Camera");
		// With no saved language this is treated as the first run: English is stored as a
		// provisional value and the language screen is shown while processing keeps its default
		// languageSelect. The menu itself is only drawn later, during the splash.
		if (!PlayerPrefs.HasKey("Language"))
		{
			PlayerPrefs.SetString("Language", "English");
			GetLanguage();
		}
		else
		{
			// When the saved language exists, the splash runs only within the first 5 seconds of
			// real time since the application started. Later loads of this scene skip straight to
			// a fully drawn menu.
			if (Time.realtimeSinceStartup < 5)
				ShowSplash();
			else
			{
				processing = process.useMenu;
				main.active = true;
				DrawMenu();
				// DrawRateScreen has to run before DrawExitScreen, because the exit screen copies
				// the rate screen's button rects.
				DrawOptions();
				DrawRateScreen();
				DrawExitScreen();
			}
		}
		// These defaults are written after the language branch, so ShowSplash and GetLanguage do
		// not depend on them. Music starts only when its saved flag is 1.
		if (!PlayerPrefs.HasKey("TiltSens"))
			PlayerPrefs.SetFloat("TiltSens", 1);
		if (!PlayerPrefs.HasKey("Music"))
			PlayerPrefs.SetInt("Music", 1);
		if (!PlayerPrefs.HasKey("Sound"))
			PlayerPrefs.SetInt("Sound", 1);
		if (PlayerPrefs.GetInt("Music") == 1)
			audio.Play();
		if (PlayerPrefs.GetInt("Sound") == 1)
			sound = true;
		else
			sound = false;
	}

	// Update is called once per frame
	public virtual void  Update ()
	{
		// Only one input handler runs per frame; the idle and showModels states match no branch,
		// so touches are ignored in them.
		if (processing == process.languageSelect)
			GetLanguageInput();
		else
		{
			if (processing == process.showingSplash)
				ShowingSplash();
			else
			{
				if (processing == process.useMenu)
					UseMenu();
				else
				{
					if (processing == process.useOptions)
						UseOptions();
					else
					{
						if (processing == process.useRate)
							UseRate();
						else
						{
							if (processing == process.useExit)
								UseExit();
						}
					}
				}
			}
		}
		// The four slide animations run every frame whatever the state, each doing nothing until
		// its own flag is set.
		MoveOptions();
		MoveRate();
		MoveExit();
		MoveSelection();
	}

	public virtual void  GetLanguage()
	{
		// Two square buttons with side Screen.width / 2.66 are centred horizontally and stacked
		// around the screen's vertical middle, with Russian above and English below. For a 480 px
		// wide screen the side is about 180 px.
		langScreen = transform.Find("Language");
		langScreen.gameObject.SetActive(true);
		Transform russianButton = transform.Find("Language/Russian");
		Transform englishButton = transform.Find("Language/English");
		float size = Screen.width / 2.66f;
		russianButtonRect = new Rect(Screen.width / 2 - size / 2, Screen.height / 2, size, size);
		russianButton.guiTexture.pixelInset = russianButtonRect;
		englishButtonRect = new Rect(Screen.width / 2 - size / 2, Screen.height / 2 - size, size, size);
		englishButton.guiTexture.pixelInset = englishButtonRect;
	}

	public virtual void  GetLanguageInput()
	{
		// Acts only on a single-finger touch at the moment it lifts. A touch outside both buttons
		// leaves the screen unchanged.
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			bool touchedRu = IsTouchInsideList(touch.position, russianButtonRect);
			bool touchedEn = IsTouchInsideList(touch.position, englishButtonRect);
			// Choosing a language saves it at once and hides this screen, then starts the splash,
			// which later draws the menu in the new language.
			if (touch.phase == TouchPhase.Ended)
			{
				if (touchedRu)
				{
					if (sound)
						audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
					PlayerPrefs.SetString("Language", "Russian");
					PlayerPrefs.Save();
					langScreen.gameObject.SetActive(false);
					ShowSplash();
				}
				else
				{
					if (touchedEn)
					{
						if (sound)
							audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
						PlayerPrefs.SetString("Language", "English");
						PlayerPrefs.Save();
						langScreen.gameObject.SetActive(false);
						ShowSplash();
					}
				}
			}
		}
	}

	public virtual void  ShowSplash()
	{
		// The splash is 2.12 times the screen width tall, and its y offset of minus half that
		// height centres it vertically on the object's position. It starts fully transparent.
		splash = transform.Find("Splash");
		splash.gameObject.SetActive(true);
		splash.guiTexture.pixelInset = new Rect(0, -(Screen.width * 2.12f) / 2, Screen.width, Screen.width * 2.12f);
		Color newColor = splash.guiTexture.color;
		newColor.a = 0;
		splash.guiTexture.color = newColor;
		// Time.time here is the reference that ShowingSplash measures elapsed time from.
		lastSplashShowTime = Time.time;
		processing = process.showingSplash;
	}

	/// <summary>
	/// Runs the splash timeline in seconds since ShowSplash. From 0 to 1 s it fades in. From 1 to
	/// 3.1 s it draws the menu once behind it, holds, and fades out. After that it hands control to
	/// the menu.
	/// </summary>
	public virtual void  ShowingSplash()
	{
		int showStaticTime = 1;
		int alphaTime = 1;
		float time = Time.time - lastSplashShowTime;
		// Mathf.Lerp clamps its t argument, so the alpha rises from 0 to 1 over the first second.
		if (time < alphaTime)
		{
			float val = Mathf.Lerp(0, 1, time);
			Color newColor = splash.guiTexture.color;
			newColor.a = val;
			splash.guiTexture.color = newColor;
		}
		else
		{
			if (time < showStaticTime + alphaTime * 2 + 0.1f)
			{
				// menuIsDrawed keeps the costly layout pass to the first frame of this phase.
				if (!menuIsDrawed)
				{
					DrawMenu();
					main.active = true;
					DrawOptions();
					DrawRateScreen();
					DrawExitScreen();
					menuIsDrawed = true;
				}
				// The Lerp argument is time minus 2.1, which clamps to 0 before 2.1 s, so alpha
				// holds at 1 until then. At 2.6 s alpha is 0.5, and at 3.1 s it reaches 0.
				float val = Mathf.Lerp(1, 0, time - (showStaticTime + alphaTime + 0.1f));
				Color newColor = splash.guiTexture.color;
				newColor.a = val;
				splash.guiTexture.color = newColor;
			}
			else
			{
				processing = process.useMenu;
				splash.gameObject.SetActive(false);
				// Until Rated is set, each finished splash adds one to LaunchTimes, which counts
				// from 0 when the key is missing. The rate panel opens on the splash that takes
				// the count to 6, and Rated is then set, so this path opens it once.
				if (!PlayerPrefs.HasKey("Rated"))
				{
					PlayerPrefs.SetInt("LaunchTimes", PlayerPrefs.GetInt("LaunchTimes") + 1);
					if (PlayerPrefs.GetInt("LaunchTimes") > 5)
					{
						ShowRate();
						PlayerPrefs.SetInt("Rated", 1);
					}
				}
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Lays out the menu and keeps the button rects for hit tests. It also reloads the localized
	/// label, so it must be rerun after the language changes.
	/// </summary>
	public virtual void  DrawMenu()
	{
		menuBack = main.Find("MenuBack");
		// The background width is Screen.height / 1.28, and the negative x of half that width
		// centres it on the object's position.
		menuBack.guiTexture.pixelInset = new Rect(-Screen.height / 1.28f / 2, 0, Screen.height / 1.28f, Screen.height);
		Transform playButton = main.Find("PlayGameButton");
		Transform optionsButton = main.Find("OptionsButton");
		Transform statisticsButton = main.Find("StatisticsButton");
		Transform rateUsButton = main.Find("RateUsButton");
		Transform moregamesButton = main.Find("MoreGamesButton");
		lightButton = main.Find("Light");
		moreGamesText = main.Find("MoreGamesText");
		// The three small square buttons sit side by side, and spacing is half of the leftover
		// width, which centres the row. For a 480 px width, btnSize is about 140.4 and spacing
		// about 29.4.
		float btnSize = Screen.width / 3.42f;
		float bigBtnWidth = Screen.width / 1.33f;
		float bigBtnHeight = Screen.width / 2.66f;
		float spacing = (Screen.width - btnSize * 3) / 2;
		float verticalPos = Screen.width / 2.28f;
		// The Play button uses the big width but only the small button height.
		playButtonRect = new Rect((Screen.width - bigBtnWidth) / 2, Screen.width / 1.39f, bigBtnWidth, btnSize);
		playButton.guiTexture.pixelInset = playButtonRect;
		optionsButtonRect = new Rect(spacing, verticalPos, btnSize, btnSize);
		optionsButton.guiTexture.pixelInset = optionsButtonRect;
		statisticsButtonRect = new Rect(spacing + btnSize, verticalPos, btnSize, btnSize);
		statisticsButton.guiTexture.pixelInset = statisticsButtonRect;
		rateUsButtonRect = new Rect(spacing + btnSize * 2, verticalPos, btnSize, btnSize);
		rateUsButton.guiTexture.pixelInset = rateUsButtonRect;
		moregamesButtonRect = new Rect((Screen.width - bigBtnWidth) / 2, Screen.width / 12.2f, bigBtnWidth, bigBtnHeight);
		moregamesButton.guiTexture.pixelInset = moregamesButtonRect;
		moreGamesText.guiText.pixelOffset = new Vector2(Screen.width / 2, Screen.width / 2.94f);
		// Screen.width / 16 is integer division, so the font size is truncated. A width of 480
		// gives 30.
		moreGamesText.guiText.fontSize = Screen.width / 16;
		TextManager manager = new TextManager(PlayerPrefs.GetString("Language"));
		moreGamesText.guiText.text = manager.GetText("MOREGAMES");
	}

	public virtual void  UseMenu()
	{
		// Escape, which is the Android back key in Unity, opens the exit panel. It is checked
		// before touches, so both can act in the same frame.
		if (Input.GetKeyDown(KeyCode.Escape))
			ShowExit();
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			bool touchedPlay = IsTouchInsideList(touch.position, playButtonRect);
			bool touchedOptions = IsTouchInsideList(touch.position, optionsButtonRect);
			bool touchedStatistics = IsTouchInsideList(touch.position, statisticsButtonRect);
			bool touchedRateUs = IsTouchInsideList(touch.position, rateUsButtonRect);
			bool touchedMoregames = IsTouchInsideList(touch.position, moregamesButtonRect);
			// While a finger is down, the single shared Light overlay is moved onto the pressed
			// button and given that button's highlight texture. Moving off all buttons leaves the
			// overlay where it was until the touch ends.
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				if (touchedPlay)
				{
					lightButton.guiTexture.pixelInset = playButtonRect;
					lightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/PlayGameButtonLight");
				}
				else
				{
					if (touchedOptions)
					{
						lightButton.guiTexture.pixelInset = optionsButtonRect;
						lightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/MiniButtonLight");
					}
					else
					{
						if (touchedStatistics)
						{
							lightButton.guiTexture.pixelInset = statisticsButtonRect;
							lightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/MiniButtonLight");
						}
						else
						{
							if (touchedRateUs)
							{
								lightButton.guiTexture.pixelInset = rateUsButtonRect;
								lightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/MiniButtonLight");
							}
							else
							{
								if (touchedMoregames)
								{
									lightButton.guiTexture.pixelInset = moregamesButtonRect;
									lightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/MoreGamesButtonLight");
								}
							}
						}
					}
				}
			}
			else
			{
				// Actions fire only when the finger lifts inside a button's rect.
				if (touch.phase == TouchPhase.Ended)
				{
					if (touchedPlay)
					{
						// Play starts the selection coroutine, which slides the menu away and
						// blocks input for one second.
						StartCoroutine(ShowSelection());
						if (sound)
							audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
					}
					else
					{
						if (touchedOptions)
						{
							ShowOptions();
							if (sound)
								audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
						}
						else
						{
							if (touchedStatistics)
							{
								if (sound)
									audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
								// The statistics button starts the tutorial coroutine.
								ShowTutorial();
							}
							else
							{
								if (touchedRateUs)
								{
									if (sound)
										audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
									ShowRate();
								}
								else
								{
									if (touchedMoregames)
									{
										// Opens a store search link through the platform URL
										// handler, then plays the click.
										Application.OpenURL("market://search?q=pub:Example+Studio");
										if (sound)
											audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
									}
								}
							}
						}
					}
					// Zero size hides the highlight after any lifted touch, whether or not it hit
					// a button.
					lightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Starting from the current time, MoveOptions slides the panel up while processing is
	/// useOptions.
	/// </summary>
	public virtual void  ShowOptions()
	{
		lastShowOptionsTime = Time.time;
		processing = process.useOptions;
		needMove = true;
	}

	/// <summary>
	/// Setting the state back to useMenu makes MoveOptions play the downward slide. Save flushes
	/// the settings changed in the panel, including TiltSens set while dragging.
	/// </summary>
	public virtual void  HideOptions()
	{
		lastShowOptionsTime = Time.time;
		processing = process.useMenu;
		needMove = true;
		PlayerPrefs.Save();
	}

	public virtual void  MoveOptions()
	{
		if (needMove)
		{
			// Elapsed time is scaled by 7, so 1.2 units is about 0.17 s. The clamped Lerp finishes
			// at 1 unit, about 0.14 s, and holds there until the flag clears.
			float time = (Time.time - lastShowOptionsTime) * 7;
			// The panel slides up while the state is its own, and down after.
			if (processing == process.useOptions && time < 1.2f)
			{
				float val = Mathf.Lerp(-0.5f, 0, time);
				Vector3 newPosition = optionsScreen.transform.position;
				newPosition.y = val;
				optionsScreen.transform.position = newPosition;
			}
			else
			{
				if (processing != process.useOptions && time < 1.2f)
				{
					float val = Mathf.Lerp(0, -1, time);
					Vector3 newPosition = optionsScreen.transform.position;
					newPosition.y = val;
					optionsScreen.transform.position = newPosition;
				}
				else
					needMove = false;
			}
		}
	}

	/// <summary>
	/// Builds the options panel from saved settings. UseOptions calls it again after each toggle so
	/// the textures and texts reflect the new values.
	/// </summary>
	public virtual void  DrawOptions()
	{
		// The missing-key defaults are Sound on, Music on and Vibration off.
		if (!PlayerPrefs.HasKey("Sound"))
			PlayerPrefs.SetInt("Sound", 1);
		if (!PlayerPrefs.HasKey("Music"))
			PlayerPrefs.SetInt("Music", 1);
		if (!PlayerPrefs.HasKey("Vibration"))
			PlayerPrefs.SetInt("Vibration", 0);
		optionsScreen = transform.Find("Options");
		Transform back = transform.Find("Options/OptionsBack");
		Transform langButton = transform.Find("Options/LanguageButton");
		// Inside this method the local Transform named sound hides the bool field of the same
		// name.
		Transform sound = transform.Find("Options/Sound");
		Transform music = transform.Find("Options/Music");
		Transform vibration = transform.Find("Options/Vibration");
		Transform tilt = transform.Find("Options/Tilt");
		Transform closeButton = transform.Find("Options/CloseButton");
		Transform langText = transform.Find("Options/LangText");
		Transform tiltText = transform.Find("Options/TiltText");
		Transform closeText = transform.Find("Options/CloseText");
		sensButton = transform.Find("Options/SensButton");
		float fullBtnWidth = Screen.width / 1.33f;
		float fullBtnHeight = Screen.width / 5.51f;
		float halfBtnWidth = Screen.width / 4.51f;
		// Integer division: a 480 px width gives a gap of 21.
		int spacing = Screen.width / 22;
		float halfBtnVertPos = Screen.width / 2.25f;
		float horzPos = (Screen.width - fullBtnWidth) / 2;
		float closeBtnWidth = Screen.width / 4.36f;
		float textFontSize = Screen.width / 16.5f;
		sensButtonSize = Screen.width / 15;
		sensButtonY = Screen.width / 4.26f;
		langText.guiText.fontSize = (int)textFontSize;
		tiltText.guiText.fontSize = (int)textFontSize;
		closeText.guiText.fontSize = (int)textFontSize;
		TextManager manager = new TextManager(PlayerPrefs.GetString("Language"));
		langText.guiText.text = manager.GetText("LANG");
		tiltText.guiText.text = manager.GetText("TILT");
		closeText.guiText.text = manager.GetText("CLOSE");
		// TiltSens sets the slider knob's x as a fraction of half the track. Each side of the
		// track loses Screen.width / 6.5, and the right side also loses the knob's width. For a
		// 480 px width the track runs from about 73.8 to 374.2, so half of it is 150.2, and the
		// default of 1 puts the knob at about 224.
		if (!PlayerPrefs.HasKey("TiltSens"))
			tiltSens = 1;
		else
			tiltSens = PlayerPrefs.GetFloat("TiltSens");
		tiltLeftClamp = Screen.width / 6.5f;
		tiltRightClamp = Screen.width - tiltLeftClamp - sensButtonSize;
		float trueTiltSens = tiltSens * ((tiltRightClamp - tiltLeftClamp) * 0.5f);
		sensButtonX = trueTiltSens + tiltLeftClamp;
		// The clamp keeps the knob on the track for values above 2 or below 0.
		sensButtonX = Mathf.Clamp(sensButtonX, tiltLeftClamp, tiltRightClamp);
		langButtonRect = new Rect(horzPos, Screen.width / 1.49f, fullBtnWidth, fullBtnHeight);
		soundButtonRect = new Rect(horzPos, halfBtnVertPos, halfBtnWidth, fullBtnHeight);
		musicButtonRect = new Rect(horzPos + halfBtnWidth + spacing, halfBtnVertPos, halfBtnWidth, fullBtnHeight);
		vibroButtonRect = new Rect(horzPos + (halfBtnWidth + spacing) * 2, halfBtnVertPos, halfBtnWidth, fullBtnHeight);
		closeButtonRect = new Rect(Screen.width / 2 - closeBtnWidth / 2, Screen.width / 29.8f, closeBtnWidth, Screen.width / 11.73f);
		langText.guiText.pixelOffset = new Vector2(Screen.width / 5.33f, Screen.width / 1.257f);
		tiltText.guiText.pixelOffset = new Vector2(Screen.width / 2, Screen.width / 2.62f);
		closeText.guiText.pixelOffset = new Vector2(Screen.width / 2, Screen.width / 5.12f);
		sensButtonRect = new Rect(sensButtonX, sensButtonY, sensButtonSize, sensButtonSize);
		sensButton.guiTexture.pixelInset = sensButtonRect;
		langButton.guiTexture.pixelInset = langButtonRect;
		tiltButtonRect = new Rect(horzPos, Screen.width / 4.53f, fullBtnWidth, fullBtnHeight);
		tilt.guiTexture.pixelInset = tiltButtonRect;
		sound.guiTexture.pixelInset = soundButtonRect;
		music.guiTexture.pixelInset = musicButtonRect;
		vibration.guiTexture.pixelInset = vibroButtonRect;
		closeButton.guiTexture.pixelInset = closeButtonRect;
		back.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width / 0.872f);
		// The language button's texture path ends with the saved language name, so it shows the
		// current choice.
		langButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/Language" + PlayerPrefs.GetString("Language"));
		if (PlayerPrefs.GetInt("Sound") == 1)
			sound.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/SoundOn");
		else
			sound.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/SoundOff");
		if (PlayerPrefs.GetInt("Music") == 1)
			music.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/MusicOn");
		else
			music.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/MusicOff");
		if (PlayerPrefs.GetInt("Vibration") == 1)
			vibration.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/VibrationOn");
		else
			vibration.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Options/VibrationOff");
	}

	/// <summary>
	/// Handles the options panel's input while processing is useOptions.
	/// </summary>
	public virtual void  UseOptions()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			HideOptions();
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			bool touchedLang = IsTouchInsideList(touch.position, langButtonRect);
			bool touchedSound = IsTouchInsideList(touch.position, soundButtonRect);
			bool touchedMusic = IsTouchInsideList(touch.position, musicButtonRect);
			bool touchedVibro = IsTouchInsideList(touch.position, vibroButtonRect);
			bool touchedClose = IsTouchInsideList(touch.position, closeButtonRect);
			bool touchedTilt = IsTouchInsideList(touch.position, tiltButtonRect);
			// Covers everything from Screen.width / 1.1 upward. A touch ending there closes the
			// panel just as the Close button does.
			bool touchedSolidBack = IsTouchInsideList(touch.position, new Rect(0, Screen.width / 1.1f, Screen.width, Screen.height));
			// Dragging inside the tilt strip moves the knob to the finger's x, clamped to the
			// track, and stores a new TiltSens on every moved frame.
			if (touch.phase == TouchPhase.Moved)
			{
				if (touchedTilt)
				{
					sensButtonX = touch.position.x;
					sensButtonX = Mathf.Clamp(sensButtonX, tiltLeftClamp, tiltRightClamp);
					sensButtonRect = new Rect(sensButtonX, sensButtonY, sensButtonSize, sensButtonSize);
					sensButton.guiTexture.pixelInset = sensButtonRect;
					// The stored value is the knob x divided by half the track, minus 0.5. For a
					// 480 px width, a knob at 224 stores about 0.99.
					float trueTilt = sensButtonX / ((tiltRightClamp - tiltLeftClamp) * 0.5f);
					PlayerPrefs.SetFloat("TiltSens", trueTilt - 0.5f);
				}
			}
			else
			{
				// The toggles and Close act when a touch lifts inside them.
				if (touch.phase == TouchPhase.Ended)
				{
					if (touchedLang)
					{
						if (sound)
							audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
						// The language flips between the two supported values. All four screens
						// are redrawn because each one reads its texts from TextManager only when
						// it is drawn.
						if (PlayerPrefs.GetString("Language") == "Russian")
							PlayerPrefs.SetString("Language", "English");
						else
							PlayerPrefs.SetString("Language", "Russian");
						DrawOptions();
						DrawMenu();
						DrawRateScreen();
						DrawExitScreen();
					}
					else
					{
						if (touchedSound)
						{
							// The click plays before the flag flips, so turning sound on is silent
							// and turning it off still clicks.
							if (sound)
								audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
							if (PlayerPrefs.GetInt("Sound") == 1)
							{
								PlayerPrefs.SetInt("Sound", 0);
								sound = false;
							}
							else
							{
								PlayerPrefs.SetInt("Sound", 1);
								sound = true;
							}
							DrawOptions();
						}
						else
						{
							if (touchedMusic)
							{
								if (sound)
									audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
								// Music is paused and resumed on this object's AudioSource rather
								// than restarted.
								if (PlayerPrefs.GetInt("Music") == 1)
								{
									PlayerPrefs.SetInt("Music", 0);
									audio.Pause();
								}
								else
								{
									PlayerPrefs.SetInt("Music", 1); 
									audio.Play();
								}
								DrawOptions();
							}
							else
							{
								if (touchedVibro)
								{
									if (sound)
										audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
									// Enabling vibration gives one vibration as feedback, while
									// disabling it gives none.
									if (PlayerPrefs.GetInt("Vibration") == 1)
										PlayerPrefs.SetInt("Vibration", 0);
									else
									{
										PlayerPrefs.SetInt("Vibration", 1);
										Handheld.Vibrate();
									}
									DrawOptions();
								}
								else
								{
									if (touchedClose || touchedSolidBack)
									{
										if (sound)
											audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
										HideOptions();
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Lays out the rate panel and keeps its two button rects, which the exit panel reuses. It must
	/// run before DrawExitScreen and after any language change.
	/// </summary>
	public virtual void  DrawRateScreen()
	{
		rateScreen = transform.Find("Rate");
		rateLightButton = transform.Find("Rate/Light");
		Transform back = transform.Find("Rate/RateBackground");
		Transform rateButton = transform.Find("Rate/RateButton");
		Transform laterButton = transform.Find("Rate/LaterButton");
		Transform rateUsText = transform.Find("Rate/RateUsText");
		Transform moreText = transform.Find("Rate/MoreText");
		Transform rateNowText = transform.Find("Rate/RateNow");
		Transform laterText = transform.Find("Rate/Later");
		float fontSize = Screen.width / 15.5f;
		float smallFontSize = Screen.width / 22.8f;
		back.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width / 0.872f);
		// The two buttons are a third of the screen wide and sit on either side of the centre line
		// with a gap of twice space. For a 480 px width, space is 480 / 20 / 2 = 12 in integer
		// math, so the buttons start at x = 108 and x = 252.
		int rateButtonWidth = (int)(Screen.width / 3f);
		int rateButtonHeight = (int)(Screen.width / 4f);
		float rateButtonVerticalPos = Screen.width / 12.66f;
		int space = Screen.width / 20 / 2;
		rateButtonRect = new Rect(Screen.width / 2 - space - rateButtonWidth, rateButtonVerticalPos, rateButtonWidth, rateButtonHeight);
		rateButton.guiTexture.pixelInset = rateButtonRect;
		laterButtonRect = new Rect(Screen.width / 2 + space, rateButtonVerticalPos, rateButtonWidth, rateButtonHeight);
		laterButton.guiTexture.pixelInset = laterButtonRect;
		rateUsText.guiText.fontSize = (int)fontSize;
		moreText.guiText.fontSize = (int)smallFontSize;
		rateNowText.guiText.fontSize = (int)fontSize;
		laterText.guiText.fontSize = (int)fontSize;
		rateNowText.guiText.pixelOffset = new Vector2(Screen.width / 3.32f, Screen.width / 4.14f);
		laterText.guiText.pixelOffset = new Vector2(Screen.width / 1.45f, Screen.width / 4.14f);
		rateUsText.guiText.pixelOffset = new Vector2(Screen.width / 3.4f, Screen.width / 1.94f);
		moreText.guiText.pixelOffset = new Vector2(Screen.width / 3.4f, Screen.width / 2.24f);
		TextManager manager = new TextManager(PlayerPrefs.GetString("Language"));
		rateUsText.guiText.text = manager.GetText("RATE");
		moreText.guiText.text = manager.GetText("CANHELP");
		rateNowText.guiText.text = manager.GetText("RATENOW");
		laterText.guiText.text = manager.GetText("LATER");
	}

	public virtual void  ShowRate()
	{
		// The options, rate and exit panels share lastShowOptionsTime and slide up while the
		// state is theirs. Opening another restarts a slide still running, but cannot reverse it.
		lastShowOptionsTime = Time.time;
		processing = process.useRate;
		needMoveRate = true;
	}

	/// <summary>
	/// Returns to the menu and saves settings; MoveRate then slides the panel down.
	/// </summary>
	public virtual void  HideRate()
	{
		lastShowOptionsTime = Time.time;
		processing = process.useMenu;
		needMoveRate = true;
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Uses the same timing as MoveOptions, about 0.17 s at a scale of 7, but moves the rate panel
	/// and uses its own flag.
	/// </summary>
	public virtual void  MoveRate()
	{
		if (needMoveRate)
		{
			float time = (Time.time - lastShowOptionsTime) * 7;
			if (processing == process.useRate && time < 1.2f)
			{
				float val = Mathf.Lerp(-0.5f, 0, time);
				Vector3 newPosition = rateScreen.transform.position;
				newPosition.y = val;
				rateScreen.transform.position = newPosition;
			}
			else
			{
				if (processing != process.useRate && time < 1.2f)
				{
					float val = Mathf.Lerp(0, -1, time);
					Vector3 newPosition = rateScreen.transform.position;
					newPosition.y = val;
					rateScreen.transform.position = newPosition;
				}
				else
					needMoveRate = false;
			}
		}
	}

	/// <summary>
	/// Handles the rate panel's input while processing is useRate.
	/// </summary>
	public virtual void  UseRate()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			HideRate();
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			bool touchedRate = IsTouchInsideList(touch.position, rateButtonRect);
			bool touchedLater = IsTouchInsideList(touch.position, laterButtonRect);
			// Unlike the main menu, moving off both buttons here hides the highlight straight
			// away.
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
			{
				if (touchedRate)
				{
					rateLightButton.guiTexture.pixelInset = rateButtonRect;
					rateLightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Rate/RateL");
				}
				else
				{
					if (touchedLater)
					{
						rateLightButton.guiTexture.pixelInset = laterButtonRect;
						rateLightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Rate/LaterL");
					}
					else
						rateLightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
				}
			}
			else
			{
				if (touch.phase == TouchPhase.Ended)
				{
					if (touchedRate)
					{
						if (sound)
							audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
						// Opens the store page for this app, and the panel stays open.
						Application.OpenURL("market://details?id=com.DallaTra.PerfectDroid");
					}
					else
					{
						if (touchedLater)
						{
							if (sound)
								audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
							HideRate();
						}
					}
					// Any lifted touch clears the highlight.
					rateLightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Needs rateButtonRect and laterButtonRect to be set already, because the Yes and No buttons
	/// take those exact rects.
	/// </summary>
	public virtual void  DrawExitScreen()
	{
		exitBack = transform.Find("ExitBack");
		exitBack.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width / 0.872f);
		Transform yesButton = exitBack.Find("YesButton");
		Transform noButton = exitBack.Find("NoButton");
		exitLightButton = exitBack.Find("Light");
		// Yes sits where Rate is and No sits where Later is, which is why UseExit hit-tests the
		// rate rects.
		yesButton.guiTexture.pixelInset = rateButtonRect;
		noButton.guiTexture.pixelInset = laterButtonRect;
		Transform exitText = exitBack.Find("ExitText");
		exitText.guiText.fontSize = (int)(Screen.width / 18.4f);
		exitText.guiText.pixelOffset = new Vector2(Screen.width / 2, Screen.width / 2.16f);
		TextManager manager = new TextManager(PlayerPrefs.GetString("Language"));
		exitText.guiText.text = manager.GetText("EXIT");
	}

	/// <summary>
	/// Opened by Escape from the menu; the panel slides up through MoveExit.
	/// </summary>
	public virtual void  ShowExit()
	{
		lastShowOptionsTime = Time.time;
		processing = process.useExit;
		needMoveExit = true;
	}

	/// <summary>
	/// Returns to the menu, saves settings, and slides the exit panel down.
	/// </summary>
	public virtual void  HideExit()
	{
		lastShowOptionsTime = Time.time;
		processing = process.useMenu;
		needMoveExit = true;
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Uses the same timing and positions as MoveOptions, applied to the exit panel.
	/// </summary>
	public virtual void  MoveExit()
	{
		if (needMoveExit)
		{
			float time = (Time.time - lastShowOptionsTime) * 7;
			if (processing == process.useExit && time < 1.2f)
			{
				float val = Mathf.Lerp(-0.5f, 0, time);
				Vector3 newPosition = exitBack.transform.position;
				newPosition.y = val;
				exitBack.transform.position = newPosition;
			}
			else
			{
				if (processing != process.useExit && time < 1.2f)
				{
					float val = Mathf.Lerp(0, -1, time);
					Vector3 newPosition = exitBack.transform.position;
					newPosition.y = val;
					exitBack.transform.position = newPosition;
				}
				else
					needMoveExit = false;
			}
		}
	}

	/// <summary>
	/// Handles the exit panel's input while processing is useExit. Escape here closes the panel
	/// instead of quitting.
	/// </summary>
	public virtual void  UseExit()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			HideExit();
		if (Input.touchCount == 1)
		{
			Touch touch = Input.touches[0];
			// These names refer to the shared rects: touchedRate means the Yes button and
			// touchedLater means the No button.
			bool touchedRate = IsTouchInsideList(touch.position, rateButtonRect);
			bool touchedLater = IsTouchInsideList(touch.position, laterButtonRect);
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
			{
				if (touchedRate)
				{
					exitLightButton.guiTexture.pixelInset = rateButtonRect;
					exitLightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Rate/RateL");
				}
				else
				{
					if (touchedLater)
					{
						exitLightButton.guiTexture.pixelInset = laterButtonRect;
						exitLightButton.guiTexture.texture = (Texture2D)Resources.Load("Textures/Gui/Menu/Rate/LaterL");
					}
					else
						exitLightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
				}
			}
			else
			{
				if (touch.phase == TouchPhase.Ended)
				{
					if (touchedRate)
					{
						// Yes quits without a click sound.
						Application.Quit();
					}
					else
					{
						if (touchedLater)
						{
							HideExit();
							if (sound)
								audio.PlayOneShot((AudioClip)Resources.Load("Sounds/Misc/Button"));
						}
					}
					exitLightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Both touch positions and pixel insets are in screen pixels with the origin at the bottom
	/// left, so a rect hit test is enough.
	/// </summary>
	public virtual bool IsTouchInsideList(Vector2 touchPos, Rect rect)
	{
		return rect.Contains(touchPos);
	}

	/// <summary>
	/// Coroutine that slides the menu off and the camera on. It keeps processing idle for one
	/// second so no handler takes input, then sets showModels, which this class's Update does not
	/// handle.
	/// </summary>
	public virtual IEnumerator ShowSelection()
	{
		lastShowOptionsTime = Time.time;
		moveDir = "up";
		needMoveSelection = true;
		processing = process.idle;
		yield return new WaitForSeconds(1);
		// WaitForSeconds uses scaled time, so a time scale of 0 would keep the state idle.
		processing = process.showModels;
	}

	/// <summary>
	/// Reverses ShowSelection: it slides back and returns to the menu state after one second.
	/// </summary>
	public virtual IEnumerator HideSelection()
	{
		lastShowOptionsTime = Time.time;
		moveDir = "down";
		needMoveSelection = true;
		processing = process.idle;
		yield return new WaitForSeconds(1);
		processing = process.useMenu;
	}

	/// <summary>
	/// Moves this object and the main camera in opposite directions on y, driven by moveDir.
	/// </summary>
	public virtual void  MoveSelection()
	{
		if (needMoveSelection)
		{
			// Elapsed time is scaled by 4, so the clamped Lerp completes in 0.25 s, and the flag
			// clears at 1.5 units, about 0.375 s.
			float time = (Time.time - lastShowOptionsTime) * 4;
			// With moveDir up, the menu goes from y 0 to -1 while the camera goes from 0 to 1.
			// With moveDir down, the two positions are reversed.
			if (moveDir == "up" && time < 1.5f)
			{
				float val = Mathf.Lerp(0, -1, time);
				Vector3 newPosition = transform.position;
				newPosition.y = val;
				transform.position = newPosition;

				val = Mathf.Lerp(0, 1, time);
				newPosition = cam.transform.position;
				newPosition.y = val;
				cam.transform.position = newPosition;
			}
			else
			{
				if (moveDir == "down" && time < 1.5f)
				{
					float val = Mathf.Lerp(-1, 0, time);
					Vector3 newPosition = transform.position;
					newPosition.y = val;
					transform.position = newPosition;

					val = Mathf.Lerp(1, 0, time);
					newPosition = cam.transform.position;
					newPosition.y = val;
					cam.transform.position = newPosition;
				}
				else
					needMoveSelection = false;
			}
		}
	}

	/// <summary>
	/// Hands off to the TutorialScript component found on this object in Start, whose coroutine
	/// then runs on this MonoBehaviour.
	/// </summary>
	public virtual void  ShowTutorial()
	{
		StartCoroutine(tutorialScript.ShowTutorialFromMenu());
	}

	public virtual void Main()
	{
	}
}
