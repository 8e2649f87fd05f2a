/*
 * Builds rings of glyphs from this object's children and lights one glyph per ring according to a
 * gaze angle. At Start, each transform whose name contains "tier" becomes a tier numbered from 1.
 * Its descendants each get a Glyph with textures and materials assigned in turn and are added to
 * the glyphs list. Targeting then walks that list in order, filtering by tier.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GlyphController : MonoBehaviour {
	public List<Texture>		glyphTextures = new List<Texture>(35);
	public List<GameObject>		glyphs = new List<GameObject>();
	public Material				glyphMatA;
	public Material				glyphMatB;
	public GameObject			glyphHolder;
	public int					trashCounter;
	public int					trashCounter2;
	private float lastDegrees;
	
	// Use this for initialization
	void Start () {
		glyphHolder = new GameObject("bobJones");
		
		Transform[] tn1 = GetComponentsInChildren<Transform>();
		int tierIndex = 0;
		foreach (Transform tn0 in tn1) {
			if (tn0.name.IndexOf("tier") > -1) {
				tierIndex++;
				// Every descendant whose name lacks "tier_" is returned, including the tier node
				// itself when its name lacks that text.
				List<GameObject> tierGlyphs = FetchItemsInTier(tn0);
				
				int glyphTextureIndex = 0;
				for (int i = 0; i < tierGlyphs.Count; i++) {
					tierGlyphs[i].AddComponent<Glyph>();
					// The index moves forward before it is used, so with 3 textures the glyphs get
					// 1, 2, 0, 1… An empty texture list throws at the lookup.
					if (glyphTextureIndex < glyphTextures.Count-1) {
						glyphTextureIndex++;
					} else {
						glyphTextureIndex = 0;
					}
					tierGlyphs[i].GetComponent<Glyph>().textureMap = glyphTextures[glyphTextureIndex];
					tierGlyphs[i].GetComponent<Glyph>().ga = glyphMatA;
					tierGlyphs[i].GetComponent<Glyph>().gb = glyphMatB;
					tierGlyphs[i].GetComponent<Glyph>().tierIndex = tierIndex;
					tierGlyphs[i].GetComponent<Glyph>().Finalize();
					glyphs.Add(tierGlyphs[i].gameObject);
				}
			}
		}
	
	}
	
	void Update () {
	}
	
	void FixedUpdate () {
		
	}
	
	int GlyphsInTier (int tierIndex) {
		int result = 0;
		foreach (GameObject go in glyphs) {
			if (go.GetComponent<Glyph>().tierIndex == tierIndex) {
				result++;
			}
		}
		return result;
	}
	
	public void TargetByTierAtDegree (int tierIndex, float degrees) {
		int numberOfGlyphs = GlyphsInTier(tierIndex);
		// Maps the angle to a slot by truncating: 12 glyphs at 100° gives 3.33, so slot 3. A
		// larger angle than on the last call moves this to 4, unless it would pass the end.
		// lastDegrees is shared by all tiers.
		int index = (int)(((degrees/360) * numberOfGlyphs));
		
		if (degrees > lastDegrees) {
			if ((index+1) < numberOfGlyphs) {
				index++;
			}
		}
		TargetByTierAtIndex(tierIndex, index);
		lastDegrees = degrees;
	}
	
	public void TargetByTierAtIndex (int tierIndex, int glyphIndex) {
		int localIndex = 0;
		// The target is toggled on unless it is already on, and every other glyph in the tier
		// that is on is cancelled. An index at or past the tier's size only cancels.
		foreach (GameObject go in glyphs) {
			if (go.GetComponent<Glyph>().tierIndex == tierIndex) {
				if (localIndex == glyphIndex) {
					if (!go.GetComponent<Glyph>().state) go.GetComponent<Glyph>().Toggle();
				} else {
					if (go.GetComponent<Glyph>().state) {
						go.GetComponent<Glyph>().Cancel();
					}
				}
				localIndex++;
			} 
		}	
	}
	
	IEnumerator TestPattern () {
		foreach (GameObject go in glyphs) {
			go.GetComponent<Glyph>().Toggle();
			yield return new WaitForSeconds(0.5f);
			go.GetComponent<Glyph>().Toggle();
			yield return new WaitForSeconds(0.1f);			
		}
	}
	
	List<GameObject> FetchItemsInTier (Transform inTier) {
		List<GameObject> tierGlyphs = new List<GameObject>();
		Transform[] tn1 = inTier.gameObject.GetComponentsInChildren<Transform>();		
		foreach (Transform tn0 in tn1) {
			if (tn0.name.IndexOf("tier_") == -1) {
				tierGlyphs.Add(tn0.gameObject);
			}
		}
		return tierGlyphs;
	}
}
