/*
 * Compares each collider that stays inside this trigger against eight ball tags. When this
 * renderer is shown and the ball is kinematic, it runs an empty block.
 */
using UnityEngine;

public class trigger : MonoBehaviour
{

	public batSingleplay batScript;
	
	void OnTriggerStay(Collider col)
	{
	   		// Tags match only by exact string; any other tag skips the block.
	   		if (col.gameObject.tag=="ball-water" || col.gameObject.tag=="ball-fire" || col.gameObject.tag=="ball-gold" || 
				col.gameObject.tag=="ball-air" || col.gameObject.tag=="ball-earth" || col.gameObject.tag=="ball-silver" ||
				col.gameObject.tag=="ball-copper" || col.gameObject.tag=="ball-black")
			{
				if (renderer.enabled && col.rigidbody.isKinematic)
				{
				}
				
			}
			
	}
}
