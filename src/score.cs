/*
 * Scores chained hits and fills four special meters during play. Update works only at normal time
 * scale. It turns the four meter counts into clamped percentages and fires a special when its
 * meter is full and its input is down. It also pays out a chain once enough links gather. A payout
 * starts a run of tweens: each tween's oncomplete callback calls the next step, from showAmount to
 * showAmountB to showLinkBonus. chainList is shared by Update and showAmount until showAmount
 * clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class score : MonoBehaviour 
{
	
	
	public int bonusPoints;
	public int playerScore;
	public int oldScore;
	public int totalChain;
	public int newLink;
	public float newScore;
	public TextMesh fullChainTextMesh;
	private TextMesh chainTextMesh;
	public List<GameObject> chainList = new List<GameObject>();
	public Transform scoreFlyTo;
	private Vector3 storedFlyTo;
	private GameObject lastBalloon;
	public TextMesh scoreMesh;
	public batSingleplay batScript;
	
	private TextMesh textMesh1;
	private TextMesh textMesh2;
	
	
	private float startTime;
	
	private bool goLerp;
	public float updatedScore;
	
	/// <summary>
	/// Update resets this every frame from the bat's difficulty: 30 for difficulty 1, 50 for
	/// difficulty 2, and 25 for any other value.
	/// </summary>
	private int ballsNeeded = 25;
	private int levelLoaded;
	
	private AudioController ac;
	
	private Vector3 myScale;
	private bool big;
	public int fireMeter;
	public int earthMeter;
	public int airMeter;
	public int waterMeter;
	public SpecialMeter6000Controller earthMeterScript_;
	public SpecialMeter6000Controller airMeterScript_;
	public SpecialMeter6000Controller fireMeterScript_;
	public SpecialMeter6000Controller waterMeterScript_;
	
	
	void Awake()
	{
		// Awake runs before Start, so the object's own scale is captured before Start shrinks it
		// to 0.2.
		myScale = this.transform.localScale;
	}
	// Use this for initialization
	void Start () 
	{
		ac = AudioController.Instance;
		newScore = Time.time;
		levelLoaded = Application.loadedLevel;
		
		this.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
		// Meters and chains advance only at normal time scale, so pausing or slowing time freezes
		// them.
		if(Time.timeScale == 1)
		{
			ballsNeeded = 25;
			if(batScript.difficulty == 1){
				ballsNeeded = 30;
			}
			if(batScript.difficulty == 2){
				ballsNeeded = 50;
			}
			// For example, 15 fire hits at difficulty 1 give 15/30*100 = 50. Counts past the
			// target are clamped to exactly 100, so the equality test below can match.
			fireMeterScript_.value = ((float)fireMeter / (float)ballsNeeded)*100f;
			if(fireMeterScript_.value > 100)
			{
				fireMeterScript_.value = 100;	
			}
			
			// A full meter fires only while input slot 6 is down, and the count drops to 0 so the
			// meter refills from empty. The other meters repeat this with slots 7, 4 and 5.
			if(fireMeterScript_.value == 100 && batScript.inputManager.isInputDown[6])
			{
				batScript.inferno();
				fireMeter = 0;
				ac.handleSpecialAvailable(-1);
				Kongregate.SubmitStat("fireMeter", 1);
			}
			waterMeterScript_.value = ((float)waterMeter / (float)ballsNeeded)*100f;
			if(waterMeterScript_.value > 100)
			{
				waterMeterScript_.value = 100;	
			}
			
			if(waterMeterScript_.value == 100 && batScript.inputManager.isInputDown[7])
			{
				batScript.flood();
				waterMeter = 0;
				ac.handleSpecialAvailable(-1);
				Kongregate.SubmitStat("waterMeter", 1);
			}
			earthMeterScript_.value = ((float)earthMeter / (float)ballsNeeded)*100f;
			if(earthMeterScript_.value > 100)
			{
				earthMeterScript_.value = 100;	
			}
			
			if(earthMeterScript_.value == 100 && batScript.inputManager.isInputDown[4])
			{
				batScript.earthquake();
				earthMeter = 0;
				ac.handleSpecialAvailable(-1);
				Kongregate.SubmitStat("earthMeter", 1);
			}
			airMeterScript_.value = ((float)airMeter / (float)ballsNeeded)*100f;
			if(airMeterScript_.value > 100)
			{
				airMeterScript_.value = 100;	
			}
			
			if(airMeterScript_.value == 100 && batScript.inputManager.isInputDown[5])
			{
				batScript.lightning();
				airMeter = 0;
				ac.handleSpecialAvailable(-1);
				Kongregate.SubmitStat("airMeter", 1);
			}
			// A chain pays out once it has more than two links and more than half a second has
			// passed since newScore. For example, totalChain 5 and newLink 3 add 5*3*10 = 150
			// points.
			if(newLink > 2 && Time.time > newScore + 0.5f)
			{
				
				playerScore += totalChain*newLink*10;
				startTime = Time.time;
				fullChainTextMesh.text = newLink + "X";
				totalChain = 0;
				newLink = 0;
				oldScore = playerScore;
				// Only the last surviving object carries the oncomplete callback, so showAmount
				// runs once per chain even though every object is tweened.
				GameObject lastObj = chainList.FindLast(o => o != null);

				foreach(GameObject obj in chainList)
				{
					if(obj)
					{
						Hashtable cht2 = new Hashtable();
						cht2.Add("x",batScript.centerPoint.transform.position.x);
						cht2.Add("y",batScript.centerPoint.transform.position.y);
						cht2.Add("z",batScript.centerPoint.transform.position.z);
						cht2.Add("time",0.75f);
						if(obj == lastObj)
						{
							cht2.Add("oncompletetarget", this.gameObject);
							cht2.Add("oncomplete","showAmount");
						}
						iTween.MoveTo(obj.gameObject, cht2);
					}	
				}
					
			}
			
				if(playerScore != oldScore)
				{
					goLerp = true;
				}
				// Counters older than one second are dropped, so links must arrive within a
				// one-second window measured from newScore.
				if(Time.time > newScore+1)
				{
					newScore = Time.time;
					totalChain = 0;
					newLink = 0;
				}
		}
	
	}
	/// <summary>
	/// The label copy starts 100 units past the center on z and fully transparent. The list is
	/// cleared last, so its Count is read before it empties.
	/// </summary>
	private void showAmount()
	{
		for (int i = 0; i < chainList.Count; i++) 
		{
			Destroy(chainList[i]);
		}
		chainTextMesh = Instantiate(fullChainTextMesh, new Vector3(batScript.centerPoint.transform.position.x, batScript.centerPoint.transform.position.y, batScript.centerPoint.transform.position.z+100), this.transform.rotation) as TextMesh;
		chainTextMesh.renderer.material.color = new Color(1,1,1,0);
		scoreMesh.text = chainList.Count + "X";
		
		showAmountB();
		chainList.Clear();
	}
	
	private void showAmountB()
	{
		if(ac.currentContext != SoundContext.TUTORIAL)
		{
			ac.sfx["bonus1"].Play();
		}	
		// The label fades in over 0.25s and springs to the center, then drifts 100 units up over
		// 2s.
		Hashtable cht1 = new Hashtable();
		cht1.Add("alpha", 1f);
		cht1.Add("time",0.25f);
		iTween.FadeTo(chainTextMesh.gameObject, cht1);
		
		Hashtable cht2 = new Hashtable();
		cht2.Add("x",batScript.centerPoint.transform.position.x);
		cht2.Add("y",batScript.centerPoint.transform.position.y);
		cht2.Add("z",batScript.centerPoint.transform.position.z);
		cht2.Add("easetype", "spring");
		cht2.Add("time",0.5f);
		iTween.MoveTo(chainTextMesh.gameObject, cht2);
		
		Hashtable cht3 = new Hashtable();
		cht3.Add("x",batScript.centerPoint.transform.position.x);
		cht3.Add("y",batScript.centerPoint.transform.position.y+100);
		cht3.Add("z",batScript.centerPoint.transform.position.z);
		cht3.Add("easetype", "easeInSine");
		cht3.Add("time",2f);
		iTween.MoveTo(chainTextMesh.gameObject, cht3);
		
		Hashtable cht4 = new Hashtable();
		cht4.Add("alpha", 0f);
		cht4.Add("time",0.5f);
		cht4.Add("delay",0.5f);
		cht4.Add("oncompletetarget", this.gameObject);
		cht4.Add("oncomplete","showLinkBonus");
		iTween.FadeTo(chainTextMesh.gameObject, cht4);
	}
	
	private void showLinkBonus()
	{
		// The first label shows newLink and scoreMesh shows the number of chain objects. A second,
		// bouncing label appears only when the two texts differ.
		if(chainTextMesh.text != scoreMesh.text)
		{
			Destroy(chainTextMesh.gameObject);
			textMesh1 = Instantiate(scoreMesh, batScript.centerPoint.transform.position, this.transform.rotation) as TextMesh;
			storedFlyTo = scoreFlyTo.position;
			showLinkBonusB(storedFlyTo);
		}
		else
		{
			Destroy(chainTextMesh.gameObject);	
		}
	}
	private void showLinkBonusB( Vector3 flyTo)
	{
		Hashtable cht2 = new Hashtable();
		cht2.Add("y",200);
		cht2.Add("time",1.5f);
		cht2.Add("easetype", "bounce");
		// MoveFrom starts the copy at y = 200 and bounces it down to its spawn point at the center
		// over 1.5s.
		iTween.MoveFrom(textMesh1.gameObject, cht2);
		if(ac.currentContext != SoundContext.TUTORIAL)
		{
			ac.sfx["bonus2"].Play();	
		}
	}
}
