/*
 * Spins its object slowly in local space. Each axis starts at a random angle and advances at its
 * own rate per second, resetting to zero past 359.
 */
using UnityEngine;

public class rotateLava : MonoBehaviour
{
	private float rotaterX; 
	private float rotaterY;
	private float rotaterZ;
	
	// Use this for initialization
	void Start ()
	{
		rotaterX = Random.Range(0,359);
		rotaterY = Random.Range(0,359);
		rotaterZ = Random.Range(0,359);
	}
	
	// Update is called once per frame
	void Update ()
	{
		rotaterX += 2 * Time.deltaTime;
		rotaterY += 3 * Time.deltaTime; 
		rotaterZ += 5 * Time.deltaTime;
				// X gains 2 degrees per second, so one pass from zero to 359 takes about three
				// minutes.
				if(rotaterX>359)
				rotaterX = 0;
				if(rotaterY>359)
				rotaterY = 0;
				if(rotaterZ>359)
				rotaterZ = 0;
		transform.localEulerAngles = new Vector3(rotaterX, rotaterY, rotaterZ);
	}
}
