/*
 * Runs the in-game heads-up display and pause menu. Start reads the health and nitro maximums and
 * the music flag from PlayerPrefs, then SetGUI and SetPauseGUI find child GUI objects under
 * "GameGui" and size them from the screen resolution. Each frame, Update advances timed animations
 * (a screen flash, the gameplay panel sliding back in, a speech bubble fading in and out), reads
 * touches while paused and watches the Escape key. Pausing sets Time.timeScale to 0, which also
 * freezes these Time.time-driven animations, and shows an ad through the AdMobPlugin object.
 * Unpausing is refused once the LevelGenerator reports the player dead.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class InGameGUI : MonoBehaviour
{
    [NonSerialized]
    public Transform gameGuiObject;
    [NonSerialized]
    public LevelGenerator levelGen;
    [NonSerialized]
    public Transform healthbar;
    [NonSerialized]
    public Transform health;
    [NonSerialized]
    public float healthMaxHeight;
    [NonSerialized]
    public Transform nitroBar;
    [NonSerialized]
    public Transform nitro;
    [NonSerialized]
    public Transform coinBar;
    [NonSerialized]
    public Transform heightBar;
    [NonSerialized]
    public Transform coinText;
    [NonSerialized]
    public Transform heightText;
    [NonSerialized]
    public float lastFlashTime;
    [NonSerialized]
    public bool needDrawFlash;
    [NonSerialized]
    public Transform flashObj;
    [NonSerialized]
    public Transform pauseBack;
    [NonSerialized]
    public Transform homeButton;
    [NonSerialized]
    public Transform restartButton;
    [NonSerialized]
    public Transform playButton;
    [NonSerialized]
    public Rect homeButtonRect;
    [NonSerialized]
    public Rect restartButtonRect;
    [NonSerialized]
    public Rect playButtonRect;
    [NonSerialized]
    public Transform scoreBar;
    [NonSerialized]
    public Transform scoreText;
    [NonSerialized]
    public Transform lightButton;
    [NonSerialized]
    public Transform pauseScreen;
    [NonSerialized]
    public Transform pauseButton;
    [NonSerialized]
    public bool inPause;
    [NonSerialized]
    public GameObject adMob;
    [NonSerialized]
    public Transform bubble;
    [NonSerialized]
    public float lastBubbleTime;
    [NonSerialized]
    public bool showBubble;
    [NonSerialized]
    public Rect dialogFrame;
    [NonSerialized]
    public float lastShowGUITime;
    [NonSerialized]
    public bool needShowGUI;
    [NonSerialized]
    public Transform gameplayGUI;
    [NonSerialized]
    public string dialogText;
    [NonSerialized]
    public float timeToShowBubble = 2.5f;
    public GUIStyle style;
    [NonSerialized]
    public bool showAd;
    [NonSerialized]
    public bool showText;
    public bool music;
    public float maximumHealth;
    public float maximumNitro;

    public void Start()
    {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so the HasKey checks replace that 0
        // with the defaults 100 and 40. This keeps the later divisions in DrawHealthGUI and
        // DrawNitroGUI from using a zero maximum.
        maximumHealth = PlayerPrefs.GetFloat("HealthLevelValue");
        if (!PlayerPrefs.HasKey("HealthLevelValue")) maximumHealth = 100;
        maximumNitro = PlayerPrefs.GetFloat("NitroLevelValue");
        if (!PlayerPrefs.HasKey("NitroLevelValue")) maximumNitro = 40;
        // Must run before SetGUI and SetPauseGUI, which find all their children through
        // gameGuiObject.
        gameGuiObject = transform.Find("GameGui");
        adMob = GameObject.Find("AdMobPlugin");
        SetGUI();
        SetPauseGUI();
        if (PlayerPrefs.GetInt("Music") == 1) music = true;
    }

    public void Update()
    {
        FlashDrawing();
        if (inPause) CheckTouch();
        CheckIfPressPause();
        GUIShowing();
        // Re-hides the ad each frame unless a pause or flash has asked for it to be shown.
        if (!showAd) adMob.SendMessage("Hide");
        if (showBubble) BubbleSequence();
    }

    public virtual void CheckIfPressPause()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) SwitchPause();
    }

    /// <summary>
    /// Toggles pause. Entering clears the button highlight, shows the ad and pauses music if it is
    /// enabled. Leaving is skipped entirely while the player is dead, so the pause screen stays up
    /// as the end screen.
    /// </summary>
    public virtual void SwitchPause()
    {
        if (!inPause)
        {
            pauseScreen.active = true;
            Time.timeScale = 0;
            inPause = true;
            lightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
            SetAd(true);
            if (music) audio.Pause();
        }
        else
        {
            if (!levelGen.playerIsDead)
            {
                pauseScreen.active = false;
                Time.timeScale = 1;
                inPause = false;
                SetAd(false);
                if (music) audio.Play();
            }
        }
    }

    /// <summary>
    /// Same steps as SwitchPause, but with an explicit target state. Asking for false while the
    /// player is dead leaves the game paused.
    /// </summary>
    public virtual void SetPause(bool pause)
    {
        if (pause)
        {
            pauseScreen.active = true;
            Time.timeScale = 0;
            inPause = true;
            lightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
            SetAd(true);
            if (music) audio.Pause();
        }
        else
        {
            if (!levelGen.playerIsDead)
            {
                pauseScreen.active = false;
                Time.timeScale = 1;
                inPause = false;
                SetAd(false);
                if (music) audio.Play();
            }
        }
    }

    public virtual void SetAd(bool condition)
    {
        showAd = condition;
        if (condition)
        {
            adMob.SendMessage("Show");
        }
        else
        {
            adMob.SendMessage("Hide");
        }
    }

    /// <summary>
    /// Pauses when the app is suspended. Resuming does not unpause, so the player returns to the
    /// pause menu.
    /// </summary>
    public virtual void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) SetPause(true);
    }

    public virtual void SetGUI()
    {
        flashObj = gameGuiObject.Find("Flash");
        // The LevelGenerator is taken from the root object of this hierarchy and supplies coins,
        // the player and the dead flag.
        levelGen = (LevelGenerator)transform.root.gameObject.GetComponent("LevelGenerator");
        coinBar = gameGuiObject.Find("Gameplay/CoinBar");
        heightBar = gameGuiObject.Find("Gameplay/HeightBar");
        coinText = gameGuiObject.Find("Gameplay/CoinText");
        heightText = gameGuiObject.Find("Gameplay/HeightText");
        healthbar = gameGuiObject.Find("Gameplay/HealthBar");
        nitroBar = gameGuiObject.Find("Gameplay/NitroBar");
        health = gameGuiObject.Find("Gameplay/Health");
        nitro = gameGuiObject.Find("Gameplay/Nitro");
        pauseButton = gameGuiObject.Find("PauseButton");
        gameplayGUI = gameGuiObject.Find("Gameplay");
        bubble = gameGuiObject.Find("Bubble");
        // All sizes derive from Screen.width so the layout scales with resolution. For example, at
        // width 720 the side bars are about 67.4 px wide and 573.7 px tall.
        float healthBarWidth = Screen.width / 10.69f;
        float healthHeight = Screen.width / 1.255f;
        healthbar.guiTexture.pixelInset = new Rect(Screen.width - healthBarWidth, Screen.height - healthHeight, healthBarWidth, healthHeight);
        nitroBar.guiTexture.pixelInset = new Rect(0, Screen.height - healthHeight, healthBarWidth, healthHeight);
        healthMaxHeight = Screen.width / 1.372f;
        health.guiTexture.pixelInset = new Rect(Screen.width / 1.092f, Screen.height - healthMaxHeight, Screen.width / 16.415f, healthMaxHeight);
        nitro.guiTexture.pixelInset = new Rect(Screen.width / 77.41f, Screen.height - healthMaxHeight, Screen.width / 16.415f, healthMaxHeight);
        float topBarWidth = Screen.width / 2.774f;
        float topBarHeight = Screen.width / 9.32f;
        // Integer division truncates here. Width 720 gives an offset of 80, a pause button of 120
        // and a font size of 30.
        int horizontalOffset = Screen.width / 9;
        coinBar.guiTexture.pixelInset = new Rect(horizontalOffset, Screen.height / 1.09f, topBarWidth, topBarHeight);
        heightBar.guiTexture.pixelInset = new Rect(Screen.width - horizontalOffset - topBarWidth, Screen.height / 1.09f, topBarWidth, topBarHeight);
        int pauseHeight = Screen.width / 6;
        pauseButton.guiTexture.pixelInset = new Rect(Screen.width - pauseHeight, 0, pauseHeight, pauseHeight);
        int topTextSize = Screen.width / 24;
        float topTextTop = Screen.height / 1.056f;
        coinText.guiText.pixelOffset = new Vector2(Screen.width / 4.711f, topTextTop);
        heightText.guiText.pixelOffset = new Vector2(Screen.width / 1.292f, topTextTop);
        coinText.guiText.fontSize = topTextSize;
        heightText.guiText.fontSize = topTextSize;
    }

    /// <summary>
    /// Height is proportional to current/maximumHealth. Values above the maximum draw a bar taller
    /// than healthMaxHeight, and negative values a negative height.
    /// </summary>
    public virtual void DrawHealthGUI(float current)
    {
        // For example, at a screen width of 720, healthMaxHeight is about 524.8. With
        // maximumHealth 100 and current 50, the bar is about 262.4 px tall. Its bottom edge is at
        // Screen.height minus that height, so it stays pinned to the top and shrinks upward.
        float barHeight = healthMaxHeight / maximumHealth * current;
        health.guiTexture.pixelInset = new Rect(Screen.width / 1.092f, Screen.height - barHeight, Screen.width / 16.415f, barHeight);
    }

    /// <summary>
    /// Uses healthMaxHeight as the full height too, so both bars share one scale. With maximumNitro
    /// 40 and current 10, the bar is a quarter of full height.
    /// </summary>
    public virtual void DrawNitroGUI(float current)
    {
        float barHeight = healthMaxHeight / maximumNitro * current;
        nitro.guiTexture.pixelInset = new Rect(Screen.width / 77.41f, Screen.height - barHeight, Screen.width / 16.415f, barHeight);
    }

    public virtual void DrawHeight(int height)
    {
        heightText.guiText.text = height + "m";
    }

    public virtual void DrawCoins()
    {
        // Concatenating with string.Empty turns the LevelGenerator's coin count into the label
        // text.
        coinText.guiText.text = levelGen.coins + string.Empty;
    }

    /// <summary>
    /// Starts a half-opacity full-screen flash and shows the ad. FlashDrawing then fades it out and
    /// slides the gameplay panel away.
    /// </summary>
    public virtual void DrawFlash()
    {
        lastFlashTime = Time.time;
        needDrawFlash = true;
        flashObj.guiTexture.enabled = true;
        Color flashColor = flashObj.guiTexture.color;
        flashColor.a = 0.5f;
        flashObj.guiTexture.color = flashColor;
        flashObj.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        SetAd(true);
    }

    /// <summary>
    /// Starts the reverse of the flash slide: GUIShowing moves the panel back to y = 0 over one
    /// second.
    /// </summary>
    public virtual void ShowGameGUI()
    {
        needShowGUI = true;
        lastShowGUITime = Time.time;
    }

    /// <summary>
    /// Lerp goes from 1 to 0 over one second of elapsed time. For example, 0.25 s in gives y =
    /// 0.75. It writes the panel position after FlashDrawing in Update, so when both run in one
    /// frame this value is the one kept.
    /// </summary>
    public virtual void GUIShowing()
    {
        if (needShowGUI)
        {
            float elapsed = Time.time - lastShowGUITime;
            if (!(elapsed >= 1))
            {
                Vector3 guiPosition = gameplayGUI.position;
                guiPosition.y = Mathf.Lerp(1, 0, elapsed);
                gameplayGUI.position = guiPosition;
            }
            else
            {
                needShowGUI = false;
            }
        }
    }

    public virtual void FlashDrawing()
    {
        if (needDrawFlash)
        {
            // Doubled so the animation lasts half a second. At 0.25 s, progress is 0.5, alpha is
            // 0.25 and the panel is at y = 0.5.
            float progress = (Time.time - lastFlashTime) * 2;
            if (!(progress >= 1))
            {
                Color flashColor = flashObj.guiTexture.color;
                flashColor.a = Mathf.Lerp(0.5f, 0, progress);
                flashObj.guiTexture.color = flashColor;
                Vector3 guiPosition = gameplayGUI.position;
                guiPosition.y = Mathf.Lerp(0, 1, progress);
                gameplayGUI.position = guiPosition;
            }
            else
            {
                // The last frame before this is reached may leave alpha slightly above 0, because
                // the final Lerp step is skipped once progress reaches 1.
                needDrawFlash = false;
            }
        }
    }

    public virtual void SetPauseGUI()
    {
        pauseScreen = gameGuiObject.Find("Pause");
        pauseBack = gameGuiObject.Find("Pause/PauseBackground");
        homeButton = gameGuiObject.Find("Pause/HomeButton");
        restartButton = gameGuiObject.Find("Pause/RestartButton");
        playButton = gameGuiObject.Find("Pause/PlayButton");
        scoreBar = gameGuiObject.Find("Pause/ScoreBar");
        scoreText = gameGuiObject.Find("Pause/ScoreText");
        lightButton = gameGuiObject.Find("Pause/LightButton");
        // The background is 1.25 times the screen width tall and centred vertically. At 720x1280
        // it is 900 px tall starting at y = 190.
        pauseBack.guiTexture.pixelInset = new Rect(0, (Screen.height - Screen.width / 0.8f) / 2, Screen.width, Screen.width / 0.8f);
        int buttonSize = Screen.width / 4;
        int buttonTop = Screen.height / 2 - buttonSize / 2;
        // Three square buttons a quarter of the width wide, with four equal gaps (left, two
        // between, right). At width 720: size 180, gap 45, x positions 45, 270 and 495, ending 45
        // px from the right edge.
        int buttonSpacing = (Screen.width - buttonSize * 3) / 4;
        float scoreBarWidth = Screen.width / 1.77f;
        float scoreBarHeight = Screen.width / 8.88f;
        homeButtonRect = new Rect(buttonSpacing, buttonTop, buttonSize, buttonSize);
        restartButtonRect = new Rect(buttonSpacing * 2 + buttonSize, buttonTop, buttonSize, buttonSize);
        playButtonRect = new Rect(buttonSpacing * 3 + buttonSize * 2, buttonTop, buttonSize, buttonSize);
        homeButton.guiTexture.pixelInset = homeButtonRect;
        restartButton.guiTexture.pixelInset = restartButtonRect;
        playButton.guiTexture.pixelInset = playButtonRect;
        scoreBar.guiTexture.pixelInset = new Rect((Screen.width - scoreBarWidth) / 2, buttonTop - buttonSize / 2 - 15, scoreBarWidth, scoreBarHeight);
        scoreText.guiText.fontSize = (int)(Screen.width / 19.2f);
        scoreText.guiText.pixelOffset = new Vector2(Screen.width / 2.82f, buttonTop - buttonSize / 2 - 15 + scoreBarHeight / 2);
        // Shows the stored best height; GetInt gives 0 when no record exists.
        scoreText.guiText.text = PlayerPrefs.GetInt("RecordHeight") + string.Empty;
    }

    public virtual void CheckTouch()
    {
        // Multi-touch is ignored, so two fingers neither highlight nor press anything.
        if (!(Input.touchCount == 1)) return;
        Touch touch = Input.touches[0];
        bool onHome = IsTouchInsideList(touch.position, homeButtonRect);
        bool onRestart = IsTouchInsideList(touch.position, restartButtonRect);
        bool onPlay = IsTouchInsideList(touch.position, playButtonRect);
        // While a finger is down, the lightButton texture is moved over the button under it, or
        // collapsed to an empty rect when there is none. The action happens only on release.
        if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
        {
            if (onHome)
            {
                lightButton.guiTexture.pixelInset = homeButtonRect;
            }
            else
            {
                if (onRestart)
                {
                    lightButton.guiTexture.pixelInset = restartButtonRect;
                }
                else
                {
                    if (onPlay)
                    {
                        lightButton.guiTexture.pixelInset = playButtonRect;
                    }
                    else
                    {
                        lightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
                    }
                }
            }
        }
        else
        {
            if (touch.phase == TouchPhase.Ended)
            {
                if (onHome)
                {
                    // Progress is saved before leaving. timeScale is reset because it is global
                    // and would otherwise stay 0 in the loaded scene.
                    levelGen.player.SendMessage("SaveProgress");
                    Time.timeScale = 1;
                    Application.LoadLevel("Menu");
                }
                else
                {
                    if (onRestart)
                    {
                        levelGen.player.SendMessage("SaveProgress");
                        Time.timeScale = 1;
                        Application.LoadLevel(Application.loadedLevel);
                    }
                    else
                    {
                        if (onPlay)
                        {
                            // Does nothing if the player is dead, because SetPause(false) checks
                            // that flag.
                            SetPause(false);
                        }
                    }
                }
            }
            else
            {
                // Covers the remaining phase (Canceled) by clearing the highlight.
                lightButton.guiTexture.pixelInset = new Rect(0, 0, 0, 0);
            }
        }
    }

    public virtual bool IsTouchInsideList(Vector2 touchPos, Rect rect)
    {
        // Rect.Contains includes the min edges and excludes the max edges.
        return rect.Contains(touchPos);
    }

    public virtual void ShowProfessorSpeach()
    {
        Texture2D[] bubbleTextures = Resources.LoadAll<Texture2D>("Textures/Gui/SpeachBubble/Start/");
        // Random.Range with ints excludes the upper bound, so any loaded texture can be picked.
        bubble.guiTexture.texture = bubbleTextures[UnityEngine.Random.Range(0, bubbleTextures.Length)];
        TextManager textManager = new TextManager(PlayerPrefs.GetString("Language"));
        // Values 0–99; below 20 gives a 20% chance of the robot-count line.
        int chance = UnityEngine.Random.Range(0, 100);
        if (chance < 20)
        {
            string textBefore = textManager.GetText("COUNTDROID01");
            string textAfter = textManager.GetText("COUNTDROID02");
            // Adds 1, so a missing key shows robot number 1.
            int robotNumber = PlayerPrefs.GetInt("RobotNumber") + 1;
            dialogText = textBefore + " " + robotNumber + " " + textAfter;
        }
        else
        {
            // Picks STARTPHRASE0 through STARTPHRASE8.
            int phraseNumber = UnityEngine.Random.Range(0, 9);
            dialogText = textManager.GetText("STARTPHRASE" + phraseNumber);
        }
        float bubbleWidth = Screen.width / 1.2f;
        float bubbleHeight = Screen.height / 4.7f;
        bubble.guiTexture.pixelInset = new Rect((Screen.width - bubbleWidth) / 2, Screen.height / 1.52f, bubbleWidth, bubbleHeight);
        lastBubbleTime = Time.time;
        Color bubbleColor = bubble.guiTexture.color;
        // Starts invisible so BubbleSequence fades it in from zero.
        bubbleColor.a = 0;
        bubble.guiTexture.color = bubbleColor;
        style.fontSize = Screen.width / 22;
        float frameWidth = Screen.width / 1.91f;
        float frameHeight = Screen.width / 2.4f;
        // The frame's y is measured from the top, as OnGUI coordinates are. At height 1280 it sits
        // about 204 px down.
        dialogFrame = new Rect(Screen.width / 3.09f, -Screen.height / 1.19f + Screen.height, frameWidth, frameHeight);
        showBubble = true;
    }

    /// <summary>
    /// An iterator, so it does nothing unless run as a coroutine. The WaitForSeconds delays use
    /// scaled time and stall while timeScale is 0.
    /// </summary>
    public virtual IEnumerator ShowProfessorEndingSpeach()
    {
        Texture2D[] spriteList = Resources.LoadAll<Texture2D>("Textures/Gui/SpeachBubble/End/");
        bubble.guiTexture.texture = spriteList[UnityEngine.Random.Range(0, spriteList.Length)];
        TextManager textManager = new TextManager(PlayerPrefs.GetString("Language"));
        // Picks FINALSPEACH0 through FINALSPEACH6.
        int phraseNumber = UnityEngine.Random.Range(0, 7);
        dialogText = textManager.GetText("FINALSPEACH" + phraseNumber);
        yield return new WaitForSeconds(2);
        lastBubbleTime = Time.time;
        Color bubbleColor = bubble.guiTexture.color;
        bubbleColor.a = 0;
        bubble.guiTexture.color = bubbleColor;
        timeToShowBubble = 4;
        showBubble = true;
        // Waits timeToShowBubble + 1 = 5 s. The bubble has finished fading out at 4.5 s, so it is
        // gone before the pause screen opens.
        yield return new WaitForSeconds(timeToShowBubble + 1);
        SetPause(true);
    }

    public virtual void BubbleSequence()
    {
        // Three stages: fade in over 0.5 s, hold with text until timeToShowBubble, then fade out
        // over 0.5 s. With 2.5 s, elapsed 0.25 gives alpha 0.5, and elapsed 2.75 gives alpha 0.5
        // on the way out.
        float elapsed = Time.time - lastBubbleTime;
        if (!(elapsed >= 0.5f))
        {
            Color bubbleColor = bubble.guiTexture.color;
            bubbleColor.a = Mathf.Lerp(0, 1, elapsed * 2);
            bubble.guiTexture.color = bubbleColor;
        }
        else
        {
            if (!(elapsed >= timeToShowBubble))
            {
                showText = true;
            }
            else
            {
                showText = false;
                Color bubbleColor = bubble.guiTexture.color;
                // showBubble is not cleared here. Because Mathf.Lerp clamps, alpha stays at 0 on
                // later frames.
                bubbleColor.a = Mathf.Lerp(1, 0, (elapsed - timeToShowBubble) * 2);
                bubble.guiTexture.color = bubbleColor;
            }
        }
    }

    /// <summary>
    /// Draws the dialog in the frame computed by ShowProfessorSpeach, using the serialized style
    /// with its font size set there.
    /// </summary>
    public virtual void OnGUI()
    {
        if (showText)
        {
            GUI.Label(dialogFrame, dialogText, style);
        }
    }

    public virtual void Main()
    {
    }
}
