/*
 * Destroys its GameObject removeTime seconds after Start, 30 by default.
 */
using System;
using UnityEngine;
public class TidyObject : MonoBehaviour
{
	public float removeTime = 30f;

	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, this.removeTime);
	}
}
