/*
 * Stand-in for the engine's standard Grayscale image effect (not the effect itself): nothing is
 * drawn; it keeps enabled and rampOffset, which batSingleplay sets when the game pauses or ends.
 */
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
	public float rampOffset;
}
