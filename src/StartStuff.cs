/*
 * Runs the opening of a level. At Start it finds the player, the start door and the professor, and
 * starts fading out the black loading overlay. It plays a professor animation, shows the game GUI
 * after two seconds and opens the door with a sound after three. It turns music on or off from the
 * saved preference, and Update drives the fade each frame while needHideLoadScreen is set.
 */
using System;
using System.Collections;
[Serializable]
public class StartStuff : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public UnityEngine.GameObject startDoor;
	[System.NonSerialized]
	public UnityEngine.GameObject professor;
	[System.NonSerialized]
	public UnityEngine.Transform black;
	[System.NonSerialized]
	public bool needHideLoadScreen;
	[System.NonSerialized]
	public float lastTimeHideLoad;
	[System.NonSerialized]
	public UnityEngine.GameObject player;
	public bool musicOn;
	public virtual void  Start()
	{
		this.player = UnityEngine.GameObject.Find("Player");
		this.startDoor = UnityEngine.GameObject.Find("StartDoor");
		this.professor = UnityEngine.GameObject.Find("Professor");
		this.StartCoroutine_Auto(this.OpenStartDoor());
		this.AnimateProfessor();
		this.StartCoroutine_Auto(this.ShowGameGui());
		this.HideLoading();
		this.CheckSoundAndMusic();
	}
	public virtual void  Update()
	{
		if (this.needHideLoadScreen)
		{
			this.HidingLoadScreen();
		}
	}
	public virtual IEnumerator  OpenStartDoor()
	{
		yield return new UnityEngine.WaitForSeconds(3);
		this.startDoor.animation.Play();
		this.player.audio.PlayOneShot((UnityEngine.AudioClip)UnityEngine.Resources.Load("Sounds/Misc/Dooropen"));
	}
	public virtual IEnumerator  ShowGameGui()
	{
		yield return new UnityEngine.WaitForSeconds(2);
		this.transform.root.SendMessage("ShowGameGUI");
	}
	public virtual void  AnimateProfessor()
	{
		// Integer Range(1, 4) yields 1 to 3, so one of Start01, Start02 or Start03 plays.
		this.professor.animation.Play("Start0" + UnityEngine.Random.Range(1, 4));
		UnityEngine.Object.Destroy(this.professor, 6);
		this.transform.root.SendMessage("ShowProfessorSpeach");
	}
	public virtual void  HideLoading()
	{
		this.black = this.transform.Find("Black");
		this.black.guiTexture.pixelInset = new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		this.lastTimeHideLoad = UnityEngine.Time.time;
		this.needHideLoadScreen = true;
	}
	public virtual void  HidingLoadScreen()
	{
		float elapsed = UnityEngine.Time.time - this.lastTimeHideLoad;
		// Doubling elapsed makes the fade last half a second: at 0.25 s alpha is 0.5, and Lerp
		// clamps, so alpha stays 0 after that.
		float alpha = UnityEngine.Mathf.Lerp(1, 0, elapsed * 2);
		UnityEngine.Color color = this.black.guiTexture.color;
		color.a = alpha;
		this.black.guiTexture.color = color;
		if (!(elapsed * 2 <= 1))
		{
			this.black.active = false;
		}
	}
	public virtual void  CheckSoundAndMusic()
	{
		// GetInt returns 0 for a missing key, so music stays off until Music is saved as 1.
		if (UnityEngine.PlayerPrefs.GetInt("Music") == 1)
		{
			this.musicOn = true;
			this.audio.enabled = true;
		}else
		{
			this.musicOn = false;
			this.audio.enabled = false;
		}
	}
}
