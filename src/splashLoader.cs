/*
 * Runs the splash and loading screen. Start hides the logos and the key light, then launches two
 * independent loops: a key-light fade that hands off to an endless widen and narrow spotlight
 * cycle, and a coroutine that shows three logos in turn between camera fades. Each frame, Update
 * averages the streaming progress of two levels into value. That value drives the filling's
 * height, the sparkle strength and, at 100, a pulsing full state. Once both levels are streamed,
 * the percent text gives way to a prompt, and any key fades to black and loads the menu.
 */
using System.Collections;
using UnityEngine;

public class splashLoader : MonoBehaviour
{

	/// <summary>
	/// Load percentage from 0 to 100; Update overwrites it every frame.
	/// </summary>
	public float value = 0.5f;
	public Color baseColor;

	private float _value;
	private float _fillingTransitionTime = 4f;
	private float rnd_var;
	
	public Transform filling;
	public ParticleEmitter sparkles;
	public GameObject highlight;
	public GameObject highlight_accent;
	public GameObject highlight_sphere;
	
	public GameObject lorlerixLogo;
	public GameObject ffLogo;
	public GameObject elementusLogo;
	
	public Light keyLight;
	public Light fillLight;
	
	public GUIText loaderText;
	
	private float sparkles_minEnergy;
	private float sparkles_maxEnergy;
	private float sparkles_minEmission;
	private float sparkles_maxEmission;
	private Vector3 sparkles_localVelocity;
	
	private bool isAnimatingValue;
	
	private float spotAngleMin = 37f;

	private float spotAngleMax = 42f;
	
	private Color fullEffect = new Color();
	
	private float procentLoaded;
	private bool up;
	private bool isText;
	
	private bool isNumerics = true;
	
	
	IEnumerator Start()
	{
		// The emitter's starting settings become the full-progress baselines that Update scales by
		// value/100.
		sparkles_minEnergy = this.sparkles.minEnergy;
		sparkles_maxEnergy = this.sparkles.maxEnergy;
		sparkles_minEmission = this.sparkles.minEmission;
		sparkles_maxEmission = this.sparkles.maxEmission;
		sparkles_localVelocity = this.sparkles.localVelocity;
		fullEffect = baseColor;
		
		filling.transform.localScale = new Vector3(1,1,0);	
		
		
		keyLight.intensity = 0;	
		lorlerixLogo.renderer.material.color = new Color(1,1,1,0);	
		ffLogo.renderer.material.color = new Color(1,1,1,0);
		elementusLogo.renderer.material.color = new Color(1,1,1,0);
		FadeInKeyLight();
		StartCoroutine("FadeInLogos");
		yield return new WaitForSeconds(0);
			
	}
	
	IEnumerator FadeInLogos()
	{
		
		Hashtable cht = new Hashtable();
		cht.Add ("amount",1f);
		cht.Add ("time",2f);
		
		Hashtable cht2 = new Hashtable();
		cht2.Add ("amount",0f);
		cht2.Add ("time",2f);
		
		
		
		iTween.CameraFadeAdd();
		// With amount 1, CameraFadeFrom starts the view black and clears it over 2s while the
		// first logo fades in.
		iTween.CameraFadeFrom(cht);
		
		
		Hashtable hash = new Hashtable();
     	hash.Add("from", 0f);
     	hash.Add("to", 1f);
   	  	hash.Add("time",0.25f);
   	  	hash.Add("easetype", "easeInOutSine");
		hash.Add ("onupdate", "AdjustLogoAlpha");
      	iTween.ValueTo(gameObject, hash);
		// Each logo stays up about five seconds. The camera then fades to black while the logo's
		// alpha runs back to 0 over 2s, reusing the same hash and its onupdate method.
		yield return new WaitForSeconds(5);
		
		iTween.CameraFadeTo(cht);
		hash["from"] = 1f;
     	hash["to"] = 0f;
   	  	hash["time"] = 2f;
      	iTween.ValueTo(gameObject, hash);
		
		yield return new WaitForSeconds(2);
		
		iTween.CameraFadeTo(cht2);
		
		Hashtable hash2 = new Hashtable();
		hash2.Add("from", 0f);
     	hash2.Add("to", 1f);
   	  	hash2.Add("time",0.25f);
   	  	hash2.Add("easetype", "easeInOutSine");
		hash2.Add ("onupdate", "AdjustLogoAlpha2");
      	iTween.ValueTo(gameObject, hash2);
		yield return new WaitForSeconds(5);
		
		
		iTween.CameraFadeTo(cht);
		yield return new WaitForSeconds(1);
		// The second logo is hidden while the screen is dark, then the view clears and the third
		// logo fades in and stays.
		AdjustLogoAlpha2(0);
		iTween.CameraFadeTo(cht2);
		Hashtable hash3 = new Hashtable();
		hash3.Add("from", 0f);
     	hash3.Add("to", 1f);
   	  	hash3.Add("time",0.25f);
   	  	hash3.Add("easetype", "easeInOutSine");
		hash3.Add ("onupdate", "AdjustLogoAlpha3");
      	iTween.ValueTo(gameObject, hash3);
		
		
	}
	
	
	private void AdjustLogoAlpha(float newAlpha)
	{
		lorlerixLogo.renderer.material.color = new Color(1,1,1,newAlpha);
	}
	private void AdjustLogoAlpha2(float newAlpha)
	{
		ffLogo.renderer.material.color = new Color(1,1,1,newAlpha);
	}
	private void AdjustLogoAlpha3(float newAlpha)
	{
		elementusLogo.renderer.material.color = new Color(1,1,1,newAlpha);
	}
	
