/*
 * Animates an iris door from the entries in blades named "iris", hiding them on Awake and showing
 * them first when close is set. openIris fans the blades open, plays the opening sound and hands
 * ourBat its fall callbacks; closeIris turns the blades back over closeTime seconds. Both rotate
 * to absolute angles, so repeated calls settle rather than accumulate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IrisController : MonoBehaviour {
	
	AudioController ac;
	
	// Acts as a flag to prevent opening the iris twice
	public bool f = false;
	
	public bool close = false;
	
	public GameObject ourBat;
	
	public List<Transform> blades = new List<Transform>();
	
	
	void Awake () {
		doneIris();
		if (close)
		{
			f = true;
			getReadyIris();
			openIris();
		}
	}
	
	void Start() 
	{
		// Get the audio script
		ac = AudioController.Instance;
	}
	
	// Render iris black
	public void doneIris()
	{
		foreach(Transform blade in blades)
		{
			if (blade.name == "iris")
			{
				blade.renderer.active = false;
			}
		}
	}
	
	// Render iris visible
	public void getReadyIris()
	{
		foreach(Transform blade in blades)
		{
			if (blade.name == "iris")
			{
				blade.renderer.active = true;
			}
		}
	}
	
	// Open Door
	public void openIris()
	{
		if (!f)
		{
			int i = 0;
			// Iris special case
			float rotationDegree = 22.5f; 
			foreach (Transform blade in blades)
			{
				
				if (blade.name == "iris")
				{
					Hashtable args = new Hashtable();
					// Blade i opens to z = 22.5 * i, e.g. the third iris blade opens to 45
					// degrees.
					args.Add("z", rotationDegree * i);
					args.Add("time", 0.5f);
					args.Add("easetype", "easeInOutSine");
					// f is still false only for the first matching blade, so only that tween calls
					// fallDown and fallDownBat on ourBat.
					if (!f)
					{
						args.Add("onstarttarget", ourBat);
						args.Add("onstart", "fallDown");
						args.Add("oncompletetarget", ourBat);
						args.Add("oncomplete", "fallDownBat");
					}
					iTween.RotateTo(blade.gameObject, args);
					i++;
					f = true;
				}
			}
			ac.sfx["iris_open_short"].Play();
		}
	}
	
	public void closeIris(int closeTime)
	{
		int i = 0;
		float rotationDegree = 22.5f;
		foreach (Transform blade in blades)
			{
				if (blade.name == "iris")
				{
					Hashtable args = new Hashtable();
					// The closed angle is the open one minus 86.39, e.g. blade 2: 45 - 86.39 =
					// -41.39 degrees.
					args.Add("z", rotationDegree * i - 86.39f);
					args.Add("time", closeTime);
					args.Add("easetype", "easeInOutSine");
					iTween.RotateTo(blade.gameObject, args);
					i++;
				}
			}
		if (f)
		{
			ac.sfx["iris_close_long"].Play();
		}
	}
}
