/*
 * Plays a shuffled playlist from a Resources folder, remembering played indices so that clips do
 * not repeat until the list is full. Volume and loop points for each clip come from matching text
 * files.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AudioClipCollection_PlaylistNoRepeat : Music_Basic {

    private UnityEngine.Object[] clipColl;
    private UnityEngine.Object[] metaColl;
	private List<int> alreadyPlayed;
	private int current_clip;

	void Start(){
		DontDestroyOnLoad(this.gameObject);
		alreadyPlayed = new List<int>();
	}
    
	public void AddFolders(string clipFolder)
	{
        clipColl = Resources.LoadAll(clipFolder, typeof(AudioClip));
        metaColl = Resources.LoadAll(clipFolder + "/meta", typeof(TextAsset));
    }

    public void PlayNext()
    {
        int n = current_clip;

		// Once every clip is listed, dropping a random number of the oldest entries (1 to 3 for 8
		// clips) lets those clips be chosen again.
		if(alreadyPlayed.Count == clipColl.Length){
			for(int i =0, trim = UnityEngine.Random.Range(1, clipColl.Length/2); i < trim; i++){
				alreadyPlayed.RemoveAt(0);
			}
		}
		
        while (n == current_clip && clipColl.Length > 1)
		{
            int nextClip = UnityEngine.Random.Range(0, clipColl.Length);
					
			// With an empty history, any pick is taken, even one that repeats the current clip.
			if(alreadyPlayed.Count == 0){
					current_clip = nextClip;
					break;
			}else if(!alreadyPlayed.Contains(nextClip)){
				current_clip = nextClip;
			}
		
        }
		//accumulate played clip.
		alreadyPlayed.Add(current_clip);
		
		//this might be wierd because we are switching from basic audio source to extended audio source
        audioSource.clip = (AudioClip)clipColl[current_clip];
        // Assumes the meta folder holds one comma-separated file per clip, in the same load order,
        // giving volume, trackStart, loopStart and loopEnd.
        TextAsset meta = (TextAsset)metaColl[current_clip];
        string[] content = meta.text.Split(',');
        Volume = float.Parse(content[0]);
        trackStart = int.Parse(content[1]);
        loopStart =  int.Parse(content[2]);
        loopEnd =  int.Parse(content[3]);
	    base.Play();
    }
    
	public override void Stop()
    {
        base.Stop();
    }
    public void Pause()
    {
        base.Pause();
    }
    public void Resume()
    {
        base.Resume();
    }
    public void Setup(float vol, string bus, string clipPath)
    {
        AddFolders(clipPath);
        busLevel = mixer.registerSource(this, bus);
        Volume = vol;
    }

}
