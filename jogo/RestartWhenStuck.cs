using System;

using UnityEngine;

/// <summary>
/// Tracks how long the car has been judged stuck and calls ResetCar after stuckTimeLimit seconds.
/// </summary>
[Serializable]
public class RestartWhenStuck : MonoBehaviour
{
    public float stuckTimeLimit = 2f;
    public Track track;
    private float stuckTime = 0f;
    private Component[] wheels;

    public void Update()
    {
        //Restart if the car is stuck
        if (this.IsCarStuck())
        {
            this.stuckTime += Time.deltaTime;
            // The timer resets after a reset and whenever the car moves, so only continuous stuck
            // time counts.
            if (this.stuckTime > this.stuckTimeLimit)
            {
                this.ResetCar();
                this.stuckTime = 0f;
            }
        }
        else
        {
            this.stuckTime = 0f;
        }
    }

    //A car is stuck if it does not move while there's throttle input
    public bool IsCarStuck()
    {
        if (!this.rigidbody.isKinematic)
        {
            float average = 0f;
            //Average speed of all wheels
            for (int i = 0; i < this.wheels.Length; i++)
            {
                average += Mathf.Abs(((Wheel) this.wheels[i]).speed);
            }
            // No Wheel children means dividing by zero; wheels is only filled by Awake.
            average /= this.wheels.Length;
            // Wheels spinning faster than 1 on average while body speed is under 0.1 (squared
            // 0.01) counts as stuck.
            if (average > 1)
            {
                return (this.rigidbody.velocity.sqrMagnitude < 0.01f);
            }
            return false;
        }
        return false;
    }

    //Put the car back, stopped, at the last checkpoint it passed, facing as the checkpoint does
    public void ResetCar()
    {
        Transform ponto = this.track.UltimoPonto();
        this.transform.position = ponto.position;
        this.transform.rotation = ponto.rotation;
        this.rigidbody.velocity = Vector3.zero;
        ((Car) this.GetComponent(typeof(Car))).motorSpeed = 0f;
    }
    public void Awake()
    {
        //Get wheels
        this.wheels = this.GetComponentsInChildren(typeof (Wheel));
    }
}
