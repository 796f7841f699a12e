/*
 * Picks a sound from the tag of whatever enters this trigger: any of the listed tags plays the dry
 * sound, and the tag Grade plays the metal one.
 */
using UnityEngine;

public class CollisionSound : MonoBehaviour {
		
	public AudioSource	metalCollisionSound;
	public AudioSource	secoCollisionSound;

	public void	OnTriggerEnter ( Collider other	){
			// Tags outside both checks play nothing.
			if (other.tag == "Caixa" || other.tag == "Outdoor" || other.tag == "Cavalete" || other.tag == "Cone"
				|| other.tag == "Pedra" || other.tag == "PlacaRua" || other.tag == "PlacaOutra" || other.tag == "PlacaDirecao" ||
					other.tag == "PosteLuz" || other.tag == "Semaforo")
				secoCollisionSound.Play();
			else if (other.tag == "Grade")
				metalCollisionSound.Play();
	}
	
	public void	Main ()
	{
	
	}
}
