// A plain stand-in for the engine's standard follow camera: while enabled it puts the camera
// behind its target by distance and above it by height, facing the way the target faces.
using UnityEngine;

public class SmoothFollow : MonoBehaviour{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	
	public virtual  void  LateUpdate (){
		if (target == null)
			return;
		transform.position = target.position - target.forward*distance + Vector3.up*height;
		transform.rotation = target.rotation;
	}
}
