using UnityEngine;
using System.Collections;

public class SpecialMeterController : MonoBehaviour {
	
	public float specialMeterValue;			//Value of the special meter.
	public GameObject specialMeterFilling;	//Fill for the meter.
	public GameObject specialMeterParticle;	//Particle associated with the special meter	
	public Color specialMeterColor;			//Color of the meter, particle, etc
	private float oldSpecialMeterValue;		//Used to make sure updating the size of the meter occurs only when it is needed.
	
	// Use this for initialization
	void Start () {
		specialMeterValue = 0;
	}
	
	void FixedUpdate () {
		Color[] tempColors;
		ParticleAnimator tempParticleAnimator = specialMeterParticle.GetComponentsInChildren<ParticleAnimator>()[0];
		
		//Adjust the particle color to our associated color
		tempColors = tempParticleAnimator.colorAnimation;
		tempColors[0] = new Color(specialMeterColor.r-.25f, specialMeterColor.g-.25f, specialMeterColor.b-.25f, tempColors[0].a);
		tempColors[1] = new Color(specialMeterColor.r,       specialMeterColor.g,     specialMeterColor.b,     tempColors[0].a);
		tempColors[2] = new Color(specialMeterColor.r+.125f, specialMeterColor.g+.125f,specialMeterColor.b+.125f, tempColors[0].a);
		tempColors[3] = new Color(specialMeterColor.r+.275f, specialMeterColor.g+.275f,specialMeterColor.b+.275f, tempColors[0].a);
		tempColors[4] = new Color(specialMeterColor.r+.4f,   specialMeterColor.g+.4f,  specialMeterColor.b+.4f,   tempColors[0].a);
		tempParticleAnimator.colorAnimation = tempColors;
		
		//Adjust the fill color to our associated color
		Renderer specialMeterFillingRenderer = specialMeterFilling.GetComponentInChildren<Renderer>();
		specialMeterFillingRenderer.material.SetColor("_TintColor", specialMeterColor);
	}
	
	void Update () {
		//Update the size of the special meters fill depending on how full it is.
		if( (oldSpecialMeterValue != specialMeterValue) || specialMeterValue == 0){
			//Need to update size of the particle init because it scales weird on me.
			Vector3 tempScale = specialMeterFilling.transform.localScale;			//Used tween to do this.
			ParticleAnimator tempParticleAnimator = specialMeterParticle.GetComponentsInChildren<ParticleAnimator>()[0];
			Vector3 tempForce = tempParticleAnimator.force;
			
			Hashtable tweenHash = new Hashtable();
			float yeerr = specialMeterValue;
			if(specialMeterValue >= .9f){
				yeerr = .9f + specialMeterValue * .1f; //dont ask, would not work without this hmm
			}
			tempScale.x = yeerr;
			tempForce.x = yeerr;
			
			tweenHash.Add("scale", tempScale);
			tweenHash.Add("easetype","bounce");
			tweenHash.Add("time", 1f);
			iTween.ScaleTo(specialMeterFilling, tweenHash);
			tempParticleAnimator.force = tempForce;
			oldSpecialMeterValue = specialMeterValue;
		}
	}
}
