/*
 * Drives one of four elemental light shows (earth, air, fire and water) on a scene light, a spot
 * light, a particle emitter and a trail. Each public effect method sets the trail colour and the
 * light's cookie and colour, records its name in lastInvokedEffect and plays a sound. It then
 * starts two coroutines that overlap: Startup at 0.05 s switches everything on and runs the
 * effect's own animation, and Shutdown at 2 s fades it all out. Both coroutines branch on
 * lastInvokedEffect, so that field is the state they share. The light's intensity is tweened
 * through iTween, which reports each value back to ChangeSceneLightIntensity.
 */
using UnityEngine;
using System.Collections;

public class ElementusPathController : MonoBehaviour {
	
	private AudioController 	ac;
	
	public GameObject 			particlesContainer;
	public ParticleAnimator 	particlesObject;
	public ParticleEmitter 		particlesEmitter;
	
	public GameObject 			secondaryTracer;
	
	public GameObject 			sceneLight;
	public Light 				spotLight;
	
	public Color 				earthColor;
	public Color 				airColor;
	public Color 				fireColor;
	public Color 				waterColor;
	
	public Color 				earthColorAlt;
	public Color 				airColorAlt;
	public Color 				fireColorAlt;
	public Color 				waterColorAlt;
	
	public Color 				earthColorBG;
	public Color 				airColorBG;
	public Color 				fireColorBG;
	public Color 				waterColorBG;
	
	public Texture				earthCookie;
	public Texture				airCookie;
	public Texture				fireCookie;
	public Texture				waterCookie;
	
	public float 				haloStrength;
	public int 					lastAnimated;
	public string 				lastInvokedEffect;
	
	/// <summary>
	/// Peak intensity that Startup fades up to for Earth, Fire and Water. Air flickers to 10
	/// instead.
	/// </summary>
	private float				sceneLightMax = 1f;
	
	private	Quaternion			sceneLightRotation;
	/// <summary>
	/// The scene light's local rotation as it was at Start. Shutdown restores it after Fire and
	/// Water have rotated the light.
	/// </summary>
	private	Quaternion			fire_lightRotation;
	
	// Use this for initialization
	void Start () {
		ac = AudioController.Instance;
		
		particlesEmitter.emit = false;
		
		// The light starts dark, so the first Startup fade begins from 0.
		sceneLight.GetComponentInChildren<Light>().intensity = 0;
		
		fire_lightRotation = sceneLight.transform.localRotation;
		
		animation["elementus-path-curves"].speed = 2;
	}
	
	/// <summary>
	/// Each StartCoroutine runs Shutdown only up to its first wait. Shutdown reads
	/// lastInvokedEffect after 3.5 s, so its final switch uses whatever value the field holds at
	/// that time, not the one set just before the call.
	/// </summary>
	public void Cancel () {
		lastInvokedEffect = "Fire";
		StartCoroutine("Shutdown");
		
		lastInvokedEffect = "Earth";
		StartCoroutine("Shutdown");
		
		lastInvokedEffect = "Air";
		StartCoroutine("Shutdown");
		
		lastInvokedEffect = "Water";
		StartCoroutine("Shutdown");		
	}
	
	/// <summary>
	/// Cycles through the effects 0→1→2→3→0, one every 7 s. A lastAnimated value outside 0–3
	/// matches no case, so the loop then only waits.
	/// </summary>
	IEnumerator TestCase () {
		Debug.Log("TestCase");
		while(true) {
			switch (lastAnimated) {
				case 0:
					Earth();
					lastAnimated = 1;
					break;
				case 1:
					Air();
					lastAnimated = 2;
					break;
				case 2:
					Fire();
					lastAnimated = 3;
					break;
				case 3:
					Water();
					lastAnimated = 0;
					break;
				
			}			
			yield return new WaitForSeconds(7f);
		}
	}
	
	/// <summary>
	/// Startup and Shutdown run at the same time. Shutdown's fade-out starts 2 s in, even while
	/// Startup's animation for Air or Earth is still running.
	/// </summary>
	public void Earth() {
		lastInvokedEffect = "Earth";
		secondaryTracer.GetComponent<TrailRenderer>().material.color = earthColorAlt;
		sceneLight.GetComponentInChildren<Light>().cookie = earthCookie;
		sceneLight.GetComponentInChildren<Light>().color = earthColorBG;
		StartCoroutine("Startup");
		StartCoroutine("Shutdown");
		DoAnimate();
		ac.sfx["earth_special"].Play();
	}
	
	public void Air() {
		lastInvokedEffect = "Air";
		secondaryTracer.GetComponent<TrailRenderer>().material.color = airColorAlt;
		sceneLight.GetComponentInChildren<Light>().cookie = airCookie;
		sceneLight.GetComponentInChildren<Light>().color = airColorBG;
		StartCoroutine("Startup");
		StartCoroutine("Shutdown");	
		DoAnimate();
		ac.sfx["air_special"].Play();
	}
	
	public void Fire() {
		lastInvokedEffect = "Fire";
		secondaryTracer.GetComponent<TrailRenderer>().material.color = fireColorAlt;
		sceneLight.GetComponentInChildren<Light>().cookie = fireCookie;
		sceneLight.GetComponentInChildren<Light>().color = fireColorBG;
		StartCoroutine("Startup");
		StartCoroutine("Shutdown");			
		ac.sfx["fire_special"].Play();
	}
	
