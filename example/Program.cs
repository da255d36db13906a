// Plays the engine's part so that the game starts from a command: it builds a level's scene, runs
// frames and feeds them the touches, keys, wheel rpm, moves and triggers typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// The car that the commands act on; LoadRequested replaces it when a level is rebuilt, so
	/// commands after a level change reach the new car.
	/// </summary>
	static PlayerCar_Script car;

	// The scene of a game level: the car, its wheels and camera, and the park area 30 ahead.
	public static PlayerCar_Script Build ( int level = 1 ){
		// Empties the scene, the set of started behaviours and the waiting coroutines, so nothing
		// from the previous level keeps getting Update or resuming; the host clock and Time.time
		// carry on.
		Host.Clear();
		Screen.width = 1280;
		Screen.height = 720;
		Application.loadedLevel = level;
		Application.loadedLevelName = "level" + level;
		// Build is also called from LoadRequested, and clearing the request here stops the next
		// frame from rebuilding the same level again.
		Application.requested = null;
		// The park area is created before the car, so the scene list holds it first.
		new GameObject("parkarea").transform.position = new Vector3(0, 0, 30);
		
		GameObject playerCar = new GameObject("PlayerCar");
		playerCar.AddComponent<Rigidbody>();
		AudioSource engineSound = playerCar.AddComponent<AudioSource>();
		engineSound.loop = engineSound.isPlaying = true;
		PlayerCar_Script script = playerCar.AddComponent<PlayerCar_Script>();
		script.GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f };
		playerCar.AddComponent<tuchsteering>();
		script.FrontLeftWheel = Child(playerCar, "FrontLeftWheel").AddComponent<WheelCollider>();
		script.FrontRightWheel = Child(playerCar, "FrontRightWheel").AddComponent<WheelCollider>();
		Child(playerCar, "Main Camera").AddComponent<SmoothFollow>().target = playerCar.transform;
		return script;
	}

	static GameObject Child ( GameObject parent, string name ){
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// The car enters a trigger with this tag, as physics would report it.
	public static void Trigger ( PlayerCar_Script car, string tag ){
		GameObject trigger = new GameObject(tag);
		trigger.tag = tag;
		// The trigger object stays in the scene. Its Collider is not a Behaviour, so it never gets
		// messages itself; only the car's behaviours receive OnTriggerEnter with it.
		Host.SendMessage(car.gameObject, "OnTriggerEnter", trigger.AddComponent<Collider>());
	}

	// Builds the game level asked for in the last frame; false when another scene is asked for.
	static bool LoadRequested (){
		object asked = Application.requested;
		if (asked == null)
			return true;
		// An int is taken as the level. A name counts only if it equals the current level's name,
		// which reloads that level; any other name gives 0. Example: "level1" while level 1 is
		// loaded rebuilds level 1, and "main-menu" gives 0.
		int level = asked is int ? (int)asked : asked.Equals(Application.loadedLevelName) ? Application.loadedLevel : 0;
		// Anything outside 1 to 9 makes Main return after printing, so the run ends there.
		if (level < 1 || level > 9){
			Console.WriteLine("scene " + asked + " loaded: it is not part of this code");
			return false;
		}
		Console.WriteLine("level " + level + " loaded");
		car = Build(level);
		return true;
	}

	public static void Main (){
		car = Build();
		Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();
		string line;
		while ((line = Console.ReadLine()) != null){
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try {
				switch (word.Length == 0 ? "" : word[0]){
				case "": break;
				case "touch":
					int finger = int.Parse(word[1]);
					// A finger's first report is Began and later reports are Moved. "lift" just
					// drops the finger, so no Ended phase is ever sent.
					TouchPhase phase = fingers.ContainsKey(finger) ? TouchPhase.Moved : TouchPhase.Began;
					fingers[finger] = new Touch { fingerId = finger, position = new Vector2(float.Parse(word[2]), float.Parse(word[3])), phase = phase };
					break;
				case "lift": fingers.Remove(int.Parse(word[1])); break;
				case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(word[1])); break;
				case "rpm": car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = float.Parse(word[1]); break;
				case "move": car.transform.position = new Vector3(float.Parse(word[1]), car.transform.position.y, float.Parse(word[2])); break;
				case "trigger": Trigger(car, word[1]); break;
				case "frames":
					for (int n = int.Parse(word[1]); n > 0; n--){
						// Each frame publishes the fingers and then stores them as Stationary. A
						// finger that gets no new "touch" command reads as held still in the next
						// frame, while Host.Frame empties Input.touches after every frame.
						Input.touches = fingers.Values.ToArray();
						foreach (int id in fingers.Keys.ToList())
							fingers[id] = new Touch { fingerId = id, position = fingers[id].position, phase = TouchPhase.Stationary };
						Host.Frame();
						if (!LoadRequested())
							return;
					}
					// The status is printed once after the whole batch. The drawn lines belong to
					// the last frame only, because Host.Frame clears the screen list at its start.
					Console.WriteLine("time {0:F2} level {1} gear {2} torque {3:F1} brake {4:F0} steer {5:F1} pitch {6:F2} car {7} camera {8}",
						Time.time, Application.loadedLevel, car.CurrentGear, car.FrontLeftWheel.motorTorque, car.FrontLeftWheel.brakeTorque,
						car.FrontLeftWheel.steerAngle, car.audio.pitch, car.transform.position, car.transform.FindChild("Main Camera").position);
					foreach (string drawn in Host.screen)
						Console.WriteLine("  " + drawn);
					break;
				default: Console.WriteLine("unknown command: " + line); break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException){
				Console.WriteLine("bad command: " + line);
			}
		}
	}
}
