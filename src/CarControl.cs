using System;
using UnityEngine;

/// <summary>
/// The player's car controller that HandbrakeBtn is given. Each physics step the motor pushes the
/// car along its forward, and the brake and handbrake slow it.
/// </summary>
[Serializable]
public class CarControl : MonoBehaviour
{
	public float motorInput;

	public float brakeInput;

	public float handbrakeInput;

	private float motorAcceleration;

	private float rollingDrag;

	private float brakeDrag;

	public CarControl()
	{
		motorAcceleration = 10f;
		rollingDrag = 0.5f;
		brakeDrag = 3f;
	}

	public virtual void FixedUpdate()
	{
		// The force scales with mass, so full motor gives 10 units/s² whatever the car weighs; with
		// rolling drag alone the car tops out at 20 units/s.
		rigidbody.AddRelativeForce(0f, 0f, motorInput * motorAcceleration * rigidbody.mass);
		rigidbody.drag = rollingDrag + (brakeInput + handbrakeInput) * brakeDrag;
	}
}
