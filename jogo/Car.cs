using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour {
	
	// Ambiente
	public AudioSource		engineLow;
	public AudioSource		engineMedium;
	public AudioSource		engineHigh;
	public AudioSource		engineDerrapada;	
	public float		engineRange = 0;
	public float		engineLowRange = 0;
	public float		engineMediumRange = 0;
	public float		engineHighRange = 0;
	
	// Geometry
	public Transform	wheelFL;
	public Transform	wheelFR;
	public Transform	wheelBL;
	public Transform	wheelBR;
	
	// Control
	public bool		frontWheelSteering = false;
	public bool		rearWheelSteering = false;
	public bool		frontWheelDrive = false;
	public bool		rearWheelDrive = false;
	
	// Behavior
	public float		minSteeringAngle = 0;
	public float		maxSteeringAngle = 0;
	public float		highSpeed = 0;
	
	// Physics
	public float		motorMass = 1;
	public float		motorDrag = 0;
	public float		maxAcceleration = 0;
	public float		maxMotorSpeed = 0;
	public float		minTorque = 0;
	public float		maxTorque = 0;
	public Vector3		centerOfMass;
	
	// They will obtain those automatically and also will always be equal this values
	private	Wheel	scriptWheelFL;
	private Wheel	scriptWheelFR;
	private Wheel	scriptWheelBL;
	private Wheel	scriptWheelBR;
	
	// Inputs variables
	public	float	steeringInput = 0;
	public	float	motorInput = 0;
	// Results variables
	public	float	motorTorque = 0;
	public	float	motorAccel = 0;
	public	float	motorSpeed = 0;
	public	float	steeringAngle = 0;
	
	// Visual
	public	Renderer	body;
	public	Renderer	bodyRedAdd;
	public	Renderer	bodyWhiteAdd;
	public	Renderer	wheelRenderer;
	Color		bodyCorColor;
	Color		bodyAddColor;
	Color		wheelRendererColor;
	
	private	bool	dark = false;
	private MotionBlur	motionBlur;
	public	bool		derrapada = false;
	public	Track	track;
	
	public void	Start (){
		// instancia as pats de luz de frenagem
		bodyRedAdd = 	GameObject.Find("Graphics/BodyGroup/Flares_Red").renderer;
		bodyWhiteAdd = 	GameObject.Find("Graphics/BodyGroup/Flares_White").renderer;
		
		// Seta a cor da scene nesse momento
		body.material.color = Globais.carColor;
		
		// Ambiente
		motionBlur = (MotionBlur)GameObject.Find("Main Camera").GetComponent("MotionBlur");
		engineLow.pitch = 0.3f ;
		engineMedium.pitch = 0.3f;
		engineHigh.pitch	= 0.3f;	
	}
	
	public void	FixedUpdate (){
		// Gets inputs
		steeringInput = Input.GetAxis("Horizontal");
		motorInput 	= rigidbody.isKinematic ? 0 : Input.GetAxis("Vertical");
		derrapada = ((Input.GetAxis("Turbo")!=0) && Mathf.Abs(motorSpeed) > 0 && !rigidbody.isKinematic);
		if (!derrapada)
			engineDerrapada.volume = 0;
		
		// Updates steering
		if(frontWheelSteering)
			wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput*(steeringAngle/90),0, 1 - 1 * Mathf.Abs(steeringInput*(steeringAngle/90))));
		if(rearWheelSteering)
			wheelBL.localRotation = wheelBR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput*(-1)*(steeringAngle/90),0, 1 - 1 * Mathf.Abs(steeringInput*(steeringAngle/90))));	
		
		// Updates thrust
		if(frontWheelDrive || rearWheelDrive) {
			//update motors torque based on its value of acceleration and speed values
			motorTorque = Mathf.Lerp(maxTorque/30, minTorque/30, motorSpeed/maxMotorSpeed) * Mathf.Abs(motorInput);
			// The floor keeps torque at least 1 even with no throttle input, because drag and
			// AddForceOnMotor divide by it.
			if(motorTorque < 1) 
				motorTorque = 1;
			// Updates acceleration
			if (!derrapada)
				motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed/maxMotorSpeed);
			else
				motorAccel = motorAccel * 0.5f;
			
			// Calculate the steering angle
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, rigidbody.velocity.magnitude/highSpeed);
			// Updates motor acceleration
			motorSpeed += motorInput * motorAccel / motorMass * Time.fixedDeltaTime;
			// Wheels will have its rpm updated in the same way as the car's speed
			if (frontWheelDrive)
				scriptWheelFL.speed = scriptWheelFR.speed = motorSpeed;
			if (rearWheelDrive)
				scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;
			// Updates motor drag
			motorSpeed += motorSpeed * -1 * motorDrag / motorTorque * Time.fixedDeltaTime;
			// Diminue a velocidade 
			if(derrapada) 
				if(motorInput == 1)
					motorSpeed = motorSpeed * 0.99f;
				else
					motorSpeed = motorSpeed * 0.9f;
			else 					
				if(motorInput < 0 && motorSpeed > 0){ 
					motorSpeed = motorSpeed * 0.98f;
				}
			// Para parar o carro dunateado caso a velocidade seja baixa
			if(derrapada)
				if(Mathf.Abs(motorSpeed) < 0.1f)
					motorSpeed = 0;
		}
		
		if(derrapada)
			engineDerrapada.volume = Mathf.Abs(motorSpeed) / 55;
		
		
		// pegar velocidade do carro para controlar qual som do motor sera executado
		engineRange = Mathf.Abs(motorSpeed) / 55 * 2; // na escala de 0 a 2
		
	// AMBIENTE
		// engine sound velocity control
		if(engineRange < 0.5f)
			engineLowRange = 0.5f + engineRange;
		else if (engineRange < 1f)
			engineLowRange = 0.99f;
		else
			engineLowRange = 2.01f - engineRange;
		
		// Medium layer rises with range, holds 0.99 between 1 and 1.5, then fades to 0.51 at range
		// 2.
		if(engineRange < 1f)
			engineMediumRange = engineRange;
		else if (engineRange < 1.5f)
			engineMediumRange = 0.99f;
		else
			engineMediumRange = 2.51f - engineRange;
		
		// High layer stays silent below 0.5 and reaches 0.99 from range 1.5 upward, so the three
		// layers crossfade as speed grows.
		if(engineRange < 0.5f)
			engineHighRange = 0;
		else if (engineRange < 1.5f)
			engineHighRange = engineRange - 0.5f;
		else
			engineHighRange = 0.99f;
		
		engineLow.pitch = engineLowRange;
		engineLow.volume = engineLowRange * 0.5f;
		
		engineMedium.pitch = engineRange / 1.5f;
		engineMedium.volume = engineMediumRange * 0.4f;
		
		engineHigh.pitch = engineRange / 2f;
		engineHigh.volume = engineHighRange * 0.3f;
		
		
		// Handbrake or braking shows red lights when moving forward and white when reversing;
		// returning here skips the throttle-light logic below.
		if(Input.GetAxis("Turbo") != 0 || Input.GetAxis("Vertical") < 0) {
			if(!rigidbody.isKinematic){
				if(motorSpeed > 0) {
					bodyRedAdd.enabled = true;
					bodyWhiteAdd.enabled = false;
				} else {
					bodyRedAdd.enabled = false;
					bodyWhiteAdd.enabled = true;			
				}
				return;
			}
		}
		// Throttle while motorSpeed is zero or below turns on the red lights.
		if(Input.GetAxis("Vertical") > 0 && !rigidbody.isKinematic){
			if(motorSpeed > 0) {
				bodyRedAdd.enabled = false;
				bodyWhiteAdd.enabled = false;
			} else {
				bodyRedAdd.enabled = true;
				bodyWhiteAdd.enabled = false;			
			}
		} else {
			bodyRedAdd.enabled = false;
			bodyWhiteAdd.enabled = false;
		}
		
	}
	
	// coroutine para variar a cor do carro
	public IEnumerator   SetColorK ( float final){
		// Starts at full brightness when darkening or at the dark level of 0.4 when lightening, and
		// steps toward final; the clamp to 0.4..1 lets r land exactly on final so the loop ends.
		float r = dark ? 1 : 0.4f;
		Color newColor = new Color(1,1,1,1);
		
		while (r != final){
			yield return null;
			// Fades at 2 units per second, so a full 0.6 swing takes about 0.3 seconds.
			r = Mathf.Clamp(r + (dark ? -2 : 2) * Time.deltaTime, 0.4f,1);
			newColor.r = r;
			newColor.g = r;
			newColor.b = r;
			body.material.color = Globais.carColor * newColor;
			wheelRenderer.material.color = newColor;
		}
		yield break;
	}
	
	// chama a coroutine indicada acima
	public void	SetShade (bool dark	){
		// Runs only on a real change, and stops any fade already under way so two fades never
		// fight over the colour.
		if (this.dark != dark)
		{
			this.dark = dark;
			if (dark)
			{
				StopCoroutine("SetColorK");
				StartCoroutine("SetColorK", 0.4f);
			}
			else
			{
				StopCoroutine("SetColorK");
				StartCoroutine("SetColorK", 1f);
			}
		}
	}
	
	// funcão que diminui a velocidade do carro em 
	// funcao de algum evento com uma quantidade desejada
	public void	AddForceOnMotor(float force){
		// Raises speed for positive force and lowers it for negative; the effect is weaker when
		// motorTorque is high.
		motorSpeed += force / motorTorque;
	}
	
	public void	Awake ()
	{
		// Wheel scripts get their car reference and driven flags here, and FixedUpdate uses these
		// wheel scripts.
		rigidbody.centerOfMass = centerOfMass;
		
		// Get wheel's scripts
		scriptWheelFL = (Wheel) wheelFL.GetComponent(typeof(Wheel));
		scriptWheelFR = (Wheel) wheelFR.GetComponent(typeof(Wheel));
		scriptWheelBL = (Wheel) wheelBL.GetComponent(typeof(Wheel));
		scriptWheelBR = (Wheel) wheelBR.GetComponent(typeof(Wheel));
		// Give its references to the wheels script
		scriptWheelFL.car = this;
		scriptWheelFR.car = this;
		scriptWheelBL.car = this;
		scriptWheelBR.car = this;
		
		if(frontWheelDrive)
			scriptWheelFL.driven = scriptWheelFR.driven = true;
		if(rearWheelDrive)
			scriptWheelBL.driven = scriptWheelBR.driven = true;
	}
}
