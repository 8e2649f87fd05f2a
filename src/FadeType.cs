/*
 * Three fade kinds; the tutorial screen passes FADEOUT to its audio mixer.
 */
using UnityEngine;

[ExecuteInEditMode]
public enum FadeType
{
  FADEIN, 
  FADEOUT,
  XFADE_EP 
}
