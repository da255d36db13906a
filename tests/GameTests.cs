/*
 * Drives the car scripts through Program.Build, which makes a fresh scene, and through Host.Frame.
 * Before each frame the tests set touches, keys, wheel rpm, velocity and positions. Afterwards
 * they read the car's fields, PlayerPrefs, Application.requested, the ad counters and the lines
 * drawn into Host.screen during the last frame. Much of the game state lives in static fields, so
 * the constructor resets them and test parallelization is turned off. Host.Clear leaves the clock
 * alone, so Time.time carries on from one test to the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the car does, through the example's scene run by the engine stand-in's frames.
// Screen points are given as the GUI has them (origin top-left) on the example's 1280x720 screen.
public class GameTests {
	PlayerCar_Script car;

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test and undoes the
	/// static state that the previous test left.
	/// </summary>
	public GameTests (){
		PlayerCar_Script.isParkingGear = true;
		PlayerCar_Script.simplevaue = PlayerCar_Script.brakevaue = PlayerCar_Script.xAxis = 0;
		PlayerCar_Script.BrakeButtonPressed = false;
		MainMenu.Is_sound_mute = false;
		AdsManager.interstitialsShown = 0;
		AdsManager.bannerView.shown = false;
		car = Program.Build();
	}

	static Touch Finger ( int id, float x, float y, TouchPhase phase = TouchPhase.Stationary ){
		// Tests give GUI points (origin top-left); this flips y against Screen.height, which Build
		// set to 720. Example: y 640 becomes 80.
		return new Touch { fingerId = id, position = new Vector2(x, Screen.height - y), phase = phase };
	}

	static void Frames ( int count, params Touch[] touches ){
		for (int i = 0; i < count; i++){
			// The touches must be set again each frame because Host.Frame empties Input.touches at
			// its end.
			Input.touches = touches;
			Host.Frame();
		}
	}

	/// <summary>
	/// The stub's GUI.Button fires on a Began touch. The second, empty frame lets the tapped dialog
	/// or button show its result before the next step.
	/// </summary>
	static void Tap ( float x, float y ){
		Frames(1, Finger(0, x, y, TouchPhase.Began));
		Frames(1);
	}

	static bool Shown ( string what ){
		// This checks only the current frame's lines, by prefix, so a texture shown in an earlier
		// frame does not count.
		return Host.screen.Any(line => line.StartsWith(what));
	}

	static void Near ( Vector3 expected, Vector3 actual ){
		Assert.True((expected - actual).magnitude < 0.001f, "at " + actual);
	}

	void Trigger ( string tag ){
		Program.Trigger(car, tag);
	}

	static StringWriter Capture (){
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		return output;
	}

	[Fact]
	public void LevelStartSetsTheCountdownArtCentreOfMassAndAd (){
		car = Program.Build(3);
		// Start runs in the first frame. That is why the DosserTruck rename below comes before
		// Frames(1), so Start already sees the new name.
		Frames(1);
		Assert.True(Shown("box \"2:30\""));
		foreach (FieldInfo field in typeof(PlayerCar_Script).GetFields()){
			if (typeof(Texture).IsAssignableFrom(field.FieldType))
				Assert.NotNull(field.GetValue(car));
			if (field.FieldType == typeof(GUIStyle) && field.Name != "mParkTimerStyle" && field.Name != "textstyle")
				Assert.NotNull(((GUIStyle)field.GetValue(car)).normal.background);
		}
		Assert.Equal(-0.5f, car.rigidbody.centerOfMass.y);
		Assert.Equal(1, AdsManager.interstitialsShown);

		car = Program.Build();
		car.gameObject.name = "DosserTruck";
		Frames(1);
		Assert.Equal(-3.5f, car.rigidbody.centerOfMass.y);
	}

	[Fact]
	public void TouchButtonsDriveBrakeAndToggleTheGear (){
		Frames(2, Finger(0, 850, 640, TouchPhase.Began));
		Assert.True(car.BackwardButtonPressed);
		// The expected torque is -100 divided by 4.31, the first gear ratio that Program.Build
		// gives the car.
		Assert.Equal(-100 / 4.31f, car.FrontLeftWheel.motorTorque, 3);
		Frames(2, Finger(0, 1203, 576, TouchPhase.Moved));
		Assert.False(car.BackwardButtonPressed);
		Assert.Equal(100 / 4.31f, car.FrontLeftWheel.motorTorque, 3);
		Assert.True(Shown("texture race-on"));
		Frames(2, Finger(0, 640, 200, TouchPhase.Moved));
		Assert.Equal(0, car.FrontLeftWheel.motorTorque);
		Assert.True(Shown("texture race-off"));

		Frames(1);
		Frames(5, Finger(1, 1210, 306, TouchPhase.Began));
		Assert.False(PlayerCar_Script.isParkingGear);
		Frames(2, Finger(0, 1203, 576), Finger(2, 1011, 631));
		Assert.True(Shown("texture reverse"));
		Assert.Equal(-100 / 4.31f, car.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(100, car.FrontLeftWheel.brakeTorque);
		Assert.True(Shown("texture brakes-on"));
		Frames(2);
		Assert.Equal(0, car.FrontLeftWheel.motorTorque);
		Assert.Equal(0, car.FrontLeftWheel.brakeTorque);
		Assert.True(Shown("texture brakes-off"));
	}

	[Fact]
	public void ATouchOnNoButtonChangesNothing (){
		Frames(3, Finger(0, 640, 200, TouchPhase.Began));
		Assert.Equal(0, car.FrontLeftWheel.motorTorque);
		Assert.Equal(0, car.FrontLeftWheel.brakeTorque);
		Assert.Equal(0, car.FrontLeftWheel.steerAngle);
		Assert.True(PlayerCar_Script.isParkingGear);
		Assert.False(car.ForwardButtonPressed || car.BackwardButtonPressed || PlayerCar_Script.BrakeButtonPressed);
	}

	[Fact]
	public void DraggingTheWheelSteersWithinTheLimitAndItTurnsBack (){
		// The four points sit 120 pixels above, right of, below and left of the wheel's centre.
		// Start gives the wheel the rect (38.4, 442.4, 256, 256), so its centre is (166.4, 570.4).
		// Each step to the next point is a quarter turn clockwise on the screen.
		float[][] round = { new float[] { 166, 450 }, new float[] { 286, 570 }, new float[] { 166, 690 }, new float[] { 46, 570 } };
		Frames(1, Finger(0, 166, 450, TouchPhase.Began));
		Frames(2, Finger(0, 286, 570, TouchPhase.Moved));
		// From the top point to the right point the angle goes from about -90.2 to -0.2 degrees,
		// so the wheel turns by about 90.
		Assert.Equal(90, car.wheelAngle, 2);
		Assert.Equal(10 * car.wheelAngle / car.maximumAngle, car.FrontLeftWheel.steerAngle, 3);
		Assert.True(Shown("texture Steering at (38, 442, 256, 256) turned 90.0"));
		Frames(1, Finger(0, 166, 450, TouchPhase.Moved));
		Frames(2, Finger(0, 46, 570, TouchPhase.Moved));
		// The -1.8 is 10 × -90 / maximumAngle, so this expectation takes maximumAngle as 500.
		Assert.Equal(-1.8f, car.FrontLeftWheel.steerAngle, 1);

		// Twelve quarter turns reach 990 degrees from the left point, well past the clamp. That
		// leaves the wheel at 500, and the steer at 10.
		for (int i = 0; i < 12; i++)
			Frames(1, Finger(0, round[i % 4][0], round[i % 4][1], TouchPhase.Moved));
		Frames(1, Finger(0, 166, 450));
		Assert.Equal(10, car.FrontLeftWheel.steerAngle, 3);
		// Without a finger the wheel moves back to 0; the 100 frames take 2 s.
		Frames(100);
		Assert.Equal(0, car.FrontLeftWheel.steerAngle);
		Assert.True(Shown("texture Steering at (38, 442, 256, 256)"));
	}

	[Fact]
	public void TheWheelIsOffWhileThePauseDialogShows (){
		// This is the tap that PauseFreezesTime... shows to open the pause dialog.
		Tap(1190, 107);
		Frames(1, Finger(0, 166, 450, TouchPhase.Began));
		Frames(2, Finger(0, 286, 570, TouchPhase.Moved));
		Assert.Equal(0, car.FrontLeftWheel.steerAngle);
		Assert.False(Shown("texture Steering"));
	}

	[Fact]
	public void TheEngineShiftsGearsAndSetsPitchAndDrag (){
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 1000;
		Frames(1);
		Assert.Equal(1, car.CurrentGear);
		Assert.Equal(2, car.audio.pitch);
		Frames(1);
		// On the second frame the expected pitch uses 2.71, the second gear ratio.
		Assert.Equal(1 + 1000 * 2.71f / 3000, car.audio.pitch, 3);
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 300;
		Frames(1);
		Assert.Equal(0, car.CurrentGear);
		car.rigidbody.velocity = new Vector3(0, 0, 25);
		Frames(1);
		Assert.Equal(0.5f, car.rigidbody.drag, 3);
	}

	[Fact]
	public void TheCountdownShowsMinutesAndSecondsAndFailsTheLevelAtZero (){
		// The 2750 frames of 0.02 s are 55 s. The further 3255 frames bring the total to 6005
		// frames, which is 120.1 s.
		Frames(2750);
		Assert.True(Shown("box \"1:05\""));
		Assert.False(Shown("texture level-failed-dialog"));
		Frames(3255);
		Assert.True(Shown("texture level-failed-dialog"));
	}

	[Fact]
	public void ParkingInTheAreaCompletesTheLevelAndRaisesTheHighestLevelUpToSix (){
		PlayerPrefs.SetInt("HighestLevelAchieved", 0);
		// The park area is at (0, 0, 30). The first spot is 3.1 off in x; the second is 2.9 off in
		// x and in z.
		car.transform.position = new Vector3(3.1f, 0, 30);
		Frames(2);
		Assert.False(Shown("texture level_completed_dialougbox"));
		car.transform.position = new Vector3(2.9f, 0, 27.1f);
		Frames(1);
		Assert.True(Shown("texture level_completed_dialougbox"));
		Assert.Equal(1, PlayerPrefs.GetInt("HighestLevelAchieved"));
		Input.keysDown.Add(KeyCode.Escape);
		Frames(3);
		Assert.True(Shown("texture level_completed_dialougbox"));
		Assert.Equal(1, PlayerPrefs.GetInt("HighestLevelAchieved"));
		// One interstitial comes at level start, as the first test shows, and one comes with the
		// completed dialog.
		Assert.Equal(2, AdsManager.interstitialsShown);

		// A replayed level leaves the highest as it is, and the highest stays at 6.
		foreach (int[] c in new int[][] { new int[] { 3, 2 }, new int[] { 6, 7 } }){
			PlayerPrefs.SetInt("HighestLevelAchieved", c[0]);
			car = Program.Build(c[1]);
			car.transform.position = new Vector3(0, 0, 30);
			Frames(1);
			Assert.Equal(c[0], PlayerPrefs.GetInt("HighestLevelAchieved"));
		}
	}

	[Fact]
	public void PauseFreezesTimeAndItsButtonsResumeRestartOrLeave (){
		Tap(1190, 107);
		float frozen = Time.time;
		Frames(10);
		Assert.Equal(frozen, Time.time);
		Assert.True(Shown("texture paused_dialougbox"));
		Tap(640, 300);
		Assert.True(Time.time > frozen);
		Assert.False(Shown("texture paused_dialougbox"));

		Input.keysDown.Add(KeyCode.Escape);
		Frames(1);
		Assert.True(Shown("texture paused_dialougbox"));
		frozen = Time.time;
		Input.keysDown.Add(KeyCode.Escape);
		Frames(2);
		Assert.True(Time.time > frozen);
		Assert.False(Shown("texture paused_dialougbox"));
		Input.keysDown.Add(KeyCode.Escape);
		Frames(1);
		Tap(640, 430);
		// Only the request is recorded; the test reads Application.requested directly and never
		// loads a scene.
		Assert.Equal("level1", Application.requested);
		Tap(1190, 107);
		Tap(640, 560);
		Assert.Equal("main-menu", Application.requested);
		Assert.True(AdsManager.bannerView.shown);
	}

	[Fact]
	public void FailedAndCompletedDialogButtonsAskForTheirScenes (){
		// Each case gives the failed or completed dialog, the button's GUI y, and the expected
		// request. Five env crashes fail the level, and parking completes it.
		object[][] cases = { new object[] { true, 300, "level1" }, new object[] { true, 430, "vehicles" }, new object[] { true, 560, "main-menu" },
			new object[] { false, 300, 2 }, new object[] { false, 430, "level1" }, new object[] { false, 560, "main-menu" } };
		foreach (object[] c in cases){
			car = Program.Build();
			Frames(1);
			if ((bool)c[0])
				for (int i = 0; i < 5; i++) Trigger("env");
			else
				car.transform.position = new Vector3(0, 0, 30);
			Frames(1);
			Tap(640, (int)c[1]);
			Assert.Equal(c[2], Application.requested);
		}
	}

	[Fact]
	public void TheCameraButtonGoesTopFrontAndBackToNormal (){
		Transform camera = car.transform.FindChild("Main Camera");
		SmoothFollow follow = camera.GetComponent<SmoothFollow>();
		// This frame runs Start before the first tap.
		Frames(1);
		Tap(73, 209);
		Near(new Vector3(0, 40, 6), camera.position);
		Near(new Vector3(0, -1, 0), camera.forward);
		Assert.False(follow.enabled);
		Tap(73, 209);
		Near(new Vector3(0, 26, 30), camera.position);
		Assert.True(camera.forward.z < 0);
		Assert.False(follow.enabled);
		Tap(73, 209);
		Assert.True(follow.enabled);
		// With follow on and the car at the origin, SmoothFollow puts the camera at (0, 0, 0) -
		// (0, 0, 1) × 10 + (0, 5, 0), which is (0, 5, -10).
		Near(new Vector3(0, 5, -10), camera.position);
	}

	[Fact]
	public void CheckpointsRespawnTheCarFourTimesThenTheNextCrashFails (){
		StringWriter output = Capture();
		Frames(1);
		car.transform.position = new Vector3(5, 0, 5);
		Trigger("positions");
		car.transform.position = new Vector3(9, 0, 9);
		Trigger("env");
		// After 47 frames the car is expected back at (5, 0, 5), the position it had at the
		// positions trigger, and not where it crashed.
		Frames(47);
		Near(new Vector3(5, 0, 5), car.transform.position);
		Assert.True(Shown("label \"WARNING!!!\""));
		Assert.Contains("sound crash", output.ToString());
		Assert.False(car.audio.loop);
		Frames(3);
		Assert.False(Shown("label \"WARNING!!!\""));
		// These three env triggers make four crashes in all. The failed dialog is expected only
		// after the trigger that follows.
		for (int i = 0; i < 3; i++) Trigger("env");
		Frames(1);
		Assert.False(Shown("texture level-failed-dialog"));
		Trigger("positions");
		Frames(1);
		Assert.True(Shown("texture level-failed-dialog"));

		MainMenu.Is_sound_mute = true;
		car = Program.Build();
		Frames(1);
		Trigger("env");
		Assert.True(car.audio.loop);
	}

	[Fact]
	public void AnInterstitialShowsOncePerDialogAppearance (){
		Tap(1190, 107);
		Frames(30);
		// The count of 2 includes the interstitial from level start.
		Assert.Equal(2, AdsManager.interstitialsShown);
		Tap(640, 300);
		Tap(1190, 107);
		Frames(30);
		Assert.Equal(3, AdsManager.interstitialsShown);
		Tap(640, 300);
		car.transform.position = new Vector3(0, 0, 30);
		Frames(30);
		Assert.Equal(4, AdsManager.interstitialsShown);
	}

	[Fact]
	public void WaitAndPrintPrintsAfterItsWait (){
		StringWriter output = Capture();
		// The 99 frames are 1.98 s and 102 frames are 2.04 s; the print is expected between the
		// two.
		Frames(99);
		Assert.DoesNotContain("WaitAndPrint", output.ToString());
		Frames(3);
		Assert.Contains("WaitAndPrint ", output.ToString());
	}
}
