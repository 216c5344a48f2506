/*
 * Drives the droid selection menu. A swipe turns the shown model, the arrows page through
 * droidArray, and the buttons open the unlock dialog, the upgrade panel or the game. Update routes
 * input by menu.processing, and each screen sets that value when it opens or closes, so at most
 * one of UseSelector, UseDialog and UseUpgrade runs per frame. The dialog is generic: OpenDialog
 * stores a cost and two method names, and UseDialog later calls those methods by name with Invoke.
 * Progress lives in PlayerPrefs: the chosen index, the money, the unlock flags and the upgrade
 * levels.
 */
using UnityEngine;

[System.Serializable]
public class DroidSelection : MonoBehaviour {
	public DroidType[] droidArray;
	/// <summary>
	/// DrawUpgradeScreen pairs each entry, in order, with one child of Upgrade/Scales.
	/// </summary>
	public UpgradeType[] upgradesArray;
	/// <summary>
	/// Index into droidArray of the shown droid. Start reads it from the DroidToLoad preference,
	/// the arrows keep it between 0 and droidArray.Length - 1, and ShowingLoadScreen writes it
	/// back.
	/// </summary>
	public int droidToLoad;
	[System.NonSerialized]
	public Menu menu;
	[System.NonSerialized]
	public Transform @lock;
	[System.NonSerialized]
	public Transform playBtn;
	[System.NonSerialized]
	public Rect upgradeButtonRect;
	[System.NonSerialized]
	public Rect playButtonRect;
	[System.NonSerialized]
	public Rect nextButtonRect;
	[System.NonSerialized]
	public Rect prevButtonRect;
	[System.NonSerialized]
	public Transform lightButton;
	[System.NonSerialized]
	public GameObject showingMesh;
	[System.NonSerialized]
	public bool locked = false;
	[System.NonSerialized]
	public Vector2 startPos;
	public Vector2 direction;
	public Vector3 lastModelEulerAngles;
	[System.NonSerialized]
	public string okButtonInvoke;
	[System.NonSerialized]
	public string backButtonInvoke;
	[System.NonSerialized]
	public Transform dialog;
	[System.NonSerialized]
	public Transform money;
	[System.NonSerialized]
	public Transform message;
	[System.NonSerialized]
	public Transform cost;
	[System.NonSerialized]
	public Rect okButtonRect;
	[System.NonSerialized]
	public Rect backButtonRect;
	[System.NonSerialized]
	public float costToCheck;
	[System.NonSerialized]
	public Transform okButton;
	[System.NonSerialized]
	public Transform backButton;
	[System.NonSerialized]
	public float lastUpgradeShowTime = 0.0f;
	[System.NonSerialized]
	public string moveDir = "";
	[System.NonSerialized]
	public bool needMove = false;
	[System.NonSerialized]
	public Transform upgrade;
	[System.NonSerialized]
	public Transform scaleLight;
	[System.NonSerialized]
	public int keyId = 0;
	[System.NonSerialized]
	public GameObject modelHolder;
	[System.NonSerialized]
	public Transform black;
	[System.NonSerialized]
	public bool needShowLoadScreen = false;
	[System.NonSerialized]
	public float lastTimeShowLoad = 0.0f;
	[System.NonSerialized]
	public TutorialScript tutorialScript;
	// Use this for initialization
	void Start () {
		tutorialScript = (TutorialScript)gameObject.GetComponent("TutorialScript");
		droidToLoad = PlayerPrefs.GetInt("DroidToLoad");
		showingMesh = GameObject.Find("Mesh");
		modelHolder = GameObject.Find("MeshHolder");
		menu = (Menu)gameObject.GetComponent("Menu");
		// Layout must run before the first Update, because the input handlers test the rects these
		// calls fill and OpenDialog uses the transforms that DrawDialog finds.
		RedrawMenu();
		DrawDialog();
		DrawUpgradeScreen();
	}
	// Update is called once per frame
	void Update () {
		if (menu.processing == process.showModels) {
			UseSelector();
		} else if (menu.processing == process.useDialog) {
			UseDialog();
		} else if (menu.processing == process.useUpgrade) {
			UseUpgrade();
		}
		// Runs outside the processing switch so the panel can finish sliding down after processing
		// has already returned to showModels.
		MoveUpgrade();
		if (needShowLoadScreen) {
			ShowingLoadScreen();
		}
	}
	//FUNCTIONS
	
