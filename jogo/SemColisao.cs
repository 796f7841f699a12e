/*
 * At start, removes the collider from every object tagged SemColisao and turns the colliders of
 * ColisaoTrigger objects into triggers.
 */
using System;
using UnityEngine;

[Serializable]
public class SemColisao : MonoBehaviour {
	public void Start() {
		GameObject[] objetos = GameObject.FindGameObjectsWithTag("SemColisao");
		int i = 0;
		// This runs once in Start, so objects tagged later keep their colliders.
		while (i < objetos.Length) {
			UnityEngine.Object.Destroy(objetos[i].collider);
			i = i + 1;
		}
		objetos = GameObject.FindGameObjectsWithTag("ColisaoTrigger");
		i = 0;
		while (i < objetos.Length) {
			objetos[i].collider.isTrigger = true;
			i = i + 1;
		}
	}

	public void Main() {
	}

}
