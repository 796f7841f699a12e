using UnityEngine;

/// <summary>
/// Roda que o Car comanda. A roda tracionada leva o corpo do carro na direção para onde aponta, na
/// sua velocidade; a roda esterçada vira o carro conforme o seu ângulo e o avanço do carro.
/// </summary>
public class Wheel : MonoBehaviour {
	public Car car;
	public bool driven = false;
	public float speed = 0;
	
	public void FixedUpdate () {
		Rigidbody corpo = car.rigidbody;
		if (corpo.isKinematic)
			return;
		if (driven)
			corpo.velocity = transform.forward * speed;
		
		// Ângulo da roda em relação ao carro, zero com a roda reta
		float esterco = Mathf.DeltaAngle(0, transform.localEulerAngles.y);
		if (esterco != 0) {
			// Distância da roda ao centro do carro, ao longo dele (negativa nas rodas de trás)
			float eixo = (Quaternion.Inverse(car.transform.rotation) * (transform.position - car.transform.position)).z;
			float avanco = Vector3.Dot(corpo.velocity, car.transform.forward);
			// As duas rodas do eixo somam a curva de uma bicicleta: avanco * sen(esterco) / (2 * eixo)
			float giro = avanco * Mathf.Sin(esterco * Mathf.Deg2Rad) / (4 * eixo) * Mathf.Rad2Deg * Time.fixedDeltaTime;
			car.transform.rotation = Quaternion.Euler(0, giro, 0) * car.transform.rotation;
		}
	}
}
