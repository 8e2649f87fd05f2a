/*
 * The marble chain the frog (ZumaShooter) feeds: the snake's children, front first, each moving
 * along the path with its ZumaMovement. The launched marble stops flying where it meets a marble of
 * the chain, joins the chain there and moves on along the path; three or more neighbouring marbles
 * of one colour (the prefab name ZumaShooter gives them) are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZumaSnake : MonoBehaviour
{
	public GameObject launchedBall;
	
	private List<GameObject> chain = new List<GameObject>();
	
	void Start()
	{
		foreach(Transform ball in transform)
		{
			chain.Add(ball.gameObject);
		}
	}
	
	void Update()
	{
		if(launchedBall == null)
		{
			return;
		}
		
		foreach(Collider hit in Physics.OverlapSphere(launchedBall.transform.position, ((SphereCollider)launchedBall.collider).radius))
		{
			int i = chain.IndexOf(hit.gameObject);
			if(i > -1)
			{
				joinChain(i);
				return;
			}
		}
	}
	
	// The launched marble goes in ahead of the marble it met or, when it is behind it, after it.
	private void joinChain(int i)
	{
		ZumaMovement met = chain[i].GetComponent<ZumaMovement>();
		if(Vector3.Dot(launchedBall.transform.position - chain[i].transform.position, met.currentHeading) < 0)
		{
			i++;
		}
		
		launchedBall.GetComponent<ZumaBalls>().enabled = false;
		ZumaMovement movement = launchedBall.AddComponent<ZumaMovement>();
		movement.targetwaypoint = met.targetwaypoint;
		movement.loop = met.loop;
		movement.speed = met.speed;
		chain.Insert(i, launchedBall);
		launchedBall = null;
		
		int first = i;
		int last = i;
		while(first > 0 && chain[first - 1].name == chain[i].name)
		{
			first--;
		}
		while(last < chain.Count - 1 && chain[last + 1].name == chain[i].name)
		{
			last++;
		}
		
		if(last - first >= 2)
		{
			for(int j = first; j <= last; j++)
			{
				Destroy(chain[j]);
			}
			chain.RemoveRange(first, last - first + 1);
		}
	}
}