	public void UseSelector() {
		// Escape starts hiding the selection but does not return, so a touch in the same frame is
		// still handled.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			StartCoroutine(menu.HideSelection());
		}
		// Only single-finger input counts; no touches or several touches are ignored.
		if (Input.touchCount != 1) {
			return;
		}
		Touch touch = Input.touches[0];
		bool prevButtonPressed = IsTouchInsideList(touch.position ,prevButtonRect);
		bool nextButtonPressed = IsTouchInsideList(touch.position, nextButtonRect);
		bool upgradeButtonPressed = IsTouchInsideList(touch.position, upgradeButtonRect);
		bool playButtonPressed = IsTouchInsideList(touch.position, playButtonRect);
		if (touch.phase == TouchPhase.Began) {
			startPos = touch.position;
			lastModelEulerAngles = modelHolder.transform.eulerAngles;
			// The highlight texture is moved onto whichever big button is under the finger; a
			// zero-size rect hides it.
			if (upgradeButtonPressed) {
				lightButton.guiTexture.pixelInset = upgradeButtonRect;
			} else if (playButtonPressed) {
				lightButton.guiTexture.pixelInset = playButtonRect;
			}
		} else if (touch.phase == TouchPhase.Moved) {
			direction = touch.position - startPos;
			// A swipe of the full screen width turns the model 360 degrees, so with 720 pixels 1
			// pixel equals half a degree.
			float currentEulerY = lastModelEulerAngles.y - direction.x / (Screen.width / 360f);
			modelHolder.transform.eulerAngles = new Vector3(modelHolder.transform.eulerAngles.x, currentEulerY, modelHolder.transform.eulerAngles.z);	
			if (upgradeButtonPressed) {
				lightButton.guiTexture.pixelInset = upgradeButtonRect;
			} else if (playButtonPressed) {
				lightButton.guiTexture.pixelInset = playButtonRect;
			} else {
				lightButton.guiTexture.pixelInset = new Rect(0,0,0,0);
			}
		} else if (touch.phase == TouchPhase.Ended) {
			// The arrows act on release, and only inside the array bounds. Each change redraws the
			// texts, the model and the lock state.
			if (prevButtonPressed && droidToLoad > 0) {
				if (menu.sound) {
        			audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
				}
				droidToLoad--;
				RedrawMenu();
			} else if (nextButtonPressed && droidToLoad < droidArray.Length -1) {
				if (menu.sound) {
        			audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
				}
				droidToLoad++;
				RedrawMenu();
			} else if (playButtonPressed) {
				if (menu.sound) {
        			audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
				}
				if (!locked) {
					// The tutorial is shown first until the TutorialShowed preference exists.
					if (!PlayerPrefs.HasKey("TutorialShowed")) {
						StartCoroutine(tutorialScript.ShowTutorialFromSelection());
					} else {
						ShowLoading();
					}
				} else {
					// A locked droid's play button offers unlocking at the droid's price. OK runs
					// UnlockDroid and back returns to the selector.
					OpenDialog("UNLOCKDROID", droidArray[droidToLoad].droidPrice, "UnlockDroid", "BackToSelector");
				}
				
			} else if (upgradeButtonPressed) {
				if (menu.sound) {
        			audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
				}
				ShowUpgrade();
				// The scale textures are refreshed in the same frame the panel starts sliding in,
				// so it shows the current levels.
				DrawUpgradeScreen();
			}
			lightButton.guiTexture.pixelInset = new Rect(0,0,0,0);
		}
	}
	
	public void RedrawMenu() {
		Transform droidNameText = transform.Find("Selection/BotName");
		Transform droidDescription = transform.Find("Selection/BotDescript");
		Transform upgradeBtn = transform.Find("Selection/UpgradeBtn");
		playBtn = transform.Find("Selection/PlayBtn");
		Transform nextBtn = transform.Find("Selection/NextBtn");
		Transform prevBtn = transform.Find("Selection/PrevBtn");
		@lock = transform.Find("Selection/Lock");
		Transform textBack = transform.Find("Selection/TextBack");
		lightButton = transform.Find("Selection/LightButton");
		
		// Two buttons with three equal gaps. At 720 pixels wide, btnX is about 257 and each gap is
		// (720 - 514) / 3, about 69, so upgrade starts at x 69 and play at 720 - 69 - 257 = 394.
		float btnX = Screen.width/2.8f;
		float btnY = Screen.width/3.55f;
		upgradeButtonRect = new Rect((Screen.width - btnX * 2)/3, Screen.width/13.7f, btnX, btnY);
		playButtonRect = new Rect(Screen.width - (Screen.width - btnX * 2)/3 - btnX, Screen.width/13.7f, btnX, btnY);
		// A margin of one 24th of the width in whole pixels, because of integer division: 30 at
		// 720 wide.
		int segmentScreenPixel = Screen.width/24;
		float arrowX = Screen.width/11.2f;
		float arrowY = Screen.width/5.5f;
		prevButtonRect = new Rect(segmentScreenPixel, Screen.height/2 - arrowY/2, arrowX, arrowY);
		nextButtonRect = new Rect(Screen.width - segmentScreenPixel - arrowX, Screen.height/2 - arrowY/2, arrowX, arrowY);
		// The lock icon is a square centred on the screen, with sides equal to the arrow height.
		@lock.guiTexture.pixelInset = new Rect(Screen.width/2 - arrowY/2, Screen.height/2 - arrowY/2, arrowY, arrowY);
		droidNameText.guiText.pixelOffset = new Vector2(Screen.width/2, Screen.height/1.19f);
		droidDescription.guiText.pixelOffset = new Vector2(Screen.width/2, Screen.height/1.25f);
		droidNameText.guiText.fontSize = Screen.width/10;
		droidDescription.guiText.fontSize = (int)(Screen.width/19.2f);
		TextManager textManager = new TextManager(PlayerPrefs.GetString("Language"));
		droidNameText.guiText.text = droidArray[droidToLoad].droidName;
		droidDescription.guiText.text = textManager.GetText(droidArray[droidToLoad].droidDescription);
		upgradeBtn.guiTexture.pixelInset = upgradeButtonRect;
		playBtn.guiTexture.pixelInset = playButtonRect;
		prevBtn.guiTexture.pixelInset = prevButtonRect;
		nextBtn.guiTexture.pixelInset = nextButtonRect;
		textBack.guiTexture.pixelInset = new Rect(0, Screen.height/1.36f, Screen.width, Screen.width/3.2f);
		
		prevBtn.guiTexture.enabled = true;
		nextBtn.guiTexture.enabled = true;
		// The arrows are hidden at either end of the list. Both are re-enabled first, so moving
		// away from an end shows them again.
		if (droidToLoad == 0) {
			prevBtn.guiTexture.enabled = false;
		} else if (droidToLoad == droidArray.Length - 1) {
			nextBtn.guiTexture.enabled = false;
		}
		
		LoadModel();
		CheckIfLocked();
	}
	
	public void DrawDialog() {
		dialog = transform.Find("Dialog");
		Transform dialogBack = dialog.Find("DialogBackground");
		okButton = dialog.Find("OkButton");
		backButton = dialog.Find("BackButton");
		money = dialog.Find("Money");
		message = dialog.Find("Message");
		cost = dialog.Find("Cost");
		
		dialogBack.guiTexture.pixelInset = new Rect(0, Screen.width/2.27f, Screen.width, Screen.width/1.58f);
		
		float btnX = Screen.width/3.33f;
		float btnY = Screen.width/4.8f;
		float startY = Screen.width/1.92f;
		okButtonRect = new Rect((Screen.width - btnX * 2)/3, startY, btnX, btnY);
		backButtonRect = new Rect(Screen.width - (Screen.width - btnX * 2)/3 - btnX, startY, btnX, btnY);
		okButton.guiTexture.pixelInset = okButtonRect;
		backButton.guiTexture.pixelInset = backButtonRect;
		
		money.guiText.fontSize = (int)(Screen.width/20.8f);
		money.guiText.pixelOffset = new Vector2(Screen.width/2.6f, Screen.width/0.991f);
		message.guiText.pixelOffset = new Vector2(Screen.width/2, Screen.width/1.129f);
		cost.guiText.pixelOffset = new Vector2(Screen.width/2, Screen.width/1.254f);
		message.guiText.fontSize = (int)(Screen.width/12.6f);
		cost.guiText.fontSize = (int)(Screen.width/12.6f);
	}
	
	public void CheckIfLocked() {
		// Free droids (price 0) are always playable. Others need the droidName + "unlocked"
		// preference, which UnlockDroid writes.
		if (droidArray[droidToLoad].droidPrice == 0) {
			@lock.guiTexture.enabled = false;
			locked = false;
			playBtn.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Selection/PlayBtn") as Texture;
		} else if (PlayerPrefs.HasKey(droidArray[droidToLoad].droidName + "unlocked")) {
			@lock.guiTexture.enabled = false;
			locked = false;
			playBtn.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Selection/PlayBtn") as Texture;
		} else {
			@lock.guiTexture.enabled = true;
			locked = true;
			playBtn.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Selection/UnlockBtn") as Texture;
		}
	}
	
	public void LoadModel() {
		showingMesh.renderer.material.mainTexture = droidArray[droidToLoad].texture;
		// Swapping only the texture and the shared mesh reuses one skinned renderer for every
		// droid.
		SkinnedMeshRenderer skinnedMesh = (SkinnedMeshRenderer)showingMesh.GetComponent("SkinnedMeshRenderer");
		skinnedMesh.sharedMesh = droidArray[droidToLoad].mesh;
	}
	
	public void OpenDialog(string text, float price, string okInvoke, string backInvoke) {
		money.guiText.text = PlayerPrefs.GetInt("Money") + string.Empty;
		TextManager textManager = new TextManager(PlayerPrefs.GetString("Language"));
		message.guiText.text = textManager.GetText(text);
		cost.guiText.text = price + "?";
		costToCheck = price;
		okButtonInvoke = okInvoke;
		backButtonInvoke = backInvoke;
		dialog.active = true;
		// Switching processing hands input to UseDialog from the next Update.
		menu.processing = process.useDialog;
	}
	
	public void OpenSpecialDialog(string text, float price, string okInvoke, string backInvoke) {
		money.guiText.text = PlayerPrefs.GetInt("Money") + string.Empty;
		TextManager textManager = new TextManager(PlayerPrefs.GetString("Language"));
		message.guiText.text = textManager.GetText(text);
		cost.guiText.text = string.Empty;
		// Both buttons only close the dialog; the OK path is gated by EnoughMoney, so the price
		// given here replaces the last dialog's cost.
		costToCheck = price;
		okButtonInvoke = backInvoke;
		backButtonInvoke = backInvoke;
		dialog.active = true;
		menu.processing = process.useDialog;
	}
	
	public void UseDialog() {
		// Escape acts as the back button.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Invoke(backButtonInvoke, 0);
        }
		if (Input.touchCount != 1) {
			return;
		}
		Touch touch = Input.touches[0];
		bool okButtonPressed = IsTouchInsideList(touch.position ,okButtonRect);
		bool backButtonPressed = IsTouchInsideList(touch.position, backButtonRect);
		// While the finger is down, the button under it shows its pressed texture; anywhere else,
		// both buttons show their normal textures.
		if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
			if (okButtonPressed) {
				okButton.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Rate/RateL") as Texture;
			} else if (backButtonPressed) {
				backButton.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Rate/LaterL") as Texture;
			} else {
				okButton.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Exit/Yes") as Texture;
				backButton.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Exit/Nope") as Texture;
			}
		} else if (touch.phase == TouchPhase.Ended) {
			if (okButtonPressed) {
				// A successful OK queues the action and then the back method, which closes the
				// dialog and restores the previous processing state. Too little money leaves the
				// dialog open with the NOTENOUGH text and an empty cost.
				if (EnoughMoney()) {
					if (menu.sound) {
			        	audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
					}
					Invoke(okButtonInvoke, 0);
					Invoke(backButtonInvoke, 0);
				} else {
					if (menu.sound) {
			        	audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
					}
					TextManager textManager = new TextManager(PlayerPrefs.GetString("Language"));
					message.guiText.text = textManager.GetText("NOTENOUGH");
					cost.guiText.text = string.Empty;
				}
			} else if (backButtonPressed) {
				Invoke(backButtonInvoke, 0);
				if (menu.sound) {
			        audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
				}
			}
			okButton.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Exit/Yes") as Texture;
			backButton.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Exit/Nope") as Texture;
		}
	}
	
	public void BackToSelector() {
		dialog.active = false;
		menu.processing = process.showModels;
	}
	
	public void BackToUpgrade() {
		dialog.active = false;
		menu.processing = process.useUpgrade;
	}
	
	public bool EnoughMoney() {
		// Money equal to the cost passes; for example, 100 coins buy a price of 100.
		if (PlayerPrefs.GetInt("Money") < costToCheck) {
			return false;
		} else {
			return true;
		}
	}
	
	public void UnlockDroid() {
		PlayerPrefs.SetInt(droidArray[droidToLoad].droidName + "unlocked", 1);
		// The float cost is subtracted and the result truncated to int. RedrawMenu then hides the
		// lock, because the unlock key now exists.
		PlayerPrefs.SetInt("Money", (int)(PlayerPrefs.GetInt("Money") - costToCheck));
		RedrawMenu();
	}
	
	public void DrawUpgradeScreen() {
		upgrade = transform.Find("Upgrade");
		Transform scales = upgrade.Find("Scales");
		Transform back = upgrade.Find("Back");
		back.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.width/0.872f);
		Transform scaleDiscr = upgrade.Find("ScaleDiscr");
		scaleLight = upgrade.Find("ScaleLight");
		scaleDiscr.guiTexture.pixelInset = new Rect(Screen.width/8.8f, 0, Screen.width/2.4f, Screen.width/2.4f);
		// The description texture is chosen by the Language preference appended to its path.
		scaleDiscr.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Upgrade/ScaleDiscr" + PlayerPrefs.GetString("Language")) as Texture;
		float scaleRectX = Screen.width/2.96f;
		float scaleRectY = Screen.width/12.6f;
		float scaleStart = Screen.width/1.87f;
		float scaleStartY = Screen.width/3.3f;
		int segmentScreenPixel = Screen.width/24;
		int index = 0;
		// Children of Scales are matched, in hierarchy order, to entries of upgradesArray, so the
		// array needs at least as many entries as there are children. Rows stack downwards: at 720
		// wide a row is about 57 high with a 30-pixel gap, so row 0 sits at y 218 and row 1 at
		// about 131. The texture ScaleN shows level N.
		foreach (Transform scale in scales) {
			upgradesArray[index].scaleRect = new Rect(scaleStart, scaleStartY - scaleRectY*index - segmentScreenPixel*index, scaleRectX, scaleRectY);
			scale.guiTexture.pixelInset = upgradesArray[index].scaleRect;
			scale.guiTexture.texture = Resources.Load("Textures/Gui/Menu/Upgrade/Scale" + PlayerPrefs.GetInt(upgradesArray[index].upgradeKey)) as Texture;
			scale.name = upgradesArray[index].upgradeName;
			upgradesArray[index].scaleTransform = scale;
			index++;
		}
	}
	
	public void ShowUpgrade() {
		upgrade.active = true;
		lastUpgradeShowTime = Time.time;
		menu.processing = process.useUpgrade;
		// The slide itself happens in MoveUpgrade on the following Updates.
		moveDir = "up";
		needMove = true;
	}
	
	/// <summary>
	/// Processing returns to showModels at once, while MoveUpgrade slides the panel away and
	/// deactivates it. Save flushes upgrade progress to disk.
	/// </summary>
	public void HideUpgrade() {
		lastUpgradeShowTime = Time.time;
		menu.processing = process.showModels;
		moveDir = "down";
		needMove = true;
		PlayerPrefs.Save();
	}
	
	public void MoveUpgrade() {
		if (needMove) {
			// Elapsed time is scaled by 7. Lerp clamps to 0..1, so the slide finishes after about
			// 0.14 s. The end position is then repeated until the scaled time reaches 1.2, about
			// 0.17 s, when movement stops.
			float processTime = (Time.time - lastUpgradeShowTime) * 7;
			if (moveDir == "up" && processTime < 1.2f) {
				float moveY = Mathf.Lerp(-1, 0, processTime);
				upgrade.transform.position = new Vector3(upgrade.transform.position.x, moveY, upgrade.transform.position.z);
			} else if (moveDir == "down" && processTime < 1.2f) {
				float moveY = Mathf.Lerp(0, -1, processTime);
				upgrade.transform.position = new Vector3(upgrade.transform.position.x, moveY, upgrade.transform.position.z);
				// The panel is deactivated once it is past halfway down.
				if (upgrade.transform.position.y < -0.5f) {
					upgrade.active = false;
				}
			} else {
				needMove = false;
			}
		}
	}
	
	public void UseUpgrade() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			HideUpgrade();
        }
		if (Input.touchCount != 1) {
			return;
		}
		Touch touch = Input.touches[0];
		// The back region is everything from y = width / 1.5 upwards in touch coordinates, which
		// start at the bottom left: above y 480 on a 720-wide screen.
		bool backButtonPressed = IsTouchInsideList(touch.position, new Rect(0, Screen.width/1.5f, Screen.width, Screen.height));
		// Each scale is tested in turn. On release, the highlight is cleared while every scale is
		// checked.
		for(int i = 0; i < upgradesArray.Length; i++) {
			bool scaleButtonPressed = IsTouchInsideList(touch.position, upgradesArray[i].scaleRect);
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
				if (scaleButtonPressed) {
					scaleLight.guiTexture.pixelInset = upgradesArray[i].scaleRect;
				}
			} else if (touch.phase == TouchPhase.Ended) {
				scaleLight.guiTexture.pixelInset = new Rect(0,0,0,0);
				if (scaleButtonPressed) {
					string upgradeKey = upgradesArray[i].upgradeKey;
					int level = PlayerPrefs.GetInt(upgradeKey);
					// Levels run from 0 to 5. Below 5, the price is upgradePrices[level].x, so
					// each upgrade needs at least five entries.
					if (level < 5) {
						if (menu.sound) {
				        	audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
						}
						Vector2 price = upgradesArray[i].upgradePrices[PlayerPrefs.GetInt(upgradesArray[i].upgradeKey)];
						OpenDialog("UPGRADE", price.x, "OpenUpgrade", "BackToUpgrade");
						keyId = i;
					} else {
						// At level 5 a message-only dialog opens with price 0, so its OK passes
						// the money check.
						OpenSpecialDialog("HIGHESTLEVEL", 0, "BackToUpgrade", "BackToUpgrade");
						if (menu.sound) {
			        		audio.PlayOneShot(Resources.Load("Sounds/Misc/Button") as AudioClip);
						}
					}
				} else if (backButtonPressed) {
					HideUpgrade();
				}
			}
		}
	}
	
	public void OpenUpgrade() {
		// Pays the dialog cost, stores upgradePrices[level].y under upgradeKey + "Value", raises
		// the level by one and redraws the scales. For example, level 2 priced (150, 1.4) leaves
		// money reduced by 150, the value 1.4 stored and level 3.
		string upgradeKey = upgradesArray[keyId].upgradeKey;
		int level = PlayerPrefs.GetInt(upgradeKey);
		string keyValue = upgradeKey + "Value";
		float value = upgradesArray[keyId].upgradePrices[level].y;
		PlayerPrefs.SetInt("Money", (int)(PlayerPrefs.GetInt("Money") - costToCheck));
		PlayerPrefs.SetFloat(keyValue, value);
		PlayerPrefs.SetInt(upgradeKey, level + 1);
		PlayerPrefs.Save();
		DrawUpgradeScreen();
	}
	
	public bool IsTouchInsideList(Vector2 touchPos, Rect rect) {
		return rect.Contains(touchPos);
	}
	
	public void ShowLoading() {
		black = transform.Find("Black");
		black.position = new Vector3(0,0,30);
		lastTimeShowLoad = Time.time;
		// Setting processing to idle stops all three input handlers during the fade.
		menu.processing = process.idle;
		needShowLoadScreen = true;
	}
	
	public void ShowingLoadScreen() {
		// Runs every frame while needShowLoadScreen is set, saving the chosen index so the next
		// scene can read it. Alpha is twice the elapsed time, for example 0.5 at 0.25 s; past 0.5
		// s, level 1 loads.
		PlayerPrefs.SetInt("DroidToLoad", droidToLoad);
		PlayerPrefs.Save();
		float processTime = Time.time - lastTimeShowLoad;
		float blackAlpha = Mathf.Lerp(0, 1, processTime*2);
		Color blackColor = black.guiTexture.color;
		blackColor.a = blackAlpha;
		black.guiTexture.color = blackColor;
		if (processTime*2 > 1) {
			Application.LoadLevel(1);
		}
	}
}
