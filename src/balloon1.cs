/*
 * Steers a launched balloon toward the center globe until it nears the globe or another coloured
 * ball, then snaps it into a slot, gathers same-coloured neighbours for popping and can signal
 * game over. State is shared through the batSingleplay script on the launcher (goCheckConnection,
 * lastBalloon, justPopped, about2DestroyList, myTree). The spherecasting coroutine scans nearby
 * colliders to set touch and fill initialDestroyList and destroyList. Update restarts that scan,
 * prunes popped balloons and, for five frames, merges its neighbours' lists into its own. Awake
 * needs tagged launcher, centerGlobe and scoreCounter objects that carry these components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class balloon1 : MonoBehaviour {
    public GameObject centerPoint;
    /// <summary>
    /// Same-colour kinematic neighbours with zero drag; popped entries become null and are pruned
    /// in Update.
    /// </summary>
    public List<GameObject> destroyList;
    /// <summary>
    /// Same-colour kinematic neighbours gathered during the first two seconds after Awake, plus
    /// their own lists, so it grows into a whole connected group.
    /// </summary>
    public List<GameObject> initialDestroyList;
	
    /// <summary>
    /// Set by spherecasting once another ball or the globe lies within 0.6 units; it stops steering
    /// and enables snapping.
    /// </summary>
    public bool touch;
	private bool checkedForConnection;
	
	private GameObject ourScoreCounter;
	private float ourScoreCounterInt;
	private score scoreScript;
	
	public GameObject ourBat;
    public batSingleplay batScript;
	/// <summary>
	/// Counts Update frames for the list merge, which stops at 5.
	/// </summary>
	private int timer;
	
	/// <summary>
	/// Time of Awake; for two seconds after it, scans keep restarting and the group collection is
	/// allowed.
	/// </summary>
	private float checker;
	private bool checkAgain;
	private Collider[] objectsInRange;
	/// <summary>
	/// Stops a second scan coroutine from starting while one is still waiting.
	/// </summary>
	private bool sphereCastChecking;
	private float gameOverTimer;
    // Use this for initialization
    void Awake() {


		// If an object with one of these tags is missing, the GetComponent calls throw.
		ourBat = GameObject.FindWithTag("launcher");        
		batScript = ourBat.GetComponent<batSingleplay>();
		centerPoint = GameObject.FindWithTag("centerGlobe");
		ourScoreCounter = GameObject.FindWithTag("scoreCounter");
		scoreScript = ourScoreCounter.GetComponent<score>();
		
        StartCoroutine(spherecasting());
		
		// A new balloon asks every balloon to rescan its surroundings.
		batScript.goCheckConnection = true;
		
		checker = Time.time;
    }

    void FixedUpdate () {
		if(!touch)
		{
            transform.LookAt(centerPoint.transform.position);
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so each step gets the
            // same push toward the globe.
            rigidbody.AddRelativeForce(Vector3.forward * 600 * Time.deltaTime);
			
			if(batScript.infinityModus)
			{
				// In infinity mode, a flying balloon marks itself as lastBalloon; the game-over
				// and rescan checks look at that balloon.
				batScript.lastBalloon = gameObject;
			}
		}
		
		transform.Rotate(Vector3.left, Space.Self);
	}	
		
	IEnumerator gameOverCheck()
	{
		yield return new WaitForSeconds(2*0.25f);
		batScript.gameOver = true;
	}
	
    void Update () {
		
        if(touch) 
		{
			//if timer is up
			if(batScript.justPopped < Time.time)
			{
	        	for(int count = 0; count < destroyList.Count; count++)
				{
					//if balloon is gone
					if(!destroyList[count])
					{
						// Destroyed objects compare equal to null in Unity, so this drops popped
						// balloons.
						destroyList.RemoveAt(count--);
					}
				}
			}
			
			// Snapping runs while the body is still dynamic, or every frame in infinity mode.
			if(!rigidbody.isKinematic || batScript.infinityModus)
			{
            	snapping();
			}
			
			float balloonDistance = Vector3.Distance(transform.position, centerPoint.transform.position);
			float launcherDistance = Vector3.Distance(ourBat.transform.position, centerPoint.transform.position);
			
			// Game over needs this balloon to lie farther from the globe than the launcher does,
			// no pops pending and the last balloon already settled; for example, with the launcher
			// 10 units away and this balloon at 10.4, it triggers after half a second.
			if(balloonDistance > launcherDistance && batScript.about2DestroyList.Count == 0 && batScript.DestroyLinkList.Count == 0 && batScript.lastBalloon && batScript.lastBalloon.rigidbody.isKinematic)
			{
				StartCoroutine(gameOverCheck());
				
			}
        }
		
		// A scan restarts on request, while a balloon is flying, or during the first two seconds.
		if(checkAgain || batScript.goCheckConnection || checker + 2 > Time.time)
		{
			if(!sphereCastChecking){
				StartCoroutine(spherecasting());
				checkAgain = false;
			}
		}
		if(batScript.lastBalloon && !batScript.lastBalloon.rigidbody.isKinematic)
		{
			checkAgain = true;
		}
		
		// Keeps the balloon on the launcher's z plane and clears any rotation every frame.
		transform.position = new Vector3(transform.position.x, transform.position.y, ourBat.transform.position.z);
		transform.eulerAngles = Vector3.zero;
		
		//maak eerst de list af voor ik deze in de list schuif
		if(timer < 5)
		{
			// The loop re-reads Count, so members added in this pass are also visited; five frames
			// let groups spread over several balloons.
			for(int count2 = 0; count2 < initialDestroyList.Count; count2++)
			{
				if(initialDestroyList[count2].gameObject)
				{
					balloon1 copyScript = initialDestroyList[count2].gameObject.GetComponent<balloon1>();
					
					for(int copyCount = 0; copyCount < copyScript.initialDestroyList.Count; copyCount++)
					{
						if(!initialDestroyList.Contains(copyScript.initialDestroyList[copyCount]))
						{
							initialDestroyList.Add(copyScript.initialDestroyList[copyCount]);
						}
					}
				}
			}
			timer++;			
		}
    }
	
	void OnDisable(){
		// Records the time of the pop on the score script.
		scoreScript.newScore = Time.time;
		if(batScript)
		{
			checkAgain = true;
			// Delays destroyList pruning by half a second after a balloon disappears.
			batScript.justPopped = Time.time +0.5f;
		}
	}
	
	IEnumerator spherecasting(){
		sphereCastChecking = true;
		yield return new WaitForSeconds(0.02f);		
		// After a 0.02 s wait, collects every collider within 0.6 units.
		objectsInRange = Physics.OverlapSphere(transform.position,0.6f);
		
		foreach(Collider col in objectsInRange)
		{
			if(!touch)
			{
				if(col.gameObject.tag == "centerGlobe" || col.gameObject.tag == "ball-water" || col.gameObject.tag == "ball-fire" || col.gameObject.tag == "ball-gold" || col.gameObject.tag == "ball-air" || col.gameObject.tag == "ball-earth" || col.gameObject.tag == "ball-silver" || col.gameObject.tag == "ball-copper" || col.gameObject.tag == "ball-black")
				{
					if(col.gameObject != gameObject)
					{
						// Any coloured ball or the globe, other than itself, counts as contact;
						// every balloon is then asked to rescan.
						touch = true;
						batScript.goCheckConnection = true;
					}
					
				}
			}
			
			if(!touch)
			{
				if(col.gameObject.tag == "ball-water" || col.gameObject.tag == "ball-fire" || col.gameObject.tag == "ball-gold" || col.gameObject.tag == "ball-air" || col.gameObject.tag == "ball-earth" || col.gameObject.tag == "ball-silver" || col.gameObject.tag == "ball-copper" || col.gameObject.tag == "ball-black")
				if(col.gameObject != gameObject)
				{
					//als de bat niet verbonden is kan hij die niet opnemen
					
					if(batScript && batScript.myTree.Contains(col.gameObject) && !batScript.myTree.Contains(gameObject))
					{
						batScript.myTree.Add(gameObject);
					}
				}
			}
			//Dit mag alleen als hij verbonden is
			//kijk naar duplicaat ball
            if(((checker + 2 > Time.time && col.gameObject.tag == gameObject.tag  && col.gameObject != gameObject && col.gameObject.tag != "ball-black"  && col.gameObject.rigidbody.drag != 0 && !initialDestroyList.Contains(col.gameObject) && rigidbody.isKinematic &&col.gameObject.rigidbody.isKinematic))){
				
                // Adds the neighbour and copies its group, so touching one member brings in the
                // whole chain.
                initialDestroyList.Add(col.gameObject);
				balloon1 balloon_script = col.gameObject.GetComponent<balloon1>();
				foreach(GameObject go in balloon_script.initialDestroyList)
				{
					if(!initialDestroyList.Contains(go))
					{
						initialDestroyList.Add(go);
					}
				}
            }
			
			
			//1) als het drag niveau gelijk is doen we het zoals altijd
			//2) als het drag niveau 0 is doen we zoals altijd, en gooien de destroylist in de mechanic.
			
			//hier de fail mechanic toepassen
			if(col.gameObject.tag == gameObject.tag  && col.gameObject != gameObject && col.gameObject.tag != "ball-black" && col.gameObject.rigidbody.drag != 0 && gameObject.rigidbody.drag == 0 && !destroyList.Contains(col.gameObject) && rigidbody.isKinematic && col.gameObject.rigidbody.isKinematic)
			{
				// A match with nonzero drag, seen by this zero-drag balloon, gets zero drag, and
				// this balloon's whole group is copied into destroyList.
				col.rigidbody.drag = 0;
				foreach(GameObject go in initialDestroyList)
				{
					if(!destroyList.Contains(go))
					{
						destroyList.Add(go);
					}
				}
			}
			if(col.gameObject.tag == gameObject.tag  && col.gameObject != gameObject && col.gameObject.tag != "ball-black" && col.gameObject.rigidbody.drag == 0 && !destroyList.Contains(col.gameObject) && rigidbody.isKinematic && col.gameObject.rigidbody.isKinematic)
            {
				// Zero-drag same-colour kinematic neighbours are added once each.
				destroyList.Add(col.gameObject);
            }
		}
		
		// Lets Update start the next scan.
		sphereCastChecking = false;
	}
	
	void snapping(){
		
		// The 0.05 radius only catches colliders at almost the same position.
		objectsInRange = Physics.OverlapSphere(transform.position,0.05f);	
		
		foreach(Collider col in objectsInRange)
		{
			if(col.gameObject.tag == "placer" || col.gameObject.tag == "innerCircle"){
				
				// Aligns with the slot, parents to it and freezes the body, so it then moves with
				// the slot.
				transform.position = col.transform.position;
				transform.parent = col.transform;
				rigidbody.isKinematic = true;
			}
			if(col.gameObject.tag == "ball-water" || col.gameObject.tag == "ball-fire" || col.gameObject.tag == "ball-gold" || col.gameObject.tag == "ball-air" || col.gameObject.tag == "ball-earth" || col.gameObject.tag == "ball-silver" || col.gameObject.tag == "ball-copper" || col.gameObject.tag == "ball-black")
			{
				if(col.gameObject != gameObject)
				{
					// Balls overlapping this one are queued on the bat's about2DestroyList.
					batScript.about2DestroyList.Add(col.gameObject);
				}
			}
		}
    }
}