	public void Water() {
		lastInvokedEffect = "Water";
		secondaryTracer.GetComponent<TrailRenderer>().material.color = waterColorAlt;
		sceneLight.GetComponentInChildren<Light>().cookie = waterCookie;
		sceneLight.GetComponentInChildren<Light>().color = waterColorBG;
		StartCoroutine("Startup");
		StartCoroutine("Shutdown");
		ac.sfx["water_special"].Play();
	}
	
	IEnumerator Startup () {		
		yield return new WaitForSeconds(0.05f);
		particlesEmitter.emit = true;
		spotLight.active = true;
		sceneLight.active = true;
		
		// Fades from the light's current intensity up to sceneLightMax over 1 s. iTween calls
		// ChangeSceneLightIntensity on this object with each value.
		Hashtable sceneLightIntensityHT = new Hashtable();
		sceneLightIntensityHT.Add("from", sceneLight.GetComponentInChildren<Light>().intensity);
		sceneLightIntensityHT.Add("to", sceneLightMax);
		sceneLightIntensityHT.Add("time", 1f);
		sceneLightIntensityHT.Add("easetype", "easeInOutSine");
		sceneLightIntensityHT.Add("onUpdate", "ChangeSceneLightIntensity");
		
		Hashtable slHT;
		
		switch (lastInvokedEffect) {
			case "Earth":
				Hashtable camHT = new Hashtable();
				camHT.Add("x", 0.5f);
				camHT.Add("y", 1f);
				camHT.Add("z", 0.5f);
				camHT.Add("delay", 0.5f);
				camHT.Add("time", 3f);
				iTween.ShakePosition(GameObject.Find("Main Camera"), camHT );
				
				iTween.ValueTo(gameObject, sceneLightIntensityHT);				
				break;  
			case "Air":
				// Flicker loop: the light jumps to 10, waits a spark of 0.01–0.12 s, then fades to
				// 0 over a hold of 0.1–1.0 s. Each pass uses up spark+hold seconds, so the loop
				// stops once 3 s are spent, and the last pass can run past that (for example, 2.5
				// s left, then 0.1+0.9 ends at 3.5 s).
				float totalTime = 3f;
				while (totalTime > 0) {
					sceneLight.GetComponentInChildren<Light>().intensity = 10f;
					
					float spark = Random.Range(0.01f, 0.12f);
					yield return new WaitForSeconds(spark);
					totalTime = totalTime - spark;
					
					float hold = Random.Range(0.1f, 1.0f);
					
					Hashtable lhtA = new Hashtable();
					lhtA.Add("from", 10.0f);
					lhtA.Add("to", 0.0f);
					lhtA.Add("time", hold -0.01f);
					lhtA.Add("onUpdate", "ChangeSceneLightIntensity");
					iTween.ValueTo(gameObject, lhtA);
					
					totalTime = totalTime - hold;
					yield return new WaitForSeconds(hold);
				}
				break;
			case "Fire":
				Debug.Log("Fire");
				slHT = new Hashtable();
				// Adds 15 degrees about local z over 3 s. Shutdown snaps the light back to the
				// rotation stored at Start.
				slHT.Add("z", 15.0f);
				slHT.Add("time", 3f);
				slHT.Add("islocal", true);
				slHT.Add("easetype", "easeInOutSine");
				iTween.RotateAdd(sceneLight, slHT);
				
				iTween.ValueTo(gameObject, sceneLightIntensityHT);
				break;
			case "Water":
				slHT = new Hashtable();
				// iTween's RotateBy counts in full turns, so 0.075 turns the light 27 degrees
				// about z.
				slHT.Add("z", 0.075f);
				slHT.Add("time", 3.5f);
				slHT.Add("islocal", true);
				slHT.Add("easetype", "easeInOutSine");
				iTween.RotateBy(sceneLight, slHT);
				
				iTween.ValueTo(gameObject, sceneLightIntensityHT);
				break;
		}
		
	}
	
	/// <summary>
	/// Callback for iTween: every ValueTo here sends its value to this method by name.
	/// </summary>
	public void ChangeSceneLightIntensity (float f) {
		sceneLight.GetComponentInChildren<Light>().intensity = f;
	}
	
	/// <summary>
	/// Starts 2 s after the effect. It stops particles and the spot light, fades the scene light
	/// from its current intensity to 0 over 1 s, and 1.5 s later makes a per-effect reset.
	/// </summary>
	IEnumerator Shutdown () {
		yield return new WaitForSeconds(2f);
		particlesEmitter.emit = false;
		spotLight.active = false;
		
		Hashtable sceneLightIntensityHT = new Hashtable();
		sceneLightIntensityHT.Add("from", sceneLight.GetComponentInChildren<Light>().intensity);
		sceneLightIntensityHT.Add("to", 0);
		sceneLightIntensityHT.Add("time", 1f);
		sceneLightIntensityHT.Add("easetype", "easeInOutSine");
		sceneLightIntensityHT.Add("onUpdate", "ChangeSceneLightIntensity");
		iTween.ValueTo(gameObject, sceneLightIntensityHT);
		
		yield return new WaitForSeconds(1.5f);
		switch (lastInvokedEffect) {
			case "Earth":				
				break;
			case "Air":				
				// Sets intensity to 0 directly, since a flicker started by Startup can still drive
				// the light after the fade.
				sceneLight.GetComponentInChildren<Light>().intensity = 0;
				break;
			case "Water":
				sceneLight.transform.localRotation = fire_lightRotation;
				break;
			case "Fire":
				sceneLight.transform.localRotation = fire_lightRotation;
				break;
		}
	}
	
	void DoAnimate () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the spot light toward the object named "Main Camera" every frame.
		spotLight.transform.LookAt(GameObject.Find("Main Camera").transform);
	}
}
