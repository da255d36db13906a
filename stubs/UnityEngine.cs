// A plain stand-in for the Unity engine, which cannot be had here: only the members that the game's
// scripts call, plus the few calls the engine itself makes (Host: running frames, emptying the scene).
// It renders and simulates nothing: GUI calls write what would be drawn to Host.screen, and the host
// sets the input, the screen size and the wheels' rpm as the device and the physics would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject ( string name ){
			this.name = name;
			Host.scene.Add(this);
			transform = AddComponent<Transform>();
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find ( string name ){
			return Host.scene.Find(g => g.name == name);
		}
		public T AddComponent<T> () where T : Component, new(){
			T component = new T();
			component.name = name;
			component.gameObject = this;
			// As the serializer does for a component made in the editor.
			foreach (FieldInfo field in typeof(T).GetFields())
				if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null)
					field.SetValue(component, new GUIStyle());
			components.Add(component);
			return component;
		}
		public T GetComponent<T> () where T : Component {
			return components.Find(component => component is T) as T;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print ( object message ){
			Console.WriteLine(message);
		}
		// Runs the routine to its first yield now; Host.Frame resumes it when its wait is over.
		public void StartCoroutine ( IEnumerator routine ){
			Host.Resume(routine);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// A child's position here is its own world position and does not move with its parent,
		/// unlike Unity, where moving a parent carries its children along.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public List<Transform> children = new List<Transform>();
		private Transform mParent;

		public Transform parent {
			get { return mParent; }
			// Setting the parent to null throws in this stub, unlike Unity, where it detaches the
			// transform. The old parent's children list is also never updated here.
			set { mParent = value; value.children.Add(this); }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Rotate ( Vector3 eulerAngles ){
			rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}
		public Transform FindChild ( string name ){
			return children.Find(child => child.gameObject.name == name);
		}
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass, velocity;
		public float drag;
	}
	public class Collider : Component {}
	public class WheelCollider : Collider {
		/// <summary>
		/// The rpm is a plain field that the host writes in this stub; in Unity it is read-only and
		/// comes from the physics.
		/// </summary>
		public float rpm, motorTorque, brakeTorque, steerAngle;
	}
	public class Collision {
		public ContactPoint[] contacts = new ContactPoint[0];
	}
	public struct ContactPoint {
		public Collider otherCollider;
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public bool loop, isPlaying;
		public void Stop (){ isPlaying = false; }
		public void PlayOneShot ( AudioClip clip ){
			Console.WriteLine("sound " + (clip == null ? "none" : clip.name));
		}
	}
	public class AudioClip : Object {}
	public class Texture : Object {}
	public class Texture2D : Texture {}

	public struct Vector2 {
		public float x, y;
		public Vector2 ( float x, float y ){ this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public override string ToString (){ return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 ( float x, float y, float z ){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x*x + y*y + z*z); } }
		public static Vector3 operator + ( Vector3 a, Vector3 b ){ return new Vector3(a.x+b.x, a.y+b.y, a.z+b.z); }
		public static Vector3 operator - ( Vector3 a, Vector3 b ){ return new Vector3(a.x-b.x, a.y-b.y, a.z-b.z); }
		public static Vector3 operator * ( Vector3 a, float d ){ return new Vector3(a.x*d, a.y*d, a.z*d); }
		public override string ToString (){ return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// Angles in degrees, turned as the engine does: z, then x, then y.
	public struct Quaternion {
		public System.Numerics.Quaternion q;
		public static Quaternion identity { get { return new Quaternion { q = System.Numerics.Quaternion.Identity }; } }
		public static Quaternion Euler ( float x, float y, float z ){
			return new Quaternion { q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y*Mathf.Deg2Rad, x*Mathf.Deg2Rad, z*Mathf.Deg2Rad) };
		}
		public static Quaternion operator * ( Quaternion a, Quaternion b ){ return new Quaternion { q = a.q * b.q }; }
		public static Vector3 operator * ( Quaternion a, Vector3 v ){
			System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect ( float x, float y, float width, float height ){ this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width/2, y + height/2); } }
		public bool Contains ( Vector2 point ){
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
		public override string ToString (){ return string.Format("({0:F0}, {1:F0}, {2:F0}, {3:F0})", x, y, width, height); }
	}

	public struct Color {
		public float r, g, b, a;
		public static Color yellow { get { return new Color { r = 1, g = 0.92f, b = 0.016f, a = 1 }; } }
	}

	public enum FontStyle { Normal, Bold }
	public enum TextAnchor { UpperLeft, MiddleCenter }
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Abs ( float f ){ return Math.Abs(f); }
		public static float Atan2 ( float y, float x ){ return (float)Math.Atan2(y, x); }
		/// <summary>
		/// Math.Clamp throws ArgumentException when min is greater than max, unlike Unity's
		/// Mathf.Clamp, which does not throw.
		/// </summary>
		public static float Clamp ( float value, float min, float max ){ return Math.Clamp(value, min, max); }
		/// <summary>
		/// The result lies in [-180, 180), while Unity's lies in (-180, 180]. Example: a difference
		/// of exactly 180 gives -180 here and 180 in Unity.
		/// </summary>
		public static float DeltaAngle ( float current, float target ){
			float turn = target - current + 180;
			return turn - (float)Math.Floor(turn / 360) * 360 - 180;
		}
		public static float MoveTowards ( float current, float target, float maxDelta ){
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Time {
		/// <summary>
		/// The deltaTime is a fixed 0.02 that ignores timeScale in this stub, unlike Unity, where
		/// deltaTime is scaled and is 0 while timeScale is 0.
		/// </summary>
		public static float time, deltaTime = 0.02f, timeScale = 1;
	}
	public static class Screen {
		public static int width, height;
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position; // origin bottom-left, as on the device
		public TouchPhase phase;
	}
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keysDown = new List<KeyCode>();
		public static bool GetKeyDown ( KeyCode key ){ return keysDown.Contains(key); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// The values are held in memory only and are lost when the process ends, unlike Unity,
		/// where PlayerPrefs are saved between runs.
		/// </summary>
		private static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt ( string key ){ int value; return ints.TryGetValue(key, out value) ? value : 0; }
		public static void SetInt ( string key, int value ){ ints[key] = value; }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds ( float seconds ){ this.seconds = seconds; }
	}

	public static class Resources {
		public static T Load<T> ( string name ) where T : Object {
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name);
			if (File.Exists(path + ".png")) return new Texture2D { name = name } as T;
			if (File.Exists(path + ".wav")) return new AudioClip { name = name } as T;
			return null;
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;
		// The scene asked for (a build index or a name); the host builds it after the frame.
		public static object requested;
		public static void LoadLevel ( int index ){ requested = index; }
		public static void LoadLevel ( string name ){ requested = name; }
	}

	public static class GUI {
		public static float angle;
		public static Vector2 pivot;

		static void Draw ( string what, Rect rect ){
			Host.screen.Add(what + " at " + rect + (angle == 0 ? "" : " turned " + angle.ToString("F1") + " about " + pivot));
		}
		public static void DrawTexture ( Rect rect, Texture texture ){ Draw("texture " + (texture == null ? "none" : texture.name), rect); }
		public static void Box ( Rect rect, string text, GUIStyle style ){ Draw("box \"" + text + "\"", rect); }
		public static void Label ( Rect rect, string text, GUIStyle style ){ Draw("label \"" + text + "\"", rect); }
		// True when a touch begins inside the rect (a GUI rect: origin top-left).
		public static bool Button ( Rect rect, string text, GUIStyle style ){
			Draw("button " + (style.normal.background == null ? "\"" + text + "\"" : style.normal.background.name), rect);
			return Input.touches.Any(t => t.phase == TouchPhase.Began && rect.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
		}
	}
	public static class GUIUtility {
		public static void RotateAroundPivot ( float angle, Vector2 pivot ){
			GUI.angle += angle;
			GUI.pivot = pivot;
		}
	}

	// The engine's own side: the scene, the frame loop and the screen of the last frame.
	public static class Host {
		public static List<GameObject> scene = new List<GameObject>();
		public static List<string> screen = new List<string>();
		static HashSet<Behaviour> started = new HashSet<Behaviour>();
		static List<KeyValuePair<float, IEnumerator>> waiting = new List<KeyValuePair<float, IEnumerator>>();
		static double clock;

		public static void Clear (){
			scene.Clear();
			started.Clear();
			waiting.Clear();
		}

		public static void Resume ( IEnumerator routine ){
			if (routine.MoveNext()){
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				waiting.Add(new KeyValuePair<float, IEnumerator>(Time.time + (wait == null ? 0 : wait.seconds), routine));
			}
		}

		// Calls a message by name on each enabled behaviour of the object, as the engine does.
		public static void SendMessage ( GameObject target, string message, params object[] args ){
			foreach (Behaviour behaviour in target.components.OfType<Behaviour>().ToList())
				Call(behaviour, message, args);
		}

		static void Call ( Behaviour behaviour, string message, params object[] args ){
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (behaviour.enabled && method != null && method.GetParameters().Length == args.Length)
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void Broadcast ( string message ){
			foreach (GameObject gameObject in scene.ToList())
				SendMessage(gameObject, message);
		}

		public static void Frame (){
			clock += Time.deltaTime * Time.timeScale;
			Time.time = (float)clock;
			screen.Clear();
			GUI.angle = 0;
			foreach (Behaviour behaviour in scene.SelectMany(g => g.components).OfType<Behaviour>().ToList())
				if (behaviour.enabled && started.Add(behaviour))
					Call(behaviour, "Start"); // once for each, before its first Update
			Broadcast("Update");
			foreach (KeyValuePair<float, IEnumerator> due in waiting.Where(w => w.Key <= Time.time).ToList()){
				waiting.Remove(due);
				Resume(due.Value);
			}
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			Input.touches = new Touch[0];
			Input.keysDown.Clear();
		}
	}
}
