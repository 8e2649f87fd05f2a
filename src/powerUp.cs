/*
 * Moves a pickup toward the object tagged powerUpTarget over 20 seconds and destroys it on
 * arrival, unless the bat (tagged launcher) touches it first. On touch it adds to the ball's
 * speed, tweens the bat's x scale by addSize, clamps speed to 4–8, optionally spawns an extra ball
 * registered with the bat script, then destroys itself.
 */
using UnityEngine;
using System.Collections;


public class powerUp : MonoBehaviour {
	breakoutBall breakBallScript;
	GameObject breakOutBat;
	GameObject powerUpTarget;
	public int addSpeed;
	public float addSize; 
	public bool multiBall;
	public GameObject multi_ball;
	batSingleplay batScript;
	bool resizing;
	

	// Use this for initialization
	void Start () {
		// Objects tagged breakOutBall, launcher and powerUpTarget must exist when Start runs.
		breakBallScript=GameObject.FindGameObjectWithTag("breakOutBall").GetComponent<breakoutBall>();
		breakOutBat=GameObject.FindGameObjectWithTag("launcher");
		powerUpTarget=GameObject.FindGameObjectWithTag("powerUpTarget");
		batScript=breakOutBat.GetComponent<batSingleplay>();
		
		Hashtable args=new Hashtable();
		args.Add("x",powerUpTarget.transform.position.x);
		args.Add("y",powerUpTarget.transform.position.y);
		args.Add("z",powerUpTarget.transform.position.z);
		args.Add("time",20f);
		args.Add("oncompletetarget", gameObject);
		// iTween invokes destroy by name when the move finishes.
		args.Add("oncomplete", "destroy");
		iTween.MoveTo(gameObject, args);
	}
	
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag=="launcher"){
			breakBallScript.ballSpeed += addSpeed;
			
			// Bounds are checked before scaling, so one step can pass them: width 1.0 with addSize
			// -0.5 tweens to 0.5.
			if (breakOutBat.transform.localScale.x>0.6 && addSize<0) {
				resizing=true;
				Hashtable args=new Hashtable();
				args.Add("x", breakOutBat.transform.localScale.x + addSize);
				args.Add("time", .75f);
				args.Add("easetype", "bounce");
				iTween.ScaleTo(breakOutBat.gameObject, args);
			}
			if (breakOutBat.transform.localScale.x<2.6 && addSize>0) {
				resizing=true;
				Hashtable args=new Hashtable();
				args.Add("x", breakOutBat.transform.localScale.x + addSize);
				args.Add("time", .75f);
				args.Add("easetype", "bounce");
				iTween.ScaleTo(breakOutBat.gameObject, args);
			}
			
			// Clamping follows the addition: speed 7 plus addSpeed 3 gives 10, stored as 8.
			if (breakBallScript.ballSpeed<4)
				breakBallScript.ballSpeed=4;
			if (breakBallScript.ballSpeed>8)
				breakBallScript.ballSpeed=8;
			
			if (multiBall) {
				GameObject newBall = Instantiate(multi_ball, transform.position, transform.rotation) as GameObject;
				batScript.breakout_balls.Add(newBall);
				print("new ball");
			}
			Destroy(gameObject);
	} }
	
	void destroy() {
		Destroy(gameObject);
	}
}
