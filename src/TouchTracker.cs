using UnityEngine;

// Follows one finger on the screen and drives the car's buttons while the finger is down.
public class TouchTracker {
	public int fingerId;
	public bool isDirty;
	
	private PlayerCar_Script car;
	private bool onForward, onBackward, onBrake;
	
	public TouchTracker ( Touch touch, PlayerCar_Script car ){
		fingerId = touch.fingerId;
		this.car = car;
		
		// Only a touch that begins on the toggle flips the gear, so holding it flips it once.
		if (car.tglbtnParkingRect.Contains(GuiPoint(touch)))
			PlayerCar_Script.isParkingGear = !PlayerCar_Script.isParkingGear;
		Update(touch);
	}
	
	// The touch has its origin bottom-left, the car's rects have theirs top-left.
	public static Vector2 GuiPoint ( Touch touch ){
		return new Vector2(touch.position.x, Screen.height - touch.position.y);
	}
	
	public virtual  void  Update ( Touch touch ){
		isDirty = true;
		Vector2 point = GuiPoint(touch);
		Hold(car.btnForwardRect.Contains(point), car.btnBackwardRect.Contains(point), car.btnBrakeRect.Contains(point));
	}
	
	public virtual  void  Clean (){
		isDirty = false;
	}
	
	public virtual  void  End (){
		Hold(false, false, false);
	}
	
	// Presses the buttons under the finger and releases those it has slid off.
	private void Hold ( bool forward, bool backward, bool brake ){
		if ((onForward && !forward) || (onBackward && !backward))
			PlayerCar_Script.simplevaue = 0f;
		if (onForward != forward)
			car.ForwardButtonPressed = forward;
		if (onBackward != backward)
			car.BackwardButtonPressed = backward;
		if (onBrake != brake){
			PlayerCar_Script.BrakeButtonPressed = brake;
			PlayerCar_Script.brakevaue = brake ? car.EngineTorque : 0f;
		}
		
		if (forward)
			PlayerCar_Script.simplevaue = PlayerCar_Script.isParkingGear ? 1f : -1f;
		if (backward)
			PlayerCar_Script.simplevaue = -1f;
		
		onForward = forward;
		onBackward = backward;
		onBrake = brake;
	}
}
