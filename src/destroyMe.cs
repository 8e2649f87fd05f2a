using UnityEngine;

public class destroyMe : MonoBehaviour {
	float destroyTime;
	
	// Use this for initialization
	void Start () {
		destroyTime=Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time>destroyTime+1.5f)
			Destroy (gameObject);
	}
}
