/*
 * In infinity mode, spawns one randomly chosen balloon prefab at this position every infinityTimer
 * seconds of the bat's tijd clock. It plays an alert, sets the new balloon's mass and adds it to
 * the bat's balloonlist.
 */
using UnityEngine;

public class ballshooter : MonoBehaviour {
	
	AudioController ac;
	// Use this for initialization
	void Start () {
		ac = AudioController.Instance;
	}
	
	int rand;
	public GameObject[] balloonsArray;
    public batSingleplay batScript;
	private int ourTijd;
	// Update is called once per frame
	void Update () {
		
		
		shootNewBall();
		
	}
	
	void shootNewBall()
	{
		if(batScript.infinityModus)
		{
			// The rounded time must match exactly; with ourTijd 10 and infinityTimer 5, it fires
			// when tijd rounds to 15.
			if(Mathf.RoundToInt(batScript.tijd) == ourTijd + batScript.infinityTimer)
				{
					ac.sfx["incoming_alert"].Play();
					ourTijd = Mathf.RoundToInt(batScript.tijd);
					// The integer Random.Range never returns its upper bound, so rand is always a
					// valid index and the loop spawns exactly one prefab.
					rand = Random.Range(0, balloonsArray.Length);
					for(int count = 0; count < balloonsArray.Length; count++)
						{
							if(rand == count){
								GameObject myBall = Instantiate(balloonsArray[count], transform.position, transform.rotation) as GameObject;
								myBall.name = balloonsArray[count].name;
								batScript.balloonlist.Add(myBall);
								myBall.rigidbody.mass = 3;
							}
						}
					
						
				}
		}
	}
}
