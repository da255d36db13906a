using UnityEngine;

// The main menu's script: the car reads its sound setting.
public class MainMenu : MonoBehaviour{
	public static bool Is_sound_mute = false;
}
