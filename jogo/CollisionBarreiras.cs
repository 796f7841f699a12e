/*
 * Plays the barrier sound when this trigger meets an object named limite.
 */
using UnityEngine;

public class CollisionBarreiras : MonoBehaviour {
	
	public Car			  car;
	public AudioSource	barreira;
	
	public void	OnTriggerEnter ( Collider other	){
		if(other.name == "limite"){
			// Volume follows car speed: speed 10 gives 0.5.
			barreira.volume = car.rigidbody.velocity.magnitude / 20;
			barreira.Play();
		}
	}
	
	public void	Main ()
	{
	
	}
}
