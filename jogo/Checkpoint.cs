using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	public bool	finishLine = false;
	public int	index = 0;
	
	GameObject	car;
	
	
	public void	Start () {
		// Get the player's car
		car = GameObject.Find("Car");
		
		// Adding itself to the Tracks chek, "Junction"
		((Track)GameObject.Find("Checkpoints").GetComponent("Track")).checkpoints.Add (this);
	}
	
	public void	Update () {
		
	}
	
	public void	OnTriggerEnter (Collider other	){
		// If the player's car go through this trigger
		// If the player is on and is not in the car selection menu
		if (System.Array.IndexOf(car.GetComponentsInChildren(typeof(Collider)), other) >= 0 && !car.rigidbody.isKinematic)
			// Goes to Track.cs's function Check to verify if this chek was attained
			((Track)GameObject.Find("Checkpoints").GetComponent("Track")).Check(this);
	}
	
	/// <summary>
	/// Also reports on every stay frame, so Track.Check may run many times for a single pass.
	/// </summary>
	public void	OnTriggerStay (Collider other){
		if (System.Array.IndexOf(car.GetComponentsInChildren(typeof(Collider)), other) >= 0 && !car.rigidbody.isKinematic)
			((Track)GameObject.Find("Checkpoints").GetComponent("Track")).Check(this);
	}
	
	public void	Main () {
	}
}
