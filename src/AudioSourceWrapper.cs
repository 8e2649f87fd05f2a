using UnityEngine;
using System.Collections;
 
 // 10.21.12 | 15:50
[ExecuteInEditMode]
[RequireComponent (typeof (AudioSource))]
 
// Common audio properties shared by most/all sounds in the game.
// Using properties here to allow built-in validation for basic things like negative volumes.
public abstract class AudioSourceWrapper : MonoBehaviour
{
	#region Fields exposed from the inspector
	protected float volume = 1.0f; // How loud the sound is at it's source (first meter)
	protected float maxVolume = 1.0f; // The loudest this object can ever be. Use to limit clipping.
	protected float rolloffThreshold = 1.0f; // The distance where the sound is at full-volume.
	protected bool ignoreDistance = true;
	protected float loudnessExponent = Mathf.Log(Mathf.Sqrt(10.0f), 2.0f); // Realistic loudness perceived by most ears
	#endregion
	 
	#region Private/protected fields accessed from this script
	protected AudioSource audioSource;
	protected Transform audioListener;
	protected AudioMixer mixer;
	
	protected readonly int clipSR;
	protected int timeInSamples;
	
	protected float minVolume;
	protected float rolloffFactor; // Aggressiveness of the rolloff - The higher, the quicker the sound dissipates over distance
	protected bool loop;
	protected float loudness;
	protected float minLoudness;
	protected float maxLoudness;
	protected float busLevel;
	
	private float rolloffExponent;
	private Transform thisTransform;
	#endregion
	
	public abstract void Play();
	
	public abstract void Stop();
	 
    public float Volume
    {
		get{ return loudness; }
		set{ 
			volume = Mathf.Clamp(value, 0f, 1f);
			
			loudness = volume;
			
			if(ignoreDistance)
			audioSource.volume = Mathf.Clamp(loudness, minLoudness, maxLoudness) * busLevel;
		}
    }
    
    public int ClipSR{
	    get{ return audioSource.clip.frequency; }
    }

	public float Pitch{
		get { return audioSource.pitch ; }
		set { audioSource.pitch = value; }
	}

	public int TimeInSamples{
		get {return audioSource.timeSamples; }
		set {audioSource.timeSamples = value; }
	}
	
	// will be LESS than or equal to maxVolume
	public float MinVolume {
		get { return minLoudness; }
		set {
			minVolume = Mathf.Clamp(value, 0f, maxVolume);
			
			minLoudness = Mathf.Pow(minVolume, loudnessExponent);
		}
	}
	
	// the max volume of the object
	public float MaxVolume {
		get { return maxLoudness; }
		set {
			maxVolume = Mathf.Clamp(value, minVolume, 1f);
			
			maxLoudness = Mathf.Pow(maxVolume, loudnessExponent);
		}
	}
	
	// value of the rolloff steepness (based on the actual exponential function -
	// see: http://answers.unity3d.com/storage/temp/10997-graphs1.png)
	public float RolloffFactor
	{	
		get { return rolloffExponent; }
		set {
			rolloffFactor = Mathf.Max(value, 0f);
			
			rolloffExponent = Mathf.Log(0.5f, 1.0f/rolloffFactor + 1f);
		}
	}
	
	// value of the distance at which the sound volume reaches 100%
	public float RolloffThreshold {
		set {
			rolloffThreshold = Mathf.Max(value, 0f);
		}
	}
	
	// set it to the bus level. bat, scoring, etc.
	public float BusLevel{
		get { return busLevel; }
		set {
			busLevel = Mathf.Clamp(value, 0f, 1f);

			if(audioSource != null)
			audioSource.volume = Mathf.Clamp(loudness, minLoudness, maxLoudness) * busLevel;
		}
	}
   
   	public bool Loop{
    	get {return audioSource.loop; }
    	set {audioSource.loop = value; }
    }
    
    public bool IgnoreDistance{
    	get {return ignoreDistance; }
    	set {ignoreDistance = value; }
    }
    
    public bool BypassEffects{
    	get {return audioSource.bypassEffects; }
    	set {audioSource.bypassEffects = value; }
    }
	
	public void PlayIt(){
		audioSource.Play();
	}
	
	public virtual void StopIt(){
		audioSource.Stop();
	}
	
	public virtual void Pause(){
		audioSource.Pause();
	}
	 
	private void Awake()
	{
		// Important vars
		MinVolume = 0f;
		MaxVolume = 1f;
		RolloffThreshold = 1f;
		RolloffFactor = 0f;
		
		// play through the required AudioSource, or one that no other wrapper on this object plays through
		AudioSourceWrapper[] wrappers = GetComponents<AudioSourceWrapper>();
		foreach(AudioSource s in GetComponents<AudioSource>()){
			if(!audioSource && System.Array.TrueForAll(wrappers, w => w.audioSource != s))
				audioSource = s;
		}
		if(!audioSource)
			audioSource = gameObject.AddComponent("AudioSource") as AudioSource;
		
		audioSource.playOnAwake = false;
		
		// make sure to get the listener
		if(!audioListener){
			Component aListener = FindObjectOfType(typeof(AudioListener)) as Component;
			if (aListener){
				audioListener = aListener.gameObject.transform;
			}
		}
		
		// make sure to get the mixer
		if(!mixer){
			mixer = FindObjectOfType(typeof(AudioMixer)) as AudioMixer;
		}

		// make sure we are playing in all 3 dimensions
		if(audioSource){
			audioSource.minDistance = 0f;
			audioSource.maxDistance = 0f;
			audioSource.rolloffMode = AudioRolloffMode.Linear;
		}
		
		// Initial
		thisTransform = transform;
		Volume = volume;
		MinVolume = minVolume;
		MaxVolume = maxVolume;
		RolloffFactor = rolloffFactor;

		if(Application.isEditor & Application.isPlaying) {
			StartCoroutine("RefreshProperties");
		}
	}
	
	// Updates working vars, which is very important in the Editor
	private IEnumerator RefreshProperties()
	{
		while(true){
			Volume = volume;		
			yield return 0;
			MinVolume = minVolume;
			yield return 0;
			MaxVolume = maxVolume;
			yield return 0;
			RolloffFactor = rolloffFactor;
			yield return 0;
		}
	}
	
	 private void Update()
	{
		if(ignoreDistance == false && Application.isPlaying && audioSource && audioListener)
		{
			//calculate attenutation coefficient / factor
			float vecDist = Vector3.Distance(thisTransform.position, audioListener.position);
			float distQ = vecDist / rolloffThreshold;
			float dbFinal = Mathf.Pow(distQ, rolloffExponent) * loudness;
			
			audioSource.volume = Mathf.Clamp(dbFinal, minLoudness, maxLoudness) * busLevel;
		}
	}
	
	public void Setup(float vol, string bus, string clipPath) {
		DontDestroyOnLoad(gameObject);
		
		audioSource.clip = Resources.Load(clipPath) as AudioClip;
		
		busLevel = mixer.registerSource(this, bus);
		
		Volume = vol;
	}
	
	public void Setup(float vol, string bus, string clipPath, bool dontDestroy) {
		if(dontDestroy) {
			DontDestroyOnLoad(gameObject);
		}
		
		audioSource.clip = Resources.Load(clipPath) as AudioClip;
		
		busLevel = mixer.registerSource(this, bus);
		
		Volume = vol;
	}
	
}
