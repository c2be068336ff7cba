/*
 * Keeps one of its two car models, "lowcar" or "highcar", picked with equal odds, and destroys the
 * other at Start.
 */
using System;
using UnityEngine;

public class RandomHiLoCar : MonoBehaviour
{

	void Start()
	{
		if(UnityEngine.Random.Range(0,2)==0)
		{
			  Destroy(transform.FindChild("lowcar").gameObject);
		}
		else
		{
			  Destroy(transform.FindChild("highcar").gameObject);
		}
	}
	
}
