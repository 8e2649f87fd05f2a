/*
 * Each frame sets both lifetime bounds of the primary emitter to currentEnergy; once currentEnergy
 * reaches maxEnergy, the secondary object is switched on, and nothing here switches it off.
 */
using UnityEngine;

public class SpecialEffectController : MonoBehaviour {
	public Color baseColor;

	public float value = 0f;
	public float maxValue = 100f;
	public float currentEnergy = 0f;
	public float maxEnergy = 2f;

	public GameObject primary;
	public GameObject secondary;

    private void Start () {
	    secondary.active = false;
		value = 0f;
	}
	
	private void Update () {
	    primary.particleEmitter.minEnergy = currentEnergy;
	    primary.particleEmitter.maxEnergy = currentEnergy;
	}
	
	private void FixedUpdate () {
	   	if(currentEnergy >= maxEnergy) {
	   		secondary.active = true;
	   	}
	}
}
