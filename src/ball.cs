/*
 * Launches the body downward once, then raises its speed by 10% each physics step while that speed
 * is under 100.
 */
using UnityEngine;

public class ball : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		rigidbody.AddForce(Vector3.up * -5000);
	}
	
	void FixedUpdate () {
	if(rigidbody.velocity.magnitude <100){	
		rigidbody.velocity = rigidbody.velocity *1.1f;
	}
	}
}
