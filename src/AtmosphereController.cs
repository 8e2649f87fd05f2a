/*
 * Drives the scene's atmosphere through two modes, each of which restarts its own set of
 * coroutines and iTween tweens. Start records each particle emitter's base values and enters
 * midnight mode. A mode switch first stops every named coroutine and every tween on this object.
 * The coroutines only change shared fields (emit, intensity, targetProperties, fogState) or start
 * tweens whose update callbacks write lights and fog. FixedUpdate turns those fields into emitter
 * settings on each physics step, and Update spins the caustics light at a speed chosen by
 * atmoState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ATMOSPHERE CONTROLLER. Controls lighting, water caustics, and fog, all based on the state machine.
/// </summary>
public class AtmosphereController : MonoBehaviour {
	private enum States {
		StandardMode,
		MidnightMode
	}
	
	public bool emit;
	
	public int intensity; //Used to control the maxEmission of a particle emitter.
		
	public Color fogColorA;
	public Color fogColorB;
	public Color fogColorC;

	public Light causticsLight;
	public GameObject scoreLightRig; //Controls lights that pulse 
	public Color sunset;
	
	public float fogDuration = 5;
	public float roundDuration = 360;
	
	public GameObject particleEmitterA;
	public GameObject particleEmitterB;
	public GameObject particleEmitterC;
	public GameObject particleEmitterColor;
	
	/// <summary>
	/// Set to null whenever intensity changes, so FixedUpdate rebuilds it from baseProperties on
	/// its next step.
	/// </summary>
	public Dictionary<string, float> targetProperties;	//Used to tween our intensity based on emitter properties.
	private Dictionary<string, float> baseProperties;	//Used to tween our intensity based on emitter properties.

	private int fogState;
	private int atmoState;
	
	/// <summary>
	/// FixedUpdate's dictionary lookups depend on baseProperties being filled here, and all four
	/// emitter fields must be assigned or these reads throw.
	/// </summary>
	void Start()
	{
		//Store the base values of everything we are going to tween over.
		baseProperties = new Dictionary<string, float>();
		baseProperties.Add("a.emit", particleEmitterA.particleEmitter.emit ? 1 : 0);
		baseProperties.Add("b.emit", particleEmitterB.particleEmitter.emit ? 1 : 0);
		baseProperties.Add("c.emit", particleEmitterC.particleEmitter.emit ? 1 : 0);
		baseProperties.Add("color.emit", particleEmitterColor.particleEmitter.emit ? 1 : 0);
		
		baseProperties.Add("a.maxEmission", particleEmitterA.particleEmitter.maxEmission);
		baseProperties.Add("b.maxEmission", particleEmitterB.particleEmitter.maxEmission);
		baseProperties.Add("c.maxEmission", particleEmitterC.particleEmitter.maxEmission);
		baseProperties.Add("color.maxEmission", particleEmitterColor.particleEmitter.maxEmission);
		
		InitiateMidnightMode();
	}
//.....normal	
	public void InitiateStandardMode()
	{
		atmoState = (int)States.StandardMode;
		
		// These stop coroutines by name, which matches the string-based StartCoroutine calls
		// below; iTween.Stop also ends any light or fog tweens still running.
		StopCoroutine("PulsateMidnightLights");
		StopCoroutine("PeriodicallyToggle");
		StopCoroutine("IncrementEmit_SixMinutes");
		StopCoroutine("AdjustFog");
		iTween.Stop(gameObject);
		
		//turn off tha lights
		for(int i = 0; i < 3; i++)
			scoreLightRig.GetComponentsInChildren<Light>()[i].intensity = 0;
		
		RenderSettings.fogDensity = 0.1F;
		
		StartCoroutine("PeriodicallyToggle");
		StartCoroutine("IncrementEmit_SixMinutes");
		// Only standard mode cycles the fog colour and sweeps the main light, while midnight mode
		// keeps whatever fog colour is current when it starts.
		StartCoroutine("AdjustFog");
		SunsetMainLight();
	}
	
//.....midnight	
	public void InitiateMidnightMode()
	{
		atmoState = (int)States.MidnightMode;
		
		StopCoroutine("AdjustFog");
		StopCoroutine("PeriodicallyToggle");
		StopCoroutine("IncrementEmit_SixMinutes");
		StopCoroutine("PulsateMidnightLights");
		iTween.Stop(gameObject);
		
		//start tha lights! woot!
		for(int i =0; i < 3; i++)
			scoreLightRig.GetComponentsInChildren<Light>()[i].intensity = 1;
		
		RenderSettings.fogDensity = 0.025F;
		
		causticsLight.color = new Color(1,1,1,1);
		
		
		StartCoroutine("PeriodicallyToggle");
		StartCoroutine("IncrementEmit_SixMinutes");
		

		// Only midnight mode pulses the three score lights, and the loops above assume
		// scoreLightRig has at least three Light children.
		StartCoroutine("PulsateMidnightLights");
		
	}

	void Update()
	{
		Debug.Log(atmoState);
		// Rotate takes degrees, so the caustics light turns about 1 degree per second at midnight
		// and 0.25 degrees per second in standard mode.
		switch(atmoState)
		{
			case ((int)States.StandardMode):
				causticsLight.transform.Rotate(Vector3.forward * (Time.deltaTime * 0.25F), Space.World);
			break;
			
			case ((int)States.MidnightMode):
				causticsLight.transform.Rotate(Vector3.forward * Time.deltaTime, Space.World);
			break;
		}
	}

	IEnumerator PulsateMidnightLights()
	{
		while(true)
		{
			Hashtable htUp = new Hashtable();
			htUp.Add("from", 3F);
			// All three lights share one random target on each pass, while each light gets its own
			// start value and its own 1 to 4 second duration.
			htUp.Add("to", Random.Range(0.5F, 5F));
			htUp.Add("easetype", "easeInOutSine");
			htUp.Add("time", 0F);
			
			htUp["from"] = scoreLightRig.GetComponentsInChildren<Light>()[0].intensity;
			htUp["time"] = Random.Range(1F, 4F);
			htUp["onupdate"] = "AdjustScoreLight1";
			iTween.ValueTo(gameObject, htUp);
			
			htUp["from"] = scoreLightRig.GetComponentsInChildren<Light>()[1].intensity;
			htUp["time"] = Random.Range(1F, 4F);
			htUp["onupdate"] = "AdjustScoreLight2";
			iTween.ValueTo(gameObject, htUp);
			
			htUp["from"] = scoreLightRig.GetComponentsInChildren<Light>()[2].intensity;
			htUp["time"] = Random.Range(1F, 4F);
			htUp["onupdate"] = "AdjustScoreLight3";
			iTween.ValueTo(gameObject, htUp);
			
			// The 8 second wait outlasts the longest 4 second tween, so each pass finishes before
			// the next one starts from the intensity it reached.
			yield return new WaitForSeconds(8F);	
		}
	}
	
	void AdjustScoreLight1(float v)
	{
		scoreLightRig.GetComponentsInChildren<Light>()[0].intensity = v;
	}
	void AdjustScoreLight2(float v)
	{
		scoreLightRig.GetComponentsInChildren<Light>()[1].intensity = v;
	}
	void AdjustScoreLight3(float v)
	{
		scoreLightRig.GetComponentsInChildren<Light>()[2].intensity = v;
	}
	
	/// <summary>
	/// With the default roundDuration of 360, the main light rotates and tints to sunset over 360
	/// seconds and the caustics turn over 720 seconds; both objects are looked up by name.
	/// </summary>
	void SunsetMainLight()
	{
		Hashtable tweenRotation = new Hashtable();
		tweenRotation.Add("rotation", new Vector3(18.5F, 315F, 0F));
		tweenRotation.Add("time", roundDuration);
		tweenRotation.Add("islocal", true);
		tweenRotation.Add("easetype","linear");
		
		Hashtable tweenCausticsRotation = new Hashtable();
		tweenCausticsRotation.Add("rotation", new Vector3(0F, 0F, 360F));
		tweenCausticsRotation.Add("time", roundDuration * 2);
		tweenCausticsRotation.Add("islocal", true);
		tweenCausticsRotation.Add("easetype", "easeInOutSine");
		
		iTween.RotateTo(GameObject.Find("Caustics"), tweenCausticsRotation);
		iTween.RotateTo(GameObject.Find("MainLightContainer"), tweenRotation);
		iTween.ColorTo(GameObject.Find("MainLightContainer"), sunset, roundDuration);
	}
	
	IEnumerator AdjustFog()
	{
		while(true)
		{
			Hashtable ht = new Hashtable();
			ht.Add("onupdate", "SetFogColor");
			// fogState steps through 0, 1 and 2 and then wraps to 0, tweening from the current fog
			// colour to A, then B, then C.
			switch(fogState)
			{
				case (0):
					ht.Add("from", RenderSettings.fogColor);
					ht.Add("to", fogColorA);
					ht.Add("time", fogDuration);
					iTween.ValueTo(gameObject, ht);
					
					fogState = 1;
				break;
				
				case (1):
					ht.Add("from", RenderSettings.fogColor);
					ht.Add("to", fogColorB);
					ht.Add("time", fogDuration);
					
					iTween.ValueTo(gameObject, ht);
					
					fogState = 2;
				break;
				
				case (2):
					ht.Add("from", RenderSettings.fogColor);
					ht.Add("to", fogColorC);
					ht.Add("time", fogDuration);
					
					iTween.ValueTo(gameObject, ht);
					
					fogState = 0;
				break;
			}
			// With fogDuration 5, each tween takes 5 seconds and the loop waits 6.25 seconds, so
			// each colour holds for 1.25 seconds.
			yield return new WaitForSeconds(fogDuration * 1.25F);
		}
	}
	
	

	void SetFogColor(Color clr)
	{
		RenderSettings.fogColor = clr;
	}
	
	IEnumerator PeriodicallyToggle()
	{
		while(true)
		{
			// FixedUpdate copies this flag onto all four emitters, so they switch on and off every
			// 2.5 seconds.
			emit = !emit;
			yield return new WaitForSeconds(2.5F);
		}
	}
	
	IEnumerator IncrementEmit_SixMinutes()
	{
		// intensity is never reset here, so once it has reached 10, a later call only sets emit
		// and then ends.
		emit = true;
		int max = 10;
		while(intensity < max)
		{
			intensity++;
			targetProperties = null;
			// roundDuration / max gives 36 seconds per step by default, so intensity climbs from 0
			// to 10 over one 360 second round.
			yield return new WaitForSeconds(roundDuration / max);
		}
	}

	void FixedUpdate()
	{
		//Make sure we always have the right properties to set
		if(targetProperties == null)
		{
			targetProperties = new Dictionary<string, float>();
			// Each target is the base plus five per intensity step; for example, a base of 10 at
			// intensity 4 gives 30.
			targetProperties.Add("a.maxEmission", intensity*5+baseProperties["a.maxEmission"]);
			targetProperties.Add("b.maxEmission", intensity*5+baseProperties["b.maxEmission"]);
			targetProperties.Add("c.maxEmission", intensity*5+baseProperties["c.maxEmission"]);
			targetProperties.Add("color.maxEmission", intensity*5+baseProperties["color.maxEmission"]);
		}
		
		
		particleEmitterA.particleEmitter.emit = emit;
		particleEmitterB.particleEmitter.emit = emit;
		particleEmitterC.particleEmitter.emit = emit;
		particleEmitterColor.particleEmitter.emit = emit;
		
		
		if(emit)
		{
			// Mathf.Lerp clamps its factor to the range 0 to 1, so once Time.time passes 1 second
			// these lines simply set the target values.
			particleEmitterA.particleEmitter.maxEmission = (Mathf.Lerp(baseProperties["a.maxEmission"], targetProperties["a.maxEmission"], Time.time));
			particleEmitterB.particleEmitter.maxEmission = (Mathf.Lerp(baseProperties["b.maxEmission"], targetProperties["b.maxEmission"], Time.time));
			particleEmitterC.particleEmitter.maxEmission = (Mathf.Lerp(baseProperties["c.maxEmission"], targetProperties["c.maxEmission"], Time.time));
			// The colour emitter ignores its base as a target, and intensity*5/4 uses integer
			// division, so intensity 3 gives a minimum of 3 and a maximum of 15.
			particleEmitterColor.particleEmitter.minEmission=(Mathf.Lerp(baseProperties["color.maxEmission"], intensity*5/4, Time.time));
			particleEmitterColor.particleEmitter.maxEmission=(Mathf.Lerp(baseProperties["color.maxEmission"], intensity*5, Time.time));
		}
	}
	
}
