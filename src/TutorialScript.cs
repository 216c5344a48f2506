/*
 * Shows a two-page tutorial overlay through Menu's processing state. Both Show coroutines reset
 * and display the overlay, then switch the state to useTutorial after 0.2 seconds, which makes
 * Update handle input. A tap on the page turns to page two. A tap on page two closes the overlay
 * when it was opened from the menu, or starts the game when it was opened from selection, and
 * Escape closes it at any time.
 */
using System;
using System.Collections;
[Serializable]
public class TutorialScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform tutorial;
	public UnityEngine.Transform tutBack;
	public UnityEngine.Transform background;
	public UnityEngine.Rect tutBackRect;
	public UnityEngine.Texture2D tutorTex01;
	public UnityEngine.Texture2D tutorTex02;
	[System.NonSerialized]
	public Menu menu;
	public int tutorPage = 1;
	public bool fromMenu;
	public DroidSelection selectionScript;
	public virtual void  Start()
	{
		this.selectionScript = (DroidSelection)this.gameObject.GetComponent("DroidSelection");
		this.menu = (Menu)this.gameObject.GetComponent("Menu");
		this.tutorial = this.transform.Find("Tutorial");
		this.DrawTutorial();
	}
	public virtual void  DrawTutorial()
	{
		//transforms
		this.tutBack = this.tutorial.Find("TutorialTexture");
		//tex draw -_-
		float height = UnityEngine.Screen.height * 0.8f;
		// Page height is 80 percent of the screen and width is height / 1.9; on a 1280 by 720
		// screen that gives height 576, width about 303.2, left about 488.4 and y 21.6.
		float width = height / 1.9f;
		this.tutBackRect = new UnityEngine.Rect((UnityEngine.Screen.width - width) / 2, // left
		UnityEngine.Screen.height * 0.03f, // top 
		width, // width
		height); // height
		// tutBackRect is also the touch area that UseTutorial tests, so the drawn page and the tap
		// target match.
		this.tutBack.guiTexture.pixelInset = this.tutBackRect;
		this.background = this.tutorial.Find("Black");
		this.background.guiTexture.pixelInset = new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		//textures draw
		string lang = UnityEngine.PlayerPrefs.GetString("Language");
		// The saved Language string is appended to each texture name, which picks a localized
		// image for each page.
		this.tutorTex01 = (UnityEngine.Texture2D)UnityEngine.Resources.Load("Textures/Gui/Tutorial/Tutorial1" + lang);
		this.tutorTex02 = (UnityEngine.Texture2D)UnityEngine.Resources.Load("Textures/Gui/Tutorial/Tutorial2" + lang);
		// Reopening always starts on page one.
		this.tutorPage = 1;
		this.tutBack.guiTexture.texture = this.tutorTex01;
	}
	public virtual void  Update()
	{
		if (this.menu.processing == process.useTutorial)
		{
			this.UseTutorial();
		}
	}
	public virtual IEnumerator  ShowTutorialFromMenu()
	{
		UnityEngine.Vector3 position = this.tutorial.position;
		position.y = 0;
		this.tutorial.position = position;
		this.DrawTutorial();
		this.tutorial.active = true;
		this.fromMenu = true;
		// No input is handled until the state changes after this wait.
		yield return new UnityEngine.WaitForSeconds(0.2f);
		this.menu.processing = process.useTutorial;
	}
	public virtual IEnumerator  ShowTutorialFromSelection()
	{
		UnityEngine.Vector3 position = this.tutorial.position;
		position.y = 0;
		this.tutorial.position = position;
		this.DrawTutorial();
		this.tutorial.active = true;
		this.fromMenu = false;
		yield return new UnityEngine.WaitForSeconds(0.2f);
		this.menu.processing = process.useTutorial;
	}
	public virtual void  UseTutorial()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			this.CloseTutorial();
		}
		
		//if touch
		if (UnityEngine.Input.touchCount != 1)
			return;
		
		// Only single-finger touches count, and only when they end; taps outside tutBackRect are
		// ignored.
		UnityEngine.Touch touch = UnityEngine.Input.touches[0];
		bool onPage = this.IsTouchInsideList(touch.position, this.tutBackRect); 
		if (touch.phase == UnityEngine.TouchPhase.Ended)
		{
			if (onPage && this.tutorPage == 1)
			{
				if (this.menu.sound)
				{
					this.audio.PlayOneShot((UnityEngine.AudioClip)UnityEngine.Resources.Load("Sounds/Misc/Button"));
				}
				this.tutorPage = 2;
				this.tutBack.guiTexture.texture = this.tutorTex02;
			}else
			if (onPage && this.tutorPage == 2)
			{
				if (this.menu.sound)
				{
					this.audio.PlayOneShot((UnityEngine.AudioClip)UnityEngine.Resources.Load("Sounds/Misc/Button"));
				}
				if (this.fromMenu)
				{
					this.CloseTutorial();
				}else
				{
					this.StartGame();
				}
			}
		}
	}
	public virtual bool IsTouchInsideList(UnityEngine.Vector2 touchPos, UnityEngine.Rect rect)
	{
		return rect.Contains(touchPos);
	}
	public virtual void  CloseTutorial()
	{
		this.tutorial.active = false;
		// Restores page one's texture and sends Menu back to the menu or to model display,
		// depending on where the tutorial was opened.
		this.tutBack.guiTexture.texture = this.tutorTex01;
		if (this.fromMenu)
		{
			this.menu.processing = process.useMenu;
		}else
		{
			this.menu.processing = process.showModels;
		}
	}
	public virtual void  StartGame()
	{
		// Records that the tutorial has been seen before handing over to the selection script's
		// loading.
		UnityEngine.PlayerPrefs.SetInt("TutorialShowed", 1);
		this.selectionScript.ShowLoading();
	}
}
