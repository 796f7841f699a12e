/*
 * Each frame after updates, moves this object to trail behind a target at a fixed horizontal
 * distance. It eases its yaw and height toward the target's values, then aims at the target.
 */
using System;
using UnityEngine;

[Serializable]
public class SmoothFollow : MonoBehaviour {
	public Transform target;

	public float distance;

	public float height;

	public float heightDamping;

	public float rotationDamping;

	public float bounceRange;

	public float bounceAmt;

	public SmoothFollow() {
		distance = 10.0f;
		height = 5.0f;
		heightDamping = 2.0f;
		rotationDamping = 3.0f;
		bounceRange = 0.5f;
		bounceAmt = 20;
	}

	public void LateUpdate() {
		if (!target) return;
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// Damping times deltaTime is the lerp fraction for each frame; for example, 3 × 0.02 s
		// covers 6% of the remaining angle, so higher damping catches up faster.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0.0f, currentRotationAngle, 0.0f);
		transform.position = target.position;
		// Steps back along the eased yaw only, so the target's pitch and roll never tilt the
		// offset.
		transform.position -= currentRotation * Vector3.forward * distance;
		// The height is replaced after the offset, so it lags separately from the horizontal
		// position.
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		transform.LookAt(target);
	}

	public void Main() {
	}

}
