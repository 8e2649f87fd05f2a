/*
 * Empty behaviour: Start and Update do nothing, so attaching it has no effect.
 */
using UnityEngine;
using LitJson;

public class test : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
