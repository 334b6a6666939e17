/*
 * Seeds Unity's global random generator from a new GUID's hash on wake.
 */
using UnityEngine;
using System;

public class RandomSeeder : MonoBehaviour
{
	void Awake ()
	{
		Guid guid = Guid.NewGuid();
		UnityEngine.Random.seed = guid.GetHashCode();
	}
}
