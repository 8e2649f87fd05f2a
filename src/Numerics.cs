/*
 * Counts lValue from 0 to 9 and back to 0, one step per physics tick.
 */
using UnityEngine;

public class Numerics : MonoBehaviour {
	
	public int lValue;
	void Start () {
	
	}
	

	void Update () 
	{ 
	}

	void FixedUpdate () 
	{
		if (lValue == 9)
		{
			lValue = 0;
		}
		else
		{
			lValue = lValue+1;
		}
	}
}
