/*
 * Holds one glyph's on/off state and fades it between two materials: ga when idle, gb when active.
 * Toggle picks a direction from the material currently in use, and Cancel forces a fade out. Each
 * fade runs as a coroutine driven by the fadingIn/fadingOut flags. Each entry point clears the
 * opposite flag, so a fade already running leaves its loop at its next tick.
 */
using UnityEngine;
using System.Collections;

public class Glyph : MonoBehaviour {
	
	public bool 		state;
	public Material 	ga;
	public Material 	gb;
	public Texture		textureMap;
	public int			tierIndex;
	public float		fadeTime = 1;
	public bool			fadingOut;
	public bool			fadingIn;
	public float		alpha;
	
	public void Start () {
	}
	
	public void Finalize () {
		if (ga != null) {
			gameObject.renderer.material = ga;
		} else {
			Debug.Log("MatA Is not Set");
		}	
	}
	
	IEnumerator FadeIn () {
		float fadeScalar = 0;
		// The name check keeps a glyph that already shows gb from being swapped again.
		if (gameObject.renderer.material.name != gb.name) {
			gameObject.renderer.material = gb;
			alpha = alpha*fadeScalar;
			gameObject.renderer.material.SetVector("_TintColor", new Vector4(0.0f, 1.0f, 1.0f, alpha));			
		}
		
		while (fadingIn) {
			// Ticks roughly 30 times a second and adds deltaTime/fadeTime each time, so with
			// fadeTime 1 the scalar reaches 1 in about a second and is clamped there.
			fadeScalar += Time.deltaTime/fadeTime;
			
			if (fadeScalar > 0.999f)
			{
				fadingIn = false;
				fadeScalar = 1f;
			}
					
			alpha = fadeScalar;
			gameObject.renderer.material.SetVector("_TintColor", new Vector4(0.0f, 1.0f, 1.0f, alpha));
			yield return new WaitForSeconds(1.0f/30.0f);
		}		
	}
	
	/// <summary>
	/// Fades the gb tint to 0 over fadeTime, then swaps back to ga and brings ga's _Color alpha up
	/// over a tenth of fadeTime (0.1 s by default).
	/// </summary>
	IEnumerator FadeOut () {	
		alpha = 1;
		float fadeScalar = 1;
		
		while (fadingOut) {
			fadeScalar -= Time.deltaTime/fadeTime;
			
			if (fadeScalar < 0.001f)
			{
				fadingOut = false;
				fadeScalar = 0f;
			}
			
			gameObject.renderer.material.SetVector("_TintColor", new Vector4(0.0f, 1.0f, 1.0f, alpha*fadeScalar));
			yield return new WaitForSeconds(1.0f/30.0f);
		}
		
		gameObject.renderer.material = ga;
		
		fadeScalar = 0;
		gameObject.renderer.material.SetVector("_Color", new Vector4(0.1f,
			0.0f, 
			0.0f, 
			alpha*fadeScalar));
		
		while (fadeScalar < 0.999f) {
			fadeScalar += Time.deltaTime/(fadeTime/10);
			gameObject.renderer.material.SetVector("_Color", new Vector4(0.1f,
				0.0f, 
				0.0f, 
				alpha*fadeScalar));
			yield return new WaitForSeconds(1.0f/30.0f);
		}		
	}
	
	public void Update () {
		// Reapplied every frame, so the glyph keeps its texture after each material swap.
		gameObject.renderer.material.mainTexture = textureMap;
	}
	
	public void Cancel () {
		if (state) {
			state = false;
			fadingOut = true;
			fadingIn = false;
			StartCoroutine("FadeOut");					
		}
	}
	
	public void Toggle () {
		// IndexOf rather than equality, because Unity names an instanced material "name
		// (Instance)".
		if (gameObject.renderer.material.name.IndexOf(ga.name) > -1) {
			fadingIn = true;
			fadingOut = false;
			state = true;
			StartCoroutine("FadeIn");
			
		} else {
			fadingOut = true;
			fadingIn = false;
			state = false;
			StartCoroutine("FadeOut");
		}
	}
}
