/*
 * Controls a falling droid. On start it reads upgrades, the chosen droid and settings from
 * PlayerPrefs, then runs a short intro before handing over control. Each frame it keeps the camera
 * on the active rig, moves the droid between fixed lanes from keyboard, tilt or swipe input, and
 * runs the nitro, wall-breaking, ragdoll and restore timers. Damage methods swap the animated body
 * for an instantiated ragdoll copy, and `root` always points at whichever rig is live. Health,
 * nitro, coins and height go to the `_global` object by SendMessage, and on death the progress is
 * saved once.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Player : MonoBehaviour
{
	
	[NonSerialized]
	public Mesh droidMesh;
	[NonSerialized]
	public Texture droidTexture;	
	[NonSerialized]
	public bool vibration;
	
	[NonSerialized]
	public GameObject globalObj;
	[NonSerialized]
	public LevelGenerator levelGen;
	[NonSerialized]
	public GameObject mesh;
	[NonSerialized]
	public Transform renderedMesh;
	[NonSerialized]
	public Animation anim;
	[NonSerialized]
	public GameObject cam;
	[NonSerialized]
	public Transform root;
	
	[NonSerialized]
	public Vector3 lastVelocity;
	/// <summary>
	/// Used by CamControl as the camera's target z coordinate when moving "down", not its y.
	/// </summary>
	[NonSerialized]
	public float camYPosition = 12;
	[NonSerialized]
	public float controlSensivity = 1;
	/// <summary>
	/// Set in Start to a seventh of the screen width in pixels; a swipe must travel further than
	/// this to count.
	/// </summary>
	[NonSerialized]
	public float swipeSensivity;
	[NonSerialized]
	public bool canControl;
	/// <summary>
	/// Half the playfield width; lane centres are laid out between -sideLimits and +sideLimits, and
	/// x positions are clamped to it.
	/// </summary>
	[NonSerialized]
	public float sideLimits = 2.2f;
	/// <summary>
	/// Subtracted from the root's y each frame, so -4 keeps the camera 4 units above the droid.
	/// </summary>
	[NonSerialized]
	public float cameraOffset;
	[NonSerialized]
	public float sideSpeed;
	
	[NonSerialized]
	public float lastRagdollTime;
	[NonSerialized]
	public float lastRestoreTime;
	[NonSerialized]
	public float lastMoveTime;
	
	/// <summary>
	/// Overwritten by LoadUpgrades with restoreTime, and set to infinity on death so the ragdoll
	/// never ends.
	/// </summary>
	[NonSerialized]
	public float secondsToRagdoll = 5;
	[NonSerialized]
	public float secondsToRestore = 3;
	[NonSerialized]
	public int tracks = 3;
	[NonSerialized]
	public int maximumSpeed = 20;
	[NonSerialized]
	public float maximumHealth;
	[NonSerialized]
	public float health = 100;
	[NonSerialized]
	public float maximumNitro;
	[NonSerialized]
	public float nitro = 100;
	[NonSerialized]
	public float restoreTime;
	[NonSerialized]
	public float totalHeight;
	
	/// <summary>
	/// Lane centre x values, filled by StoreTrackPositions, indexed from the most negative x.
	/// </summary>
	[NonSerialized]
	public float[] trackXpositions;
	[NonSerialized]
	public int currentTrack;
	/// <summary>
	/// While true, MovePlayer ignores new lane changes until LerpMove finishes the slide.
	/// </summary>
	[NonSerialized]
	public bool inMove;
	[NonSerialized]
	public int destinationTrack;
	[NonSerialized]
	public float singleTrackWidth;
	
	[NonSerialized]
	public Vector2 startPos;
	[NonSerialized]
	public Vector2 direction;
	
	[NonSerialized]
	public Transform shieldSphere;
	[NonSerialized]
	public Transform restoreExplosion;
	[NonSerialized]
	public bool inNitroSequence;
	[NonSerialized]
	public float lastNitroTime;
	[NonSerialized]
	public Transform bootParticles;
	[NonSerialized]
	public bool inBreakingSequence;
	[NonSerialized]
	public float lastBreakingTime;
	
	[NonSerialized]
	public float lastCameraMoveTime;
	[NonSerialized]
	public bool needCameraMove;
	/// <summary>
	/// Either "down" or "up"; any other value ends the camera move on the next CamControl call.
	/// </summary>
	[NonSerialized]
	public string cameraDirection;
	
	public GameObject hitParticles;
	[NonSerialized]
	public float lastParticlesTime;
	
	[NonSerialized]
	public Transform simplePhysicsRoot;
	[NonSerialized]
	public Transform ragdollRoot;
	/// <summary>
	/// Ragdoll copy created in SetRagdollPhysics and destroyed in Restore.
	/// </summary>
	[NonSerialized]
	public GameObject doublerObj;
	[NonSerialized]
	public bool progressAlreadySaved;
	
	public AudioClip[] playerVoices;
	public DroidType[] droidArray;
	[NonSerialized]
	public float lastTimeSoundPlays;
	
	[NonSerialized]
	public condition state = condition.normal;
	
	public IEnumerator Start ()
	{	
		LoadUpgrades();
		// The animated droid child shows the droid chosen in the menu, as DroidSelection.LoadModel does.
		mesh = transform.Find("Droid").gameObject;
		droidMesh = droidArray[PlayerPrefs.GetInt("DroidToLoad")].mesh;
		droidTexture = droidArray[PlayerPrefs.GetInt("DroidToLoad")].texture;
		renderedMesh = mesh.transform.Find("Droid1Mesh");
		renderedMesh.renderer.material.mainTexture = droidTexture;
		((SkinnedMeshRenderer)renderedMesh.GetComponent("SkinnedMeshRenderer")).sharedMesh = droidMesh;
		// Screen.width is an int, so this is integer division: 1280 px gives 182.
		swipeSensivity = Screen.width / 7;
		// Must run before any lane index is used below.
		StoreTrackPositions();
		state = condition.normal;			
		globalObj = GameObject.Find("_global");	
		levelGen = (LevelGenerator)globalObj.GetComponent("LevelGenerator");
		simplePhysicsRoot = mesh.transform.Find("metarig");
		root = simplePhysicsRoot;
		cam = GameObject.Find("Main Camera");
		shieldSphere = transform.Find("ShieldSphere");
		restoreExplosion = transform.Find("RestoreExplosion");		
		bootParticles = transform.Find("BootParticles");
		anim = (Animation)mesh.GetComponent("Animation");	

		if(PlayerPrefs.GetInt("Sound") == 1)
			audio.enabled = true;
		else
			audio.enabled = false;
		
		// The stored value is one less than the multiplier; a missing key reads 0 and gives a
		// sensitivity of 1.
		controlSensivity = PlayerPrefs.GetFloat("TiltSens") + 1;
		
		if(PlayerPrefs.GetInt("Vibration") == 1)
			vibration = true;
		// Intro: the body is frozen for 3 seconds, then the camera swings down and gravity starts,
		// and control begins half a second later.
		SetStartPhysics();
		yield return new WaitForSeconds(3);
		MoveCamera("down");
		SetSimplePhysics();
		yield return new WaitForSeconds(0.5f);
		canControl = true; 
		// Integer division picks the middle lane: 3 lanes give index 1, 4 lanes give index 2.
		destinationTrack = Mathf.RoundToInt(trackXpositions.Length / 2);
		currentTrack = destinationTrack;
		MoveToTrack(destinationTrack);
		// Higher layers take precedence, so Restore, Nitro and Break override the turns, and the
		// turns override Fall.
		mesh.animation["Fall"].layer = 1;
		mesh.animation["TurnLeft"].layer = 2;
		mesh.animation["TurnRight"].layer = 2;
		mesh.animation["Restore"].layer = 3;
		mesh.animation["Nitro"].layer = 3;
		mesh.animation["Break"].layer = 3;
	}
	
	/// <summary>
	/// GetFloat returns 0 for a missing key, so each HasKey check replaces that with the default
	/// (100 health, 40 nitro, 10 seconds). Health and nitro start full.
	/// </summary>
	public void LoadUpgrades ()
	{
		maximumHealth = PlayerPrefs.GetFloat("HealthLevelValue");
		if (!PlayerPrefs.HasKey("HealthLevelValue"))
			maximumHealth = 100;
		health = maximumHealth;
		maximumNitro = PlayerPrefs.GetFloat("NitroLevelValue");
		if (!PlayerPrefs.HasKey("NitroLevelValue"))
			maximumNitro = 40;
		nitro = maximumNitro;
		restoreTime = PlayerPrefs.GetFloat("RestoreLevelValue");
		if (!PlayerPrefs.HasKey("RestoreLevelValue"))
			restoreTime = 10;
		secondsToRagdoll = restoreTime;
	}

	public void Update ()
	{
		// The camera follows the live rig's height before CamControl adjusts the offset, so it
		// tracks the ragdoll copy while one exists.
		float camY = root.position.y - cameraOffset;
		Vector3 camPosition = cam.transform.position;
		camPosition.y = camY;
		cam.transform.position = camPosition;
		if (needCameraMove)
			CamControl(cameraDirection);
		PlayerControl();
		LerpMove();
		CheckNitro();
		CheckBreaking();
		if (state == condition.ragdolled)
			CheckRagdollTime();
		else
			if (state == condition.restoring)
				CheckRestoreTime();
		// Once dead, sideways speed is zeroed and x eases toward the centre by a deltaTime
		// fraction each frame.
		if (!(health > 0)) {
			Vector3 rootVelocity = root.rigidbody.velocity;
			rootVelocity.x = 0;
			root.rigidbody.velocity = rootVelocity;
			float rootX = Mathf.Lerp(root.transform.position.x, 0, Time.deltaTime);
			Vector3 rootPosition = root.transform.position;
			rootPosition.x = rootX;
			root.transform.position = rootPosition;
			Vector3 rootLocalPosition = root.localPosition;
			rootLocalPosition.z = 0;
			root.localPosition = rootLocalPosition;
		}
		// Height grows as the root falls: y = -41.3 gives 42.3, which rounds to 42.
		totalHeight = 0 - (root.position.y) + 1;
		totalHeight = Mathf.RoundToInt(totalHeight);
		globalObj.SendMessage("DrawHeight", totalHeight);
		
	}
	
	public void MoveCamera (string direction)
	{
		cameraDirection = direction;
		lastCameraMoveTime = Time.time;
		needCameraMove = true;
	}
	
	public void CamControl (string direction)
	{
		// The move lasts two seconds: 1 s in, progress is 0.5. Each Lerp starts from the current
		// value, so the camera closes in faster than linearly. The "up" move leaves z unchanged.
		float progress = (Time.time - lastCameraMoveTime) / 2;
		if (!(progress >= 1) && direction == "down") {
			float camZ = Mathf.Lerp(cam.transform.position.z, camYPosition, progress);
			Vector3 camPosition = cam.transform.position;
			camPosition.z = camZ;
			cam.transform.position = camPosition;
			cameraOffset = Mathf.Lerp(cameraOffset, -4, progress);
			float camAngleX = Mathf.Lerp(cam.transform.eulerAngles.x, 48, progress);
			Vector3 camAngles = cam.transform.eulerAngles;
			camAngles.x = camAngleX;
			cam.transform.eulerAngles = camAngles;
		} else if (!(progress >= 1) && direction == "up") {
			cameraOffset = Mathf.Lerp(cameraOffset, -3, progress);
			float camAngleX = Mathf.Lerp(cam.transform.eulerAngles.x, 0, progress);
			Vector3 camAngles = cam.transform.eulerAngles;
			camAngles.x = camAngleX;
			cam.transform.eulerAngles = camAngles;
		} else
			needCameraMove = false;
	}
	
	public void StoreTrackPositions ()
	{
		int i = 0;
		// With sideLimits 2.2 and 3 tracks, the width is 4.4 and each lane is about 1.467, giving
		// centres at about -1.467, 0 and 1.467.
		float totalWidth = sideLimits * 2;
		singleTrackWidth = totalWidth / tracks;
		trackXpositions = new float[tracks];
		for (i = 0; i < tracks; i++) {
			trackXpositions[i] = singleTrackWidth / 2 + singleTrackWidth * i - sideLimits;
		}
	}
	
	public void SetStartPhysics ()
	{
		canControl = false;
		collider.enabled = false;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		// Collects every Transform under the droid, including its own, and skips those without a
		// rigidbody; bones with one become kinematic triggers for the intro.
		UnityEngine.Component[] componentsInChildren = mesh.transform.GetComponentsInChildren(typeof(Transform));
		foreach (UnityEngine.Component child in componentsInChildren) {
			if (!child.rigidbody)
				continue;
			child.rigidbody.useGravity = false;
			child.rigidbody.isKinematic = true;
			child.collider.isTrigger = true;
		}
	}
	
	public void SetSimplePhysics ()
	{
		// Used after the intro and after a restore; it turns this object's own body back on and
		// returns the state to normal.
		anim.Play("Fall");
		collider.enabled = true;
		collider.isTrigger = false;
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		anim.enabled = true;
		state = condition.normal;
	}
	
	public void SetRagdollPhysics ()
	{
		// Hides the animated mesh and spawns a physics copy at the live rig's position with the
		// same mesh and texture, parented under this object.
		renderedMesh.renderer.enabled = false;
		GameObject physicsPrefab = (GameObject) Resources.Load("Prefabs/Droids/DroidPhysics");
		doublerObj = (GameObject) UnityEngine.Object.Instantiate(physicsPrefab, root.position, new Quaternion(0, 0, 0, 0));
		doublerObj.transform.parent = transform;
		Transform doublerMesh = doublerObj.transform.Find("Droid1Mesh");
		SkinnedMeshRenderer skinnedRenderer = (SkinnedMeshRenderer) doublerMesh.GetComponent("SkinnedMeshRenderer");
		skinnedRenderer.sharedMesh = droidMesh;
		doublerMesh.renderer.material.mainTexture = droidTexture;
		ragdollRoot = doublerObj.transform.Find("metarig");
		lastVelocity = rigidbody.velocity;
		// From here on, the camera, height, steering and particles follow the copy's rig.
		root = ragdollRoot;
		state = condition.ragdolled;
		anim.Stop();
		anim.enabled = false;
		collider.enabled = false;
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		// Each copy body gets twice the velocity the droid had, plus a random impulse of up to 10
		// on each axis.
		UnityEngine.Component[] componentsInChildren = doublerObj.transform.GetComponentsInChildren(typeof(Rigidbody));
		foreach (UnityEngine.Component body in componentsInChildren) {
			body.rigidbody.velocity = lastVelocity * 2;
			float force = 10;
			body.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-force, force), UnityEngine.Random.Range(-force, force), UnityEngine.Random.Range(-force, force)), ForceMode.Impulse);
		}
	}
	
	public void CheckRagdollTime ()
	{
		// lastRagdollTime is set by the damage methods right after SetRagdollPhysics.
		float elapsed = Time.time - lastRagdollTime;
		if (!(elapsed <= secondsToRagdoll)) {
			// Captured from the ragdoll so Restore can keep its vertical speed.
			lastVelocity = root.rigidbody.velocity;
			Restore();
		}
	}
	
	/// <summary>
	/// Order matters: the droid is moved to the ragdoll rig's position while root still points at
	/// it, then root switches back and the copy is destroyed.
	/// </summary>
	public void Restore ()
	{
		renderedMesh.renderer.enabled = true;
		lastRestoreTime = Time.time;
		state = condition.restoring;
		anim.enabled = true;
		anim.Play("Restore");
		collider.enabled = true;
		// During restore the collider is a trigger and the shield is shown; the damage methods
		// ignore the restoring state.
		collider.isTrigger = true;
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		state = condition.restoring;
		shieldSphere.active = true;
		restoreExplosion.particleSystem.Emit(1);
		transform.position = root.position;
		root = simplePhysicsRoot;
		UnityEngine.Object.Destroy(doublerObj);
		rigidbody.velocity = new Vector3(0, lastVelocity.y, 0);
		int i = 0;
		// Finds the lane whose band strictly contains x: with the centres above, x = 0.9 falls in
		// track 2's band (0.733, 2.2). On an exact boundary no lane matches and the previous
		// destinationTrack is kept.
		for (i = 0; i < trackXpositions.Length; i++) {
			if (!(transform.position.x >= trackXpositions[i] + singleTrackWidth / 2)) {
				if (!(transform.position.x <= trackXpositions[i] - singleTrackWidth / 2)) {
					currentTrack = i;
					destinationTrack = i;
					break;
				}
			}
		}
		MoveToTrack(destinationTrack);
	}
	
	public void CheckRestoreTime ()
	{
		float elapsed = Time.time - lastRestoreTime;
		// After secondsToRestore (3 by default) the shield turns off and the droid returns to
		// normal physics.
		if (!(elapsed <= secondsToRestore)) {
			shieldSphere.active = false;
			lastVelocity = rigidbody.velocity;
			SetSimplePhysics();
		}
	}
	
	public void PlayerControl ()
	{
		if (canControl) {
			// Outside ragdoll, steering is by lanes. Downward speed is capped and upward speed is
			// removed: -25 becomes -20 and +3 becomes 0.
			if (state != condition.ragdolled) {
				MovePlayer(-Input.GetAxis("Horizontal"));
				CheckTouch();
				float clampedY = Mathf.Clamp(rigidbody.velocity.y, -maximumSpeed, 0);
				Vector3 velocity = rigidbody.velocity;
				velocity.y = clampedY;
				rigidbody.velocity = velocity;
				float clampedX = Mathf.Clamp(transform.position.x, -sideLimits, sideLimits);
				Vector3 position = transform.position;
				position.x = clampedX;
				transform.position = position;
				// Vertical axis up starts nitro, and down starts wall breaking.
				if (!(Input.GetAxis("Vertical") <= 0))
					StartNitro();
				if (!(Input.GetAxis("Vertical") >= 0))
					BreakWalls();
			} else {
				// While ragdolled, steering is continuous. With sensitivity 1.5, a tilt of 0.8
				// gives -1.2, within ±1.5, so the x velocity is -6.
				sideSpeed = (-Input.acceleration.x + -Input.GetAxis("Horizontal")) * controlSensivity;
				sideSpeed = Mathf.Clamp(sideSpeed, -controlSensivity, controlSensivity);
				float sideVelocity = sideSpeed * 5;
				Vector3 rootVelocity = root.rigidbody.velocity;
				rootVelocity.x = sideVelocity;
				root.rigidbody.velocity = rootVelocity;
				float clampedX = Mathf.Clamp(root.position.x, -sideLimits, sideLimits);
				Vector3 rootPosition = root.position;
				rootPosition.x = clampedX;
				root.position = rootPosition;
				Vector3 rootLocalPosition = root.localPosition;
				rootLocalPosition.z = 0;
				root.localPosition = rootLocalPosition;
			}
		}
	}
	
	public void MovePlayer (float side)
	{
		// A negative side moves to a lower lane index and a positive side to a higher one.
		// Keyboard input is negated in PlayerControl, so pressing right gives a negative side.
		if (!inMove)
			if (!(side >= 0) && currentTrack > 0) {
				MoveToTrack(currentTrack - 1);
				mesh.animation.CrossFade("TurnRight", 0.1f);
				audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/SwingRight"));
			} else
				if (!(side <= 0))
					if (currentTrack + 1 < trackXpositions.Length) {
						MoveToTrack(currentTrack + 1);
						mesh.animation.CrossFade("TurnLeft", 0.1f);
						audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/SwingLeft"));
					}
	}
	
	public void MoveToTrack (int track)
	{
		// currentTrack changes at once, before the slide, so the lane-bound checks in MovePlayer
		// use the target lane.
		destinationTrack = track;
		lastMoveTime = Time.time;
		inMove = true;
		currentTrack = destinationTrack;
	}
	
	public void LerpMove ()
	{
		float elapsed = Time.time - lastMoveTime;
		if (inMove) {
			// The lerp factor reaches 1 after 0.2 s. It starts from the current x each frame, so
			// the droid snaps in quickly.
			float newX = Mathf.Lerp(transform.position.x, trackXpositions[destinationTrack], elapsed * 5);
			Vector3 position = transform.position;
			position.x = newX;
			transform.position = position;
			if (!(elapsed * 5 <= 1))
				inMove = false;
			mesh.animation.CrossFade("Fall", 0.1f);
		}
	}
	
	public void CheckTouch ()
	{
		// Only single-finger touches are read.
		if (Input.touchCount != 1)
			return;
		Touch touch = Input.touches[0];
		bool insideList = IsTouchInsideList(touch.position);
		float side = 0;
		if (touch.phase == TouchPhase.Began)
			startPos = touch.position;
		else
			if (touch.phase == TouchPhase.Moved) {
				direction = touch.position - startPos;
				// Horizontal swipes take priority over vertical ones. A rightward swipe gives side
				// -1, matching the keyboard inversion, while up and down start nitro or breaking
				// and leave side at 0.
				if (!(direction.x <= swipeSensivity))
					side = -1;
				else
					if (!(direction.x >= -swipeSensivity))
						side = 1;
					else
						if (!(direction.y <= swipeSensivity))
							StartNitro();
						else
							if (!(direction.y >= -swipeSensivity))
								BreakWalls();
				// startPos is only reset on a new touch, so a finger held past the threshold
				// triggers another lane change each time the previous slide ends.
				MovePlayer(side);
			}
	}
	
	public bool IsTouchInsideList (Vector2 touchPos)
	{
		return false;
	}
	
	public void StartNitro ()
	{
		// Needs more than 19 nitro and no boost already running; each use costs 20, so 40 allows
		// two uses: 40, 20, then 0.
		if (!inNitroSequence)
			if (!(nitro <= 19)) {
				audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/Nitro"));
				mesh.animation.CrossFade("Nitro", 0.1f);
				lastNitroTime = Time.time;
				inNitroSequence = true;
				nitro -= 20;
				globalObj.SendMessage("DrawNitroGUI", nitro);
			}
	}
	
	public void CheckNitro ()
	{
		if (inNitroSequence && state != condition.ragdolled) {
			// Progress runs at twice real time. Mathf.Lerp clamps its factor, so the vertical
			// velocity goes from -maximumSpeed at the start to 0 at 0.5 s and stays 0 until 0.9 s.
			// The boost ends after 1.5 s, and its timer keeps running while ragdolled.
			float progress = (Time.time - lastNitroTime) * 2;
			if (!(progress >= 1.8f)) {
				bootParticles.particleSystem.Emit(1);
				float newY = Mathf.Lerp(-maximumSpeed, 0, progress);
				Vector3 velocity = rigidbody.velocity;
				velocity.y = newY;
				rigidbody.velocity = velocity;
			} else
				if (!(progress <= 3))
					inNitroSequence = false;
		}
	}
	
	public void BreakWalls ()
	{
		// Each call refreshes the timer, so holding down extends the sequence; the sound plays
		// only when a new sequence starts.
		if (state == condition.restoring || state == condition.normal) {
			if (!inBreakingSequence)
				audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/Rotate"));
			lastBreakingTime = Time.time;
			mesh.animation.CrossFade("Break", 0.1f);
			inBreakingSequence = true;
		}
	}
	
	public void CheckBreaking ()
	{
		if (inBreakingSequence) {
			float elapsed = Time.time - lastBreakingTime;
			// Breaking ends 0.5 s after the last BreakWalls call.
			if (!(elapsed <= 0.5f))
				inBreakingSequence = false;
		}
	}
	
	public void FallDamage (float damage)
	{
		// In normal or stopping state the full damage applies and the droid ragdolls. While
		// ragdolled, only a tenth applies, and only when falling faster than 10 units per second.
		// Restoring ignores damage.
		if (state == condition.normal || state == condition.stopping) {
			inBreakingSequence = false;
			GetDamage(damage);
			SetRagdollPhysics();
			lastRagdollTime = Time.time;
			GenerateParticles();
		} else
			if (state == condition.ragdolled)
				if (!(root.rigidbody.velocity.y >= -10)) {
					GetDamage(damage / 10);
					GenerateParticles();
				}
		globalObj.SendMessage("DrawHealthGUI", health);
	}
	
	public void ForcedDamage (float damage)
	{
		// Like FallDamage, but with no speed check, no particles, and no reset of the breaking
		// sequence.
		if (state == condition.normal || state == condition.stopping) {
			GetDamage(damage);
			SetRagdollPhysics();
			lastRagdollTime = Time.time;
		} else
			if (state == condition.ragdolled)
				GetDamage(damage / 10);
		globalObj.SendMessage("DrawHealthGUI", health);
	}
	
	public void BreakableDamage (float damage)
	{
		// Hits are ignored entirely while breaking.
		if (inBreakingSequence)
			return;
		if (state == condition.normal || state == condition.stopping) {
			// Stopping the body first means the ragdoll copy gets no inherited velocity, only the
			// random impulses.
			rigidbody.velocity = new Vector3(0, 0, 0);
			GetDamage(damage);
			SetRagdollPhysics();
			lastRagdollTime = Time.time;
			GenerateParticles();
		} else
			if (state == condition.ragdolled) {
				GetDamage(damage / 10);
				// A hit on the ragdoll bounces it upward.
				root.rigidbody.velocity = new Vector3(0, 10, 0);
			}
		globalObj.SendMessage("DrawHealthGUI", health);
	}
	
	public void GetDamage (float damage)
	{
		health -= damage;
		// Hits under 0.3 s apart push the timestamp forward silently, and a sound needs a gap over
		// 0.4 s. With hits at 5.0, 5.2, 5.5 and 5.7, sounds play at 5.0 and 5.7 only.
		float elapsed = Time.time - lastTimeSoundPlays;
		if (!(elapsed >= 0.3f))
			lastTimeSoundPlays = Time.time;
		else
			if (!(elapsed <= 0.4f)) {
				if (vibration)
					Handheld.Vibrate();
				audio.PlayOneShot(playerVoices[UnityEngine.Random.Range(0, playerVoices.Length)]);
				lastTimeSoundPlays = Time.time;
			}
		// The death sequence runs once; later hits on the dead droid only lower its health.
		if (!(health > 0) && !levelGen.playerIsDead) {
			MoveCamera("up");
			globalObj.SendMessage("DrawFlash");
			globalObj.SendMessage("ShowProfessorEndingSpeach");
			levelGen.playerIsDead = true;
			// An infinite time keeps CheckRagdollTime from ever restoring the dead droid.
			secondsToRagdoll = Mathf.Infinity;
			canControl = false;
			PlayerPrefs.SetInt("RobotNumber", PlayerPrefs.GetInt("RobotNumber") + 1);
			SaveProgress();
		}
	}
	
	public void Heal (float amount)
	{
		audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/Powerup"));
		health += amount;
		// Health is capped at the upgraded maximum.
		health = Mathf.Clamp(health, 0, maximumHealth);
		globalObj.SendMessage("DrawHealthGUI", health);
	}
	
	public void AddNitro (float amount)
	{
		audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/Powerup"));
		nitro += amount;
		// Nitro is capped at the upgraded maximum.
		nitro = Mathf.Clamp(nitro, 0, maximumNitro);
		globalObj.SendMessage("DrawNitroGUI", nitro);
	}
	
	public void AddCoin (int coins)
	{
		// Coins gathered this run are added to Money when SaveProgress runs.
		levelGen.coins = levelGen.coins + coins;
		globalObj.SendMessage("DrawCoins");
		audio.PlayOneShot((AudioClip) Resources.Load("Sounds/Misc/Coin"));
	}
	
	public void GenerateParticles ()
	{
		float elapsed = Time.time - lastParticlesTime;
		// Limits the hit effect to one spawn per 0.4 s.
		if (!(elapsed <= 0.4f)) {
			UnityEngine.Object.Instantiate(hitParticles, root.position, new Quaternion(0, 0, 0, 0));
			lastParticlesTime = Time.time;
		}
	}

	public void SaveProgress ()
	{
		// The flag makes this run once per player. RecordHeight only ever rises, and the run's
		// coins are added to Money.
		if (!progressAlreadySaved) {
			if (!(PlayerPrefs.GetInt("RecordHeight") >= totalHeight))
				PlayerPrefs.SetInt("RecordHeight", (int) totalHeight);
			PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + levelGen.coins);
			progressAlreadySaved = true;
		}
	}
	
}
