/*
 * Tracks laps in a race. Checkpoints taken in index order are collected, and crossing the finish
 * line after all of them advances the lap counter, which drives the recorder and GUI until
 * recording ends after the third lap.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Track : MonoBehaviour {
	public UnityScript.Lang.Array checkpoints;

	private UnityScript.Lang.Array @checked;

	public Recorder recorder;

	public GUIJogo gui;

	/// <summary>
	/// This is static, so all instances share it; Start resets it to zero.
	/// </summary>
	public static int volta;

	public Track() {
		checkpoints = new UnityScript.Lang.Array();
		@checked = new UnityScript.Lang.Array();
	}

	public void Start() {
		volta = 0;
		recorder.transform.position = GameObject.Find("SpawnPointNormal").transform.position;
		recorder.transform.rotation = GameObject.Find("SpawnPointNormal").transform.rotation;
	}

	public void Check(Checkpoint c) {
		if (c.finishLine) {
			// Checked must hold as many entries as checkpoints, finish line included, before a lap
			// counts.
			if (!(@checked.length < checkpoints.length)) {
				@checked.Clear();
				volta = volta + 1;
			}
			// The else belongs to volta < 3, so when volta reaches 3 recording finishes and the
			// body freezes.
			if (@checked.length == 0) if (volta < 3) {
				@checked.Add(c);
				if (volta == 0) recorder.StartRecording(); else recorder.SetSubscore(volta);
				gui.DisparaInterface(volta);
			} else {
				recorder.SetSubscore(volta);
				recorder.FinishRecording();
				recorder.rigidbody.isKinematic = true;
			}
		} else if (@checked.length > 0 && ((Checkpoint) @checked[@checked.length - 1]).index + 1 == c.index) {
			@checked.Add(c);
		}
	}

	/// <summary>
	/// The last checkpoint passed in order, or the spawn point before the first.
	/// </summary>
	public Transform UltimoPonto() {
		if (@checked.length > 0) return ((Checkpoint) @checked[@checked.length - 1]).transform;
		return GameObject.Find("SpawnPointNormal").transform;
	}

	public void Main() {
	}

}
