/*
 * A plain serializable record for one section of a mark; each new section starts with zero
 * intensity and lastIndex -1.
 */
using System;
using UnityEngine;

[Serializable]
public class markSection {
	public Vector3 pos;

	public Vector3 normal;

	public Vector3 posl;

	public Vector3 posr;

	public float intensity;

	public int lastIndex;

	public markSection() {
		intensity = 0.0f;
		lastIndex = -1;
	}
}
