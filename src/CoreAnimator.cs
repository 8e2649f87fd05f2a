/*
 * Spins three rings about their own axes each frame. Each vector holds degrees per second per
 * axis, scaled by relativeSpeed, so the speed does not depend on frame rate.
 */
using UnityEngine;

public class CoreAnimator : MonoBehaviour {
	
	public Vector3 vectorX;
	public Vector3 vectorY;
	public Vector3 vectorZ;
	public float relativeSpeed;
	
	public GameObject xRing;
	public GameObject yRing;
	public GameObject zRing;
	public GameObject coreSphere;
	
	void Start (){}
		
	void Update ()
	{
		xRing.transform.Rotate(vectorX * Time.deltaTime * relativeSpeed);
		yRing.transform.Rotate(vectorY * Time.deltaTime * relativeSpeed);
		zRing.transform.Rotate(vectorZ * Time.deltaTime * relativeSpeed);
	}
}
