/*
 * Tracks other overlapping triggers tagged "ballTrigger1". Once more than one is listed, it
 * destroys their parents and its own parent.
 */
using UnityEngine;
using System.Collections.Generic;
public class balloonTrigger : MonoBehaviour {
	private List<GameObject> neighbours = new List<GameObject>();

	void Update () {
	
		// A neighbour destroyed elsewhere gets no OnTriggerExit, so it is dropped here.
		neighbours.RemoveAll(n => n == null);
		// At least two other triggers must overlap; for example, with three in a row, the middle
		// one removes all three parent balloons.
		if(neighbours.Count > 1)
		{
			
			//als de lijst tot een bepaald aantal neigbours oploopt kan hij hier breken en een break van de vorige pakken
			foreach(GameObject go in neighbours)
			{
				if(go != gameObject)
				Destroy(go.transform.parent.gameObject);
			}
			
			Destroy(transform.parent.gameObject);
		}
	}
	void OnTriggerExit(Collider other) {
		if(other.gameObject != gameObject && other.gameObject.tag == "ballTrigger1")
		{
			neighbours.Remove(other.gameObject);
			print("removed" + other.gameObject.name);
		}
    }
	
	void OnTriggerStay(Collider other) {
		if(other.gameObject != gameObject && other.gameObject.tag == "ballTrigger1")
		{
			// Triggers already listed are skipped, so each appears once while it overlaps;
			// OnTriggerExit removes it.
			foreach(GameObject go in neighbours)
			{
				if(other.gameObject == go){
					return;
				}
			}
			neighbours.Add(other.gameObject);
			print("added" + other.gameObject.name);
		}
	}
}