	private void ShowMeter()
	{
		
	}
	
		/// <summary>
		/// Raises the key light from 0 to 1.25 intensity over 3s, then hands off to ExpandLight.
		/// </summary>
		private void FadeInKeyLight()
	{
		Hashtable hash = new Hashtable();
     	hash.Add("from", 0f);
     	hash.Add("to", 1.25f );
   	  	hash.Add("time",3f);
   	  	hash.Add("easetype", "easeInOutSine");
		hash.Add("oncomplete", "ExpandLight");
		hash.Add ("onupdate", "AdjustSpotIntensity");
      	iTween.ValueTo(gameObject, hash);
	}
	
	/// <summary>
	/// ExpandLight and ContractLight call each other on completion, swinging the spot angle between
	/// 42 and 37 degrees every 3s for as long as the object exists.
	/// </summary>
	private void ExpandLight()
	{
		Hashtable hash = new Hashtable();
     	hash.Add("from", keyLight.spotAngle);
     	hash.Add("to", spotAngleMax);
   	  	hash.Add("time", 3f);
   	  	hash.Add("easetype", "easeInOutSine");
		hash.Add ("onupdate", "AdjustSpotAngle");
		hash.Add("oncomplete", "ContractLight");
      	iTween.ValueTo(gameObject, hash);
	}
	
	private void ContractLight()
	{
		Hashtable hash = new Hashtable();
     	hash.Add("from", keyLight.spotAngle);
     	hash.Add("to", spotAngleMin);
   	  	hash.Add("time", 3f);
   	  	hash.Add("easetype", "easeInOutSine");
		hash.Add ("onupdate", "AdjustSpotAngle");
		hash.Add("oncomplete", "ExpandLight");
      	iTween.ValueTo(gameObject, hash);
	}
	
	private void AdjustSpotAngle(float theAngle)
	{
		keyLight.spotAngle = theAngle;
	}
	
	private void AdjustSpotIntensity(float f)
	{
		keyLight.intensity = f;
	}
	
	/// <summary>
	/// VariateUp and VariateDown alternate on completion. They add and then remove the same random
	/// 0.01–0.02 of z scale, so the filling wobbles around its level without drifting.
	/// </summary>
	private void VariateUp()
	{
		rnd_var = UnityEngine.Random.Range(0.01f, 0.02f);
	  	Hashtable args = new Hashtable();
	  	args.Add("z", rnd_var);
	  	args.Add("time", 1);
	 	args.Add("easetype", "spring");
		args.Add("oncompletetarget", this.gameObject);
		args.Add("oncomplete","VariateDown");
		iTween.ScaleAdd(filling.gameObject, args);
	}
	
	
	private void VariateDown()
	{
	  	Hashtable args = new Hashtable();
	  	args.Add("z", -rnd_var);
	  	args.Add("time", 1);
	 	args.Add("easetype", "spring");
		args.Add("oncompletetarget", this.gameObject);
		args.Add("oncomplete","VariateUp");
		iTween.ScaleAdd(filling.gameObject, args);
	}
	
	private IEnumerator AnimationEnded()
	{
		yield return new WaitForSeconds(_fillingTransitionTime);
		this.isAnimatingValue = false;
	}
	
	private void StartGame()
	{
		Application.LoadLevel("start");	
	}
	
	private void SwapCopy()
	{
		loaderText.text = "Click To Begin";
		Hashtable cht = new Hashtable();
		cht.Add("from",0f);
		cht.Add("to",1f);
		cht.Add("time",0.5f);
		cht.Add("onupdatetarget", this.gameObject);
		cht.Add("onupdate", "AdjustLoaderTextAlpha");
		iTween.ValueTo(this.gameObject, cht);
	}
	
	private void AdjustLoaderTextAlpha(float f)
	{
		loaderText.material.color = new Color(1,1,1,f);
	}
	
