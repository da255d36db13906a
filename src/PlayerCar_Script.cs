/*
 * Drives a player car in a timed parking level: each Update feeds throttle, brake and steering
 * from static input fields into the two front WheelColliders, picks a gear from engine RPM and
 * checks whether the car stands inside the park area. OnGUI draws either the countdown and driving
 * HUD or, once the car is paused, crashed or parked, the matching dialog; the dialogs set
 * Time.timeScale and load other scenes. Touches are followed per finger through TouchTracker
 * objects kept in a list and in a lookup keyed by fingerId. Trigger hits on "env" objects move the
 * car back to the last "positions" checkpoint a few times before the level fails. Start must run
 * before OnGUI, because it loads the textures and builds the screen rectangles the GUI draws with.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerCar_Script : MonoBehaviour{
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;

	public bool isPauseAds = true;
	public bool iscompleteAds  = true ;

	/// <summary>
	/// Indexed by CurrentGear, so it must hold at least one entry; it multiplies wheel RPM into
	/// engine RPM and divides EngineTorque into motor torque.
	/// </summary>
	public float[] GearRatio;
	
	public int CurrentGear = 0;
	public int ii;
	public Vector3 temp;
	public Vector3 temp1;
	public int timeLeft;
	public int minutes;
	public int seconds;
	public int showText;
	
	public float EngineTorque = 100;
	public float MaxEngineRPM = 3000;
	public float MinEngineRPM = 1000;
	private float EngineRPM;
	
	// Computer Car Script Variables & Object Array
	public GameObject ComputerCar1;
	public GameObject ComputerCar2;
	public GameObject computerCarPrefab;
	/// <summary>
	/// Absolute deadline in Time.time seconds, set by adjustTimeWithLevels; ParkTimer counts down
	/// to it.
	/// </summary>
	public float timer;
	public int carCreationInterval = 5;
	public int carCreatedLastTime = 0;
	
	/*Is Parking mode active*/
	public static bool isParkingGear = true;

	/// <summary>
	/// Build index of the loaded scene, read in Start and used both for the Next button and for the
	/// stored highest level.
	/// </summary>
	public static int mCurrentLevel;
	private int h;
	private int w;
	
	private float SpeedUpperLimitFac = 1.0f,DeltaSpeed = 0.001f,DownArrowValue = 1.0f,DownArrowVelocity = 57.0f;
	
	public float yAxis; // For UP and DOWN ARROW
	public static float xAxis; // For LEFT and RIGHT ARROW

	public float maximumAngle = 500f;
	public float wheelTempAngle;
	public float wheelFreeSpeed = 300;
	public float wheelAngle;
	public float rotAngle;
	private int highest_level_achieved;
	public Vector2 pos;
	public Vector2 pivot;
	public Vector2 deltaPivot = Vector2.zero;
	public Vector2 touchPosition;
	public Vector2 wheelCenter;
	
	/// <summary>
	/// Every live TouchTracker, in the order fingers touched down; Update walks it to find lifted
	/// fingers.
	/// </summary>
	public ArrayList trackers = new ArrayList();
	/// <summary>
	/// Maps fingerId to its TouchTracker so each reported touch finds its tracker in one lookup.
	/// </summary>
	public Hashtable trackerLookup = new Hashtable();

	// Controls
	private bool IsPaused = false,IsCrashed = false;
	public bool ForwardButtonPressed = false,BackwardButtonPressed = false,is_race=false;
	public Rect tglbtnParkingRect,btnBrakeRect,btnForwardRect,btnBackwardRect;
	
	// Cameras
	private CameraViews CurrentView = CameraViews.Normal;
	
	// Styles
	public GUIStyle mParkTimerStyle,textstyle,CameraStyle,PauseStyle,
					ResumeStyle,RestartStyle,MainMenuStyle,
					LevelsStyle,Vehicles_Style,NextStyle;
	
	//Dialogs rect
	private Rect PauseDialogRect,TimerBGRect, LevelFailedDialogRect,MainMenuRect,
				 CameraRect,PauseRect,ResumeRect,RestartRect,VehiclesRect;
	
	//Dialogs image texture
	public Texture2D PauseDialogTexture,TimerBG, LevelFailedDialogTexture, LevelCompletedDialogTexture;
	public Texture2D steeringTexture;
	public Texture ParkingToggleBtn, ReverseToggleBtn;
	
	/*ParkArea*/
	private GameObject mParkArea;
	
	/*Is level Completed*/
	private bool IS_Level_Completed;
	
	/*is time end*/
	private bool IsTimeEnd;
	
	/*bool check ads status*/
	private bool isDeathAds= true;
	
	public static bool BrakeButtonPressed;
	// Audio Clips
	public AudioSource mAudioSource;// Idel And Racing Audio Files
	private AudioClip mRaceAudioClip,mCrashAudioClip;
	
	public Texture ForwardButtonNormalText,ForwardButtonActiveText,BrakeButtonNormalText,BrakeButtonActiveText;
	
	/// <summary>
	/// Static throttle factor multiplied into motor torque each Update, while brakevaue below is
	/// applied as brakeTorque unchanged; being static, both are shared by every instance and keep
	/// their value across scene loads.
	/// </summary>
	public static float simplevaue = 0f;
	public static float brakevaue = 0f;

	private bool doWindow0;
	
	public IEnumerator WaitAndPrint(float waitTime) {
	    yield return new WaitForSeconds(waitTime);
	    print("WaitAndPrint " + Time.time);
	}
	
	// Use this for initialization
	public virtual void  Start (){
		// One interstitial per level start; the pause, crash and completed dialogs show their own
		// through the ad flags.
		AdsManager.ShowAdmobInterstitial();
		isPauseAds = true;
		iscompleteAds  = true;
		// Screen size is read once here, so every rectangle below is fixed for the level even if
		// the resolution changes later.
		h = Screen.height;
		w = Screen.width;
		
		mCurrentLevel = Application.loadedLevel;
		
		// Time.timeScale survives a scene load, and every dialog leaves it at 0, so it is reset
		// before the level starts.
		Time.timeScale = 1.0f;
		
		IsPaused = false; IsCrashed = false; IS_Level_Completed = false; IsTimeEnd = false;
		
		adjustTimeWithLevels();
		
		CurrentView = CameraViews.Normal;
		
		CameraStyle.normal.background = Resources.Load<Texture2D>("camera-normal");
		CameraStyle.hover.background = Resources.Load<Texture2D>("camera-hover");
		
		PauseDialogTexture = Resources.Load<Texture2D>("paused_dialougbox");
		TimerBG = Resources.Load<Texture2D>("Timer_Background");
		LevelFailedDialogTexture = Resources.Load<Texture2D>("level-failed-dialog");
		LevelCompletedDialogTexture = Resources.Load<Texture2D>("level_completed_dialougbox");
		steeringTexture = Resources.Load<Texture2D>("Steering");
		
		BrakeButtonNormalText = Resources.Load<Texture2D>("brakes-off");
		BrakeButtonActiveText = Resources.Load<Texture2D>("brakes-on");
		
		ForwardButtonNormalText = Resources.Load<Texture2D>("race-off");
		ForwardButtonActiveText = Resources.Load<Texture2D>("race-on");
		
		ParkingToggleBtn = Resources.Load<Texture2D>("parking");
		ReverseToggleBtn = Resources.Load<Texture2D>("reverse");
		
		PauseStyle.normal.background = Resources.Load<Texture2D>("pause-btn-normal");
		PauseStyle.hover.background = Resources.Load<Texture2D>("pause-btn-hover");
		
		ResumeStyle.normal.background = Resources.Load<Texture2D>("resume-btn-normal");
		ResumeStyle.hover.background = Resources.Load<Texture2D>("resume-btn-hover");

		RestartStyle.normal.background = Resources.Load<Texture2D>("restart-btn-normal");
		RestartStyle.hover.background = Resources.Load<Texture2D>("restart-btn-hover");

		LevelsStyle.normal.background = Resources.Load<Texture2D>("menu-btn-normal");
		LevelsStyle.hover.background = Resources.Load<Texture2D>("menu-btn-hover");

		MainMenuStyle.normal.background = Resources.Load<Texture2D>("menu-btn-normal");
		MainMenuStyle.hover.background = Resources.Load<Texture2D>("menu-btn-hover");
		
		Vehicles_Style.normal.background = Resources.Load<Texture2D>("vehicle-btn-normal");
		Vehicles_Style.hover.background = Resources.Load<Texture2D>("vehicle-btn-hover");
		
		NextStyle.normal.background = Resources.Load<Texture2D>("next_btn_hover");
		NextStyle.hover.background = Resources.Load<Texture2D>("next_btn_hover");
		
		// Rectangles are fractions of the screen: on 1280x720 the forward button starts at x 1152,
		// y 468 and is 102 by 216 pixels.
		btnForwardRect = new Rect(w*0.9F, h*0.65F, w*0.08F, h*0.3F);
		
		PauseDialogRect = new Rect(w*0.15F, h*0.12F, w*0.7F, h*0.8F);
		TimerBGRect = new Rect(w*0.025F, h*0.1F, w*0.12F, h*0.13F);
		LevelFailedDialogRect = new Rect(w*0.15F, h*0.12F, w*0.7F, h*0.8F);
		CameraRect = new Rect(w*0.022F, h*0.25F, w*0.07F, h*0.08F);
		// Width and height both use w, so the pause button is square: 128 by 128 pixels on a
		// 1280-wide screen.
		PauseRect = new Rect(w*0.88F, h*0.06F, w*0.1F, w*0.1F);
		ResumeRect = new Rect(w*0.36F, h*0.34F, w*0.28F, h*0.16F);
		RestartRect = new Rect(w*0.36F, h*0.52F, w*0.28F, h*0.16F);
		MainMenuRect = new Rect(w*0.36F, h*0.70F, w*0.28F, h*0.16F);
		VehiclesRect = new Rect(w*0.38F, h*0.67F, w*0.28F, h*0.16F);
		
		
		
		btnBackwardRect = new Rect(0.62f*w, 0.84f*h, 0.14f*w, 0.1f*h);
		
		tglbtnParkingRect = new Rect(0.92f*w, 0.30f*h, 0.05f*w, 0.25f*h);

		
		btnBrakeRect = new Rect(w*0.73F, h*0.77F, w*0.12F, w*0.12F);
		
		mParkTimerStyle.fontSize = 25;
		mParkTimerStyle.fontStyle = FontStyle.Bold;
		mParkTimerStyle.normal.textColor = Color.yellow;
		mParkTimerStyle.alignment = TextAnchor.MiddleCenter;
		
		textstyle.fontSize = 25;
		textstyle.fontStyle = FontStyle.Bold;
		textstyle.normal.textColor = Color.yellow;
		textstyle.alignment = TextAnchor.MiddleCenter;
		
		mParkArea = GameObject.Find("parkarea");
		
		// Only the y of the existing centre of mass changes; the truck gets -3.5, every other name
		// -0.5, so the first and last branches give the same result.
		if(gameObject.name.Equals("Model_Misc_Bulldozer")){
			float yCenter = -.5f;
			Vector3 cMass = this.rigidbody.centerOfMass;
			cMass.y = yCenter;
			this.rigidbody.centerOfMass = cMass;
		}else if(gameObject.name.Equals("DosserTruck")){
			float yCenter = -3.5f;
			Vector3 cMass = this.rigidbody.centerOfMass;
			cMass.y = yCenter;
			this.rigidbody.centerOfMass = cMass;
		}else{
			float yCenter = -.5f;
			Vector3 cMass = this.rigidbody.centerOfMass;
			cMass.y = yCenter;
			this.rigidbody.centerOfMass = cMass;
		}
		
		mCrashAudioClip = Resources.Load<AudioClip>("crash");
		StartCoroutine(WaitAndPrint(2.0f));
		if (! MainMenu.Is_sound_mute){
		}//end of sound
	}

	/// <summary>
	/// Gives levels 1 to 9 their time limit, from 120 s for levels 1 and 2 up to 330 s for level 9;
	/// any other build index leaves timer at its serialized value.
	/// </summary>
	public virtual  void  adjustTimeWithLevels (){
		int level = Application.loadedLevel;
		if(level == 1){
			timer = Time.time + 120;
		}else if(level == 2){
			timer = Time.time + 120;
		}else if(level == 3){
			timer = Time.time + 150;
		}else if(level == 4){
			timer = Time.time + 180;
		}else if(level == 5){
			timer = Time.time + 210;
		}else if(level == 6){
			timer = Time.time + 240;
		}else if(level == 7){
			timer = Time.time + 270;
		}else if(level == 8){
			timer = Time.time + 300;
		}else if(level == 9){
			timer = Time.time + 330;
		}
	}
	
	// Update is called once per frame
	public virtual  void  Update (){
		// Without this guard, progress would be incremented on every frame the car stays in the
		// area. The completed dialog requests its own ad.
		if(!IS_Level_Completed){
			checkCarParkAtPosition();	
		}
		
		// Drag grows with speed: 25 units/s gives drag 0.5, a standing car gets 0.
		this.rigidbody.drag = this.rigidbody.velocity.magnitude / 50; // to handle dragging the car to last for few seconds
		
		// Averages both front wheels, then scales by the current gear: wheels at 400 and 600 rpm
		// with ratio 3 give 1500.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2 * GearRatio[CurrentGear];
		ShiftGears();
		// Pitch runs from 1 at rest to at most 2: 1500 of 3000 RPM gives 1.5.
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
		if ( audio.pitch > 2.0f )
			audio.pitch = 2.0f;
		
		// Lower ratios give more torque: 100 / 2 * 1 = 50 for full throttle in a gear of ratio 2.
		FrontLeftWheel.motorTorque = EngineTorque/GearRatio[CurrentGear]*simplevaue;
		FrontRightWheel.motorTorque = EngineTorque/GearRatio[CurrentGear]*simplevaue;
		FrontLeftWheel.brakeTorque  = brakevaue;
		FrontRightWheel.brakeTorque = brakevaue;
		// Steering is linear in xAxis, so xAxis 1 turns both front wheels 10 degrees.
		FrontLeftWheel.steerAngle = 10* xAxis;
		FrontRightWheel.steerAngle = 10* xAxis;
		
		// touches
		// Each frame every tracker is cleaned first, and only fingers still reported in
		// Input.touches mark theirs dirty again. Any tracker left non-dirty belongs to a lifted
		// finger and is ended below.
		foreach ( TouchTracker tracker in trackers )
			tracker.Clean();
		
		
		// A finger with no tracker, or whose tracker was nulled by EndTracking, starts a new one
		// through BeginTracking.
		foreach ( Touch touch in Input.touches ){
			TouchTracker t = trackerLookup[touch.fingerId] as TouchTracker;
			
			if ( t != null )
				t.Update(touch);
			else
				BeginTracking(touch);
		}
		
		// Collect all non-dirty tracks, and end them
		ArrayList eachNonDirtyTrackers = new ArrayList();
		
		// Trackers are gathered into a second list first because EndTracking removes from
		// trackers, and removing from an ArrayList while it is being enumerated throws.
		foreach ( TouchTracker tracker in trackers ) {
			if ( !tracker.isDirty ){
				eachNonDirtyTrackers.Add(tracker);
			}
		}
		
		foreach ( TouchTracker tracker in eachNonDirtyTrackers ){
			EndTracking(tracker);
		}
			
		
		// escape key check. It is ignored on the completed dialog, where the car still stands in
		// the park area and would complete the level again. Closing a dialog lets time run again.
		if ( Input.GetKeyDown(KeyCode.Escape) && !IS_Level_Completed ) {
			IsCrashed = false;
			IsPaused = !IsPaused;
			Time.timeScale = 1.0f;
		}
	}
	
	public virtual  void  UpdatetHightestLevelAchived (){
		highest_level_achieved =	PlayerPrefs.GetInt("HighestLevelAchieved");
			
		// The stored level is capped at 6, and only a level past it raises it. A missing key reads
		// as 0, so the first completion stores 1.
		if(highest_level_achieved < 6 && highest_level_achieved < mCurrentLevel){
			PlayerPrefs.SetInt("HighestLevelAchieved", highest_level_achieved+1);
		}
		
		highest_level_achieved =	PlayerPrefs.GetInt("HighestLevelAchieved"); 
		
		print ("highest_level_achieved   : " + PlayerPrefs.GetInt("HighestLevelAchieved"));
	}
	
	
	/// <summary>
	/// The park area is a square of 6 units on x and z centred on the "parkarea" object; height is
	/// ignored, and the object must exist or this throws every frame.
	/// </summary>
	public virtual  void  checkCarParkAtPosition (){
		float parkRadius = 3.0f;
		
		if ((this.transform.position.x > (mParkArea.transform.position.x + parkRadius)) || (this.transform.position.x < (mParkArea.transform.position.x - parkRadius)) ||
		    (this.transform.position.z > (mParkArea.transform.position.z + parkRadius)) || (this.transform.position.z < (mParkArea.transform.position.z - parkRadius))) {}
		else {
			print ("Level Completed ");
			
			UpdatetHightestLevelAchived();

			IS_Level_Completed = true;
		}
	}
	
	public virtual  void  OnCollisionEnter ( Collision col  ){
		foreach (ContactPoint contact in col.contacts) {
			if( contact.otherCollider.tag.Equals("SideCollider")){
			}
		}
	}
	
	/// <summary>
	/// Runs inside OnGUI, which can be called several times a frame. Time.time is scaled, so time
	/// spent paused at timeScale 0 does not count down.
	/// </summary>
	public virtual  void  ParkTimer (){
		
		// With 125 s left, minutes is 2 and seconds 5, and the branch below pads it to "2:05".
		timeLeft = (int)(timer - Time.time);
		minutes = timeLeft/60;
		seconds = timeLeft%60;
		
		GUI.DrawTexture (TimerBGRect, TimerBG);
		
		if(seconds < 10){
			GUI.Box (new Rect(w*0.01f, h*0.105f, w*0.14F, h*0.1F), minutes + ":0" + seconds, mParkTimerStyle);
		}else{
			GUI.Box (new Rect(w*0.01f, h*0.105f, w*0.14f, h*0.1f), minutes + ":" + seconds, mParkTimerStyle);
		}
		// Integer division truncates toward zero, so at -5 s minutes is 0 and seconds -5; the
		// level fails once the remaining time reaches 0 or less.
		if(seconds<=0 && minutes <= 0){
			print ("shorttttttttttttttttttttt");
			IsCrashed = true;
		}
	}
	

	
	/// <summary>
	/// Pause takes priority over crash, but the completed dialog is drawn whenever the level is
	/// completed, even alongside one of them. Each ad flag lets its dialog request just one
	/// interstitial although OnGUI repeats every frame.
	/// </summary>
	public virtual  void  OnGUI (){
		if (IsCrashed || IsPaused || IS_Level_Completed){
			// Touch steering is switched off while any dialog is open and switched back on in the
			// else branch.
			GetComponent<tuchsteering>().enabled = false;
			
			if (IsPaused){
				if(isPauseAds){
					AdsManager.ShowAdmobInterstitial();
					isPauseAds = false;
				}
				showPauseDialog();
			}else if (IsCrashed){
				if(isDeathAds){
					AdsManager.ShowAdmobInterstitial();
					isDeathAds = false;
				}				
				showCrashDialog();
			}
			
			if (IS_Level_Completed){
				
				if(iscompleteAds){
					AdsManager.ShowAdmobInterstitial();
					iscompleteAds = false;
				}
				
				showLevelCompletedDialog();
			}
		}else {
			
			GetComponent<tuchsteering>().enabled = true;
			ParkTimer();
			
			
			if(showText == 1)
				GUI.Label (new Rect(w*0.15F, h*0.12F, w*0.7F, h*0.8F), "WARNING!!!", textstyle);
			
			
			if (ForwardButtonPressed)
				GUI.DrawTexture(btnForwardRect, ForwardButtonActiveText);
			else
				GUI.DrawTexture(btnForwardRect, ForwardButtonNormalText);
			
			if (isParkingGear) 
				GUI.DrawTexture (tglbtnParkingRect, ParkingToggleBtn);	
			else 
				GUI.DrawTexture (tglbtnParkingRect, ReverseToggleBtn);	
			
			if (BrakeButtonPressed) 
				GUI.DrawTexture (btnBrakeRect, BrakeButtonActiveText);
			else 
				GUI.DrawTexture(btnBrakeRect, BrakeButtonNormalText);
			
			if (GUI.Button (CameraRect, "", CameraStyle)){
				setCameraView();
			}
			
			if(GUI.Button(PauseRect, "", PauseStyle)){
				IsPaused = true;
			}
		}
	}
	
	/// <summary>
	/// Resume and Restart re-arm isPauseAds so the next pause shows an ad again.
	/// </summary>
	public virtual  void  showPauseDialog (){
		GUI.DrawTexture(PauseDialogRect, PauseDialogTexture);
		if(GUI.Button(ResumeRect, "", ResumeStyle)){
			IsPaused = false;
			isPauseAds = true;
		}
		if(GUI.Button(RestartRect, "", RestartStyle)){
			IsPaused = false;
			isPauseAds = true;
			Application.LoadLevel(Application.loadedLevelName);
		}
		if(GUI.Button(MainMenuRect, "", MainMenuStyle)){
			IsPaused = false;
			isPauseAds = true;
			AdsManager.bannerView.Show();
			
			Application.LoadLevel("main-menu");
		}
		
		// Set on every GUI pass, so the game stays frozen while the dialog is open and resumes the
		// pass after Resume clears IsPaused.
		if(IsPaused)
			Time.timeScale = 0.0f;
		else
			Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// The crash dialog clears IsCrashed before loading a scene; isDeathAds is not re-armed here.
	/// </summary>
	public virtual  void  showCrashDialog (){
		GUI.DrawTexture(LevelFailedDialogRect, LevelFailedDialogTexture);
		
		if(GUI.Button(new Rect(w*0.36f, h*0.34f, w*0.28f, h*0.16f), "", RestartStyle)){
			IsCrashed = false;
			Application.LoadLevel(Application.loadedLevelName);
		}
		if(GUI.Button(new Rect(w*0.36f, h*0.52f, w*0.28f, h*0.16f), "", Vehicles_Style)){
			IsCrashed = false;
			Application.LoadLevel("vehicles");
		}
		if(GUI.Button (MainMenuRect, "", MainMenuStyle)){
			IsCrashed = false;
			AdsManager.bannerView.Show();
			
			Application.LoadLevel("main-menu");
		}
		if(IsCrashed)
			Time.timeScale = 0.0f;
		else
			Time.timeScale = 1.0f;
	}
	
	public virtual  void  showLevelCompletedDialog (){
		GUI.DrawTexture(LevelFailedDialogRect, LevelCompletedDialogTexture);
		
		if(GUI.Button(new Rect(w*0.36f, h*0.34f, w*0.28f, h*0.16f), "", NextStyle)){
			iscompleteAds = true;
			// Loads the next build index, so level scenes must sit in build order.
			Application.LoadLevel(mCurrentLevel+1);
		}
		if(GUI.Button(new Rect(w*0.36f, h*0.52f, w*0.28f, h*0.16f), "", RestartStyle)){
			iscompleteAds = true;
			Application.LoadLevel(Application.loadedLevelName);
		}
		if(GUI.Button (MainMenuRect, "", MainMenuStyle)){
			iscompleteAds = true;
			AdsManager.bannerView.Show();
			
			Application.LoadLevel("main-menu");
		}
			
		// IS_Level_Completed is never cleared here, so time stays frozen until another scene loads
		// and its Start resets timeScale.
		if(IS_Level_Completed)
			Time.timeScale = 0.0f;
		else
			Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Cycles Normal, TopView, FrontView and back to Normal; a child named "Main Camera" with a
	/// SmoothFollow component must exist.
	/// </summary>
	public virtual  void  setCameraView (){
		if (CurrentView == CameraViews.Normal){
			transform.FindChild("Main Camera").transform.position = transform.position;
			transform.FindChild("Main Camera").transform.rotation = Quaternion.identity;
			transform.FindChild("Main Camera").transform.rotation = transform.rotation;
			
			// Pitching 90 degrees from the car's rotation points the camera straight down; it is
			// then lifted 40 and moved 6 forward along the car's own axes.
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(90, 0, 0));
			
			transform.FindChild("Main Camera").transform.position = transform.FindChild("Main Camera").transform.position  + transform.up*40;
			transform.FindChild("Main Camera").transform.position = transform.FindChild("Main Camera").transform.position  +transform.forward*6;
							
			CurrentView = CameraViews.TopView;
			
			// SmoothFollow is turned off so it does not pull the camera back; it stays off through
			// FrontView.
			transform.FindChild("Main Camera").GetComponent<SmoothFollow>().enabled = false;
		}else if (CurrentView == CameraViews.TopView){
			transform.FindChild("Main Camera").transform.position = transform.position;
			transform.FindChild("Main Camera").transform.rotation = Quaternion.identity;
			
			transform.FindChild("Main Camera").transform.rotation = transform.rotation;
			// The extra 180-degree yaw turns the camera to face back toward the car after it moves
			// 30 ahead and 26 up.
			transform.FindChild("Main Camera").transform.Rotate(new Vector3(40, 180, 0));
			
			transform.FindChild("Main Camera").transform.position = transform.FindChild("Main Camera").transform.position  +transform.forward*30;
			transform.FindChild("Main Camera").transform.position = transform.FindChild("Main Camera").transform.position  + transform.up*26;
			
			CurrentView = CameraViews.FrontView;
		}else if (CurrentView == CameraViews.FrontView){
			CurrentView = CameraViews.Normal;
			// Normal view just hands the camera back to SmoothFollow, which repositions it.
			transform.FindChild("Main Camera").GetComponent<SmoothFollow>().enabled = true;
		}
	}
	/// <summary>
	/// Shows the WARNING label for one scaled second; OnGUI draws it while showText is 1.
	/// </summary>
	public IEnumerator  showtext (){
		showText = 1;
		yield return new WaitForSeconds(1);
		showText = 0;
	}
	
	public virtual  void  OnTriggerEnter ( Collider col  ){
		if (! MainMenu.Is_sound_mute){
			// Every trigger hit stops the looping engine sound and plays the crash clip unless
			// sound is muted; the loop stays off afterwards.
			audio.Stop();
			this.audio.loop = false;
			gameObject.audio.PlayOneShot(mCrashAudioClip);
		}
		
		
		// A "positions" trigger stores the car's position as the respawn point used by "env" hits.
		if ( col.tag == "positions" ){
			print("yahoooooooooooo");
			
			temp = this.transform.position;
			
			temp1=  temp ;
			
			print(temp1);
		}
		
	
		
		// With ii starting at 0, hits at ii 0 to 3 move the car back, four in all; after that any
		// trigger, whatever its tag, fails the level. Without a prior "positions" hit, temp1 still
		// holds its serialized value.
		if (ii <=3){
			if ( col.tag == "env" ){
			
			StartCoroutine(showtext());
			this.transform.position =temp1;
			ii +=1;
			}
		
		}else{
			IsCrashed = true;
		}

		print ("Crashed");
		print ("Collision " + col.gameObject.name);
	}
	
	/// <summary>
	/// Only the front-left wheel is used for choosing, while EngineRPM averages both wheels; if no
	/// gear fits, the current one is kept.
	/// </summary>
	public virtual  void  ShiftGears (){
		if ( EngineRPM >= MaxEngineRPM ) {
			
			int AppropriateGear = CurrentGear;
			
			// Takes the lowest index whose RPM stays under the maximum: ratios [4, 2, 1] at 800
			// rpm with a 3000 maximum give 3200, then 1600, so gear 1.
			for ( int i = 0; i < GearRatio.Length; ++i ) {
				if ( FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		if ( EngineRPM <= MinEngineRPM ) {
			
			int AppropriateGear  = CurrentGear;
			
			// Scans from the highest index down for the first gear whose RPM rises above the
			// minimum.
			for ( int j = GearRatio.Length-1; j >= 0 ; --j ) {
				if ( FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) {
					AppropriateGear = j;
					
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		} 
	}

	/*Touches*/
	
	public virtual  TouchTracker  BeginTracking ( Touch touch   ){
		// Registers the new tracker in both collections so later frames find it by fingerId and
		// the cleanup loop can end it.
		TouchTracker tracker = new TouchTracker(touch, this);
		
		trackers.Add(tracker);
		trackerLookup[touch.fingerId] = tracker;
		
		return tracker;
	}
	
	public virtual  void  EndTracking ( TouchTracker tracker   ){
		
		tracker.End ();
		trackers.Remove(tracker);
		// The entry is set to null rather than removed; the Hashtable indexer yields null either
		// way, so a reused fingerId starts a fresh tracker.
		trackerLookup[tracker.fingerId] = null;
	}
}
