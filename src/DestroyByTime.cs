/*
 * Removes its game object once `seconds` have passed after Start, using a waiting coroutine, and
 * also declares an attribute whose constructor discards its argument.
 */
using UnityEngine;
using System.Collections;
using System;
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) {}
}


public class DestroyByTime : MonoBehaviour
{

	public float seconds;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (DestroyInSeconds (seconds));
	}

	IEnumerator DestroyInSeconds (float sec)
	{

		yield return new WaitForSeconds (sec);
		Destroy (gameObject);
	}
}
