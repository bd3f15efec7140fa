using UnityEngine;


public class SimpleRotate : MonoBehaviour {

	public float x,y,z;
	public float speed;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns by the set angles every frame, so the speed depends on frame rate.
		transform.Rotate(x*speed,y*speed,z*speed);
	}
}
