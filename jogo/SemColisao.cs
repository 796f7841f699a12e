using System;
using UnityEngine;

[Serializable]
public class SemColisao : MonoBehaviour {
	/// <summary>
	/// Strips colliders from objects tagged "SemColisao" and turns colliders tagged
	/// "ColisaoTrigger" into triggers.
	/// </summary>
	public void Start() {
		GameObject[] peixes = GameObject.FindGameObjectsWithTag("SemColisao");
		int i = 0;
		while (i < ((Array)peixes).Length) {
			UnityEngine.Object.Destroy(((GameObject)peixes[i]).collider);
			i = i + 1;
		}
		peixes = GameObject.FindGameObjectsWithTag("ColisaoTrigger");
		i = 0;
		while (i < ((Array)peixes).Length) {
			((GameObject)peixes[i]).collider.isTrigger = true;
			i = i + 1;
		}
	}

	public void Main() {
	}

}
