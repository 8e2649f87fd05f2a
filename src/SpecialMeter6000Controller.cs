/*
 * Animates a meter from the public value. When value changes, iTween scales the filling's z to
 * value/100 over four seconds, and a spring wobble follows. Each frame the sparkle settings cached
 * in Start are scaled by the meter level. At exactly 100 the arrow and highlights are shown, the
 * filling's alpha pulses and the accent texture flips; below 100 all of that is hidden and reset.
 */
using UnityEngine;
using System.Collections;

public class SpecialMeter6000Controller : MonoBehaviour {
	private AudioController	ac;
	public float value = 0.5f;
	/// <summary>
	/// Value seen at the end of the previous Update. A difference starts a new tween, and the
	/// sparkles and the 100 check read this field, so they lag value by one frame.
	/// </summary>
	private float _value = 0;

	public Color baseColor;

	private float rnd_var;
	public Transform filling;
	public ParticleEmitter sparkles;

	private float _fillingTransitionTime = 4;

	public GameObject highlight;
	public GameObject highlight_accent;
	public GameObject highlight_sphere;

	public Texture primary_special_highlight_sparkle_texture;
	public Texture secondary_special_highlight_sparkle_texture;

	private float sparkles_minEnergy;
	private float sparkles_maxEnergy;
	private float sparkles_minEmission;
	private float sparkles_maxEmission;
	private Vector3 sparkles_localVelocity;

	private bool isAnimatingValue = false;
	private bool up = false;

	private Color fullEffect = new Color();

	public GameObject arrowEffect;

	private void Start () {
		ac = AudioController.Instance;

		sparkles_minEnergy = sparkles.minEnergy;
		sparkles_maxEnergy = sparkles.maxEnergy;
		sparkles_minEmission = sparkles.minEmission;
		sparkles_maxEmission = sparkles.maxEmission;
		sparkles_localVelocity = sparkles.localVelocity;
		fullEffect = baseColor;

		// A z scale of 0 makes the meter start empty; since _value also starts at 0, any nonzero
		// value starts a tween on the first Update.
		filling.transform.localScale = new Vector3(1, 1, 0);
	}

	/// <summary>
	/// VariateUp and VariateDown start each other on tween completion, adding and then subtracting
	/// the same random 0.01–0.02 to the z scale, so the wobble continues around the target size.
	/// </summary>
	private void VariateUp () {
		rnd_var = Random.Range(0.01f, 0.02f);

		Hashtable hash = new Hashtable();
		hash.Add("z", rnd_var);
		hash.Add("time", 1);
		hash.Add("easetype", "spring");
		hash.Add("oncompletetarget", this.gameObject);
		hash.Add("oncomplete", "VariateDown");

		iTween.ScaleAdd(filling.gameObject, hash);
	}

	private void VariateDown () {
		Hashtable hash = new Hashtable();
		hash.Add("z", -rnd_var);
		hash.Add("time", 1);
		hash.Add("easetype", "spring");
		hash.Add("oncompletetarget", this.gameObject);
		hash.Add("oncomplete", "VariateUp");

		iTween.ScaleAdd(filling.gameObject, hash);
	}

	private IEnumerator AnimationEnded () {
		yield return new WaitForSeconds(_fillingTransitionTime);
		isAnimatingValue = false;
	}

	private void Update () {
		if(value != _value) {
			Hashtable hash = new Hashtable();
			// For example, value 50 gives a z scale of 0.5.
			hash.Add("z", value/100);
			hash.Add("time", _fillingTransitionTime);
			hash.Add("oncompletetarget", this.gameObject);
			hash.Add("oncomplete", "VariateUp");

			iTween.ScaleTo(filling.gameObject, hash);

			isAnimatingValue = true;
			StartCoroutine("AnimationEnded");
		}

		// Each setting is its cached value times _value/100, so at 50 the rates halve and at 0
		// they are zero; only the y component of the velocity is scaled.
		sparkles.minEnergy = sparkles_minEnergy * (_value/100);
		sparkles.maxEnergy = sparkles_maxEnergy * (_value/100);
		sparkles.minEmission = sparkles_minEmission * (_value/100);
		sparkles.maxEmission = sparkles_maxEmission * (_value/100);
		Vector3 localVelocity = sparkles_localVelocity;
		localVelocity.y = sparkles_localVelocity.y * (_value/100);
		sparkles.localVelocity = localVelocity;

	    if(_value == 100) {
			arrowEffect.active = true;
			arrowEffect.transform.parent.gameObject.active = true;

	    	// This is checked before highlight is activated below, so the sound plays only on the
	    	// first frame at 100 while in the BUSTAMOVE context.
	    	if(ac.currentContext == SoundContext.BUSTAMOVE && !highlight.active) {
	    		ac.sfx["specialAvailable_event"].Play();
				ac.handleSpecialAvailable(1);
	    	}

	   	    // Alpha swings at 3.75 per second between 0.5 and 1.75. Starting from 1.0, it reaches
	   	    // 0.5 in about 0.13 s and then climbs back to 1.75 in about 0.33 s.
	   	    if(!up) {
                fullEffect.a -= 3.75f * Time.deltaTime;
                if(fullEffect.a < 0.5f) {
                    up = true;
                }
            }

            if(up) {
                fullEffect.a += 3.75f * Time.deltaTime;
                if(fullEffect.a > 1.75f) {
                    up = false;
                }
            }

			filling.renderer.material.color = fullEffect;
	
			highlight.active = true;
			highlight_accent.active = true;
			highlight_sphere.active = true;
			gameObject.GetComponent<Animation>().Play();

			highlight_accent.transform.Rotate(Vector3.down*75, Space.Self);

			if(highlight_accent.renderer.material.mainTexture == primary_special_highlight_sparkle_texture) {
				highlight_accent.renderer.material.mainTexture = secondary_special_highlight_sparkle_texture;
			} else {
				highlight_accent.renderer.material.mainTexture = primary_special_highlight_sparkle_texture;
			}
	    } else {
			arrowEffect.active = false;
			arrowEffect.transform.parent.gameObject.active = false;

	    	highlight.active = false;
			highlight_accent.active = false;
			highlight_sphere.active = false;
			gameObject.GetComponent<Animation>().Rewind();
			gameObject.GetComponent<Animation>().Stop();
			fullEffect.a = 1.0f;
			filling.renderer.material.color = fullEffect;
	    }

	    _value = value;
    }
}
