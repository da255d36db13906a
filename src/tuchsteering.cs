using UnityEngine;

// The car's touch steering wheel: a finger dragged round the wheel turns it, and the car steers
// its front wheels by xAxis. The wheel's state is kept in the car's own fields.
public class tuchsteering : MonoBehaviour{
	private PlayerCar_Script car;
	private Rect wheelRect;
	private int steeringFinger = -1;
	
	public virtual  void  Start (){
		car = GetComponent<PlayerCar_Script>();
		// Lower left, square from the width as the brake button is.
		wheelRect = new Rect(Screen.width*0.03F, Screen.height*0.97F - Screen.width*0.2F, Screen.width*0.2F, Screen.width*0.2F);
		car.wheelCenter = wheelRect.center;
	}
	
	// Clockwise on the screen is positive, as GUI rects have their origin top-left.
	private float AngleOf ( Vector2 point ){
		return Mathf.Atan2(point.y - car.wheelCenter.y, point.x - car.wheelCenter.x) * Mathf.Rad2Deg;
	}
	
	public virtual  void  Update (){
		bool held = false;
		foreach (Touch touch in Input.touches){
			Vector2 point = TouchTracker.GuiPoint(touch);
			if (touch.phase == TouchPhase.Began && wheelRect.Contains(point)){
				steeringFinger = touch.fingerId;
				car.wheelTempAngle = AngleOf(point);
			}
			if (touch.fingerId == steeringFinger){
				held = true;
				car.touchPosition = point;
				float angle = AngleOf(point);
				car.wheelAngle = Mathf.Clamp(car.wheelAngle + Mathf.DeltaAngle(car.wheelTempAngle, angle), -car.maximumAngle, car.maximumAngle);
				car.wheelTempAngle = angle;
			}
		}
		
		// Let go, the wheel turns back to the middle.
		if (!held){
			steeringFinger = -1;
			car.wheelAngle = Mathf.MoveTowards(car.wheelAngle, 0, car.wheelFreeSpeed * Time.deltaTime);
		}
		PlayerCar_Script.xAxis = car.wheelAngle / car.maximumAngle;
	}
	
	public virtual  void  OnGUI (){
		GUIUtility.RotateAroundPivot(car.wheelAngle, car.wheelCenter);
		GUI.DrawTexture(wheelRect, car.steeringTexture);
		GUIUtility.RotateAroundPivot(-car.wheelAngle, car.wheelCenter);
	}
}
