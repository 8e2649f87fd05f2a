/*
 * Makes this object trail another by about 49 frames, using a 50-slot ring buffer of past
 * positions, and copies the other object's velocity.
 */
using UnityEngine;

public class followSnake : MonoBehaviour
{
	public Transform myFollowObject;
	private Vector3[] myFollowPos = new Vector3[50];
	private int pos;
	
	void Update ()
	{
		myFollowPos[pos] = myFollowObject.transform.position;
		
		pos ++;
		
		if(pos == 50)
		{
			pos =0;
		}
		
		// After the index advances, this slot holds the oldest entry; until 50 frames have passed
		// it is still the zero vector.
		transform.position = myFollowPos[pos];
		
		rigidbody.velocity = myFollowObject.rigidbody.velocity;
	}
}