	private void Update()
	{
		// Average of two levels' stream progress as a percent; for example, 1.0 and 0.5 give 75.
		procentLoaded = ((Application.GetStreamProgressForLevel("start") + Application.GetStreamProgressForLevel("singlePlay 1"))/2f)*100f;
		value = procentLoaded;
		
		if(isNumerics == true)
		{
			loaderText.text = (int)procentLoaded+"%";
		}
		
		if(Application.GetStreamProgressForLevel("start") == 1 && Application.GetStreamProgressForLevel("singlePlay 1") == 1)
		{
			// isText makes this transition run once. The percent text fades out over 0.5s, then
			// SwapCopy sets the prompt and fades it back in.
			if(isNumerics == true && isText == false)
			{
				isNumerics = false;
				isText = true;
				Hashtable cht = new Hashtable();
				cht.Add("from",1f);
				cht.Add("to",0f);
				cht.Add("time",0.5f);
				cht.Add("oncompletetarget", this.gameObject);
				cht.Add("oncomplete", "SwapCopy");
				cht.Add("onupdatetarget", this.gameObject);
				cht.Add("onupdate", "AdjustLoaderTextAlpha");
				iTween.ValueTo(this.gameObject, cht);
			}
			
			// Any key or mouse press starts a 2s fade to black whose completion loads the start
			// level; each further press starts another fade.
			if(Input.anyKeyDown)
			{
				Hashtable cht = new Hashtable();
				cht.Add ("amount",1f);
				cht.Add ("time",2f);
				cht.Add("oncompletetarget", this.gameObject);
				cht.Add("oncomplete", "StartGame");
				iTween.CameraFadeAdd();
				iTween.CameraFadeTo(cht);
			
			}
		}
		
		
		// A new tween starts only on frames where value changed. It resizes the filling to
		// value/100 over 4s before the wobble loop takes over.
		if (this.value != this._value)
		{
			Hashtable args = new Hashtable();
			args.Add("z",this.value/100);
			args.Add("time",this._fillingTransitionTime);
			args.Add("oncompletetarget", this.gameObject);
			args.Add("oncomplete","VariateUp");
			
			iTween.ScaleTo(filling.gameObject, args);

			StartCoroutine("AnimationEnded");

			 this.isAnimatingValue = true;
		}

				// Sparkles scale linearly with progress; for example, at 50 the energy and
				// emission ranges are half their baselines.
				this.sparkles.minEnergy = this.sparkles_minEnergy*(this.value/100);
				this.sparkles.maxEnergy = this.sparkles_maxEnergy*(this.value/100);
				this.sparkles.minEmission = this.sparkles_minEmission*(this.value/100);
				this.sparkles.maxEmission = this.sparkles_maxEmission*(this.value/100);
				Vector3 localVelocity = this.sparkles_localVelocity;
				localVelocity.y = this.sparkles_localVelocity.y*(this.value/100);
				this.sparkles.localVelocity = localVelocity;
				
				
		// In the full state, alpha falls at 3.75 per second until it is below 0.5, then rises
		// until it is above 1.75, and repeats.
		if(value == 100)
		{
			if(up == false)
			{
			fullEffect.a -= 3.75f*Time.deltaTime;
			if(fullEffect.a < 0.5f)
			{
				up = true;	
			}
			}
			
			if(up == true)
			{
			fullEffect.a += 3.75f*Time.deltaTime;
			if(fullEffect.a > 1.75f)
			{
				up = false;	
			}
			}
			filling.renderer.material.color = fullEffect;
			
			highlight.active = true;
			highlight_accent.active = true;
			highlight_sphere.active = true;
			
			this.gameObject.GetComponent<Animation>().Play();
			
			// This overwrites the cached baseline, so from here on the scaling above uses 0.25 as
			// the vertical sparkle speed.
			sparkles_localVelocity.y = 0.25f;
			sparkles.localVelocity = sparkles_localVelocity;
						
			// The accent turns 75 degrees about its local down axis on every frame, so its speed
			// follows the frame rate.
			this.highlight_accent.transform.Rotate(Vector3.down * 75, Space.Self);
		}
		else
		{
			// Below 100 the highlights are hidden and the animation returns to its start. The
			// filling's alpha resets to 1 for the next time it fills.
			highlight.active = false;
			highlight_accent.active = false;
			highlight_sphere.active = false;
			this.gameObject.GetComponent<Animation>().Rewind();
			this.gameObject.GetComponent<Animation>().Stop();
			fullEffect.a = 1;
			filling.renderer.material.color = fullEffect;
		}
		
		// Stored last so the next frame compares against this frame's value.
		this._value = this.value;
	}
}
