/*
 * Destroys its own game object on the first collision it receives.
 */
using UnityEngine;

public class block : MonoBehaviour {
	
	void OnCollisionEnter (Collision collision){
		Destroy(gameObject);
	}
	
}
