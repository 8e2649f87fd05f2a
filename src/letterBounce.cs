/*
 * A component whose Start and Update methods have empty bodies and do nothing.
 */
using UnityEngine;

public class letterBounce : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
