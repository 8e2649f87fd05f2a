/*
 * Each frame, jitters the rotation about z at a random rate from -600 to 540 degrees per second,
 * since the integer range gives -10 to 9.
 */
using UnityEngine;

public class ballshooterzRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.Rotate(Vector3.forward * Time.deltaTime * 60 * Random.Range(-10, 10));
	
	}
}
