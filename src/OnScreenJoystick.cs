/*
 * Turns one touch in the lower half of the screen into a horizontal slider value. Start sizes
 * everything from Screen.width and finds the two child GUI textures, so SetButtons must run before
 * Update touches slider. Each frame, Update moves the slider under the finger, eases it back to
 * centre once released, redraws it and converts its position to joystickData.
 */
using UnityEngine;

[System.Serializable]
public class OnScreenJoystick:MonoBehaviour{
	public Transform joyFrame;
	public Transform slider;
	public float sliderWidth = 0;
	public float sliderX = 0;
	public float zero = 0;
	
	public float leftBorder = 0;
	public float rightBorder = 0;
	public float joystickData = 0;
	public Rect inputFrame;
	public float lastSlideTime = 0;
	public bool needSlide = true;
	
	public virtual void  Start (){
		SetButtons();
		sliderX = zero;
	}

	public virtual void  SetButtons (){
		inputFrame = new Rect(0,0,Screen.width, Screen.height/2);
		sliderWidth = Screen.width/4.970f;
		zero = (Screen.width/2)-(sliderWidth/2);
		leftBorder = Screen.width/10.76f;
		rightBorder = Screen.width/1.42f;
		
		joyFrame = transform.Find("JoystickFrame");
		slider = transform.Find("JoystickSlider");
		
		joyFrame.guiTexture.pixelInset = new Rect(0,Screen.width/20.9f,
			Screen.width, Screen.width/4.85f);
		slider.guiTexture.pixelInset = new Rect(zero,Screen.width/11.97f,
			sliderWidth,Screen.width/7.269f);
	}

	public virtual void  Update (){
		if (transform.active)
			CheckInput();

		if (needSlide)
			GetSliderBack();
		
		slider.guiTexture.pixelInset = new Rect(sliderX,Screen.width/11.97f,
			sliderWidth,Screen.width/7.269f);
		
		GetJoystickData();
	}
	
	public virtual void  CheckInput (){
		if (Input.touchCount == 1){
			Touch touch = Input.touches[0];
			
			bool insideFrame = IsTouchInsideButton(touch.position, inputFrame);
			if (touch.phase == TouchPhase.Began||touch.phase == TouchPhase.Moved){
				if (insideFrame){
					needSlide = false;
					// Centres the slider under the finger, then clamps its left edge between
					// leftBorder and rightBorder.
					sliderX = touch.position.x - sliderWidth/2;
					if (sliderX < leftBorder)
						sliderX = leftBorder;
					else if (sliderX > rightBorder)
						sliderX = rightBorder;
				}
			}
			else if(touch.phase == TouchPhase.Ended||touch.phase == TouchPhase.Canceled){
				lastSlideTime = Time.time;
				needSlide = true;
			}
		}
		// A finger that lifts beside another one lets the slider spring back as well.
		else {
			foreach (Touch other in Input.touches)
				if (other.phase == TouchPhase.Ended||other.phase == TouchPhase.Canceled){
					lastSlideTime = Time.time;
					needSlide = true;
				}
		}
	}
	
	public virtual bool  IsTouchInsideButton ( Vector2 touchPos  , Rect frame   ){
		return frame.Contains(touchPos);
	}

	public virtual void  GetSliderBack (){
		float slideTimer = Time.time - lastSlideTime;
			// The Lerp weight is the seconds since release, so the slider eases in and lands
			// exactly on zero one second after the finger lifts.
			sliderX = Mathf.Lerp(sliderX,zero,slideTimer);
	}

	public virtual void  GetJoystickData (){
		float h = rightBorder - leftBorder;
		h = h/100;
		float dist = 0.02f;
		float objSpeed = h/dist;
		
		// Maps sliderX to roughly -1..1: on a 1000 px wide screen objSpeed is 305.6, so leftBorder
		// gives -1.025, zero gives -0.02 and rightBorder gives 0.975.
		joystickData = (sliderX/objSpeed)-((sliderWidth/2)/objSpeed)-1;
		// The small offset at rest falls inside this dead zone and reads as 0.
		if (joystickData < 0.1f && joystickData > -0.1f)
			joystickData = 0;
	}
	
	public virtual void  Main (){
	}
}
