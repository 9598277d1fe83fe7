/*
 * Drives an AI car along a chain of waypoints using Unity physics. Each FixedUpdate takes a target
 * from the active waypoint, either CalculateTargetPosition or CalculatePosition depending on
 * aimAtNextWaypoint, and UpdateWithTargetPosition turns the front wheel transforms toward it and
 * pushes the body forward. The push is applied only when a collision callback has reported wheel
 * contact, and each steering step clears that contact flag. Update casts two forward rays from the
 * front wheels. A hit on an object named "Body" flips aimAtNextWaypoint once per waypoint, and
 * OnTriggerEnter advances to the next waypoint and re-arms that flip. Low speed starts ResetCar,
 * which later re-aims the car's rotation at the waypoint.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AI_Script : MonoBehaviour
{
	public Transform frontLeftWheel;

	public Transform frontRightWheel;

	public Transform backLeftWheel;

	public Transform backRightWheel;

	public GameObject PlayerCar;

	/// <summary>
	/// Forward push along the car's local z axis, applied once per physics step and only when a
	/// wheel has reported contact.
	/// </summary>
	public float wheelForce;

	/// <summary>
	/// Set by OnCollisionStay and cleared at the end of each steering step, so every step of thrust
	/// needs fresh contact.
	/// </summary>
	private bool hasWheelContact;

	private float steerMaxAngle;

	/// <summary>
	/// Starts at WayPoint.start and moves along each waypoint's next link as that waypoint's
	/// trigger is entered.
	/// </summary>
	private WayPoint activeWayPoint;

	private Transform TempPosition;

	private bool gameFinished;

	[NonSerialized]
	public static int carPosition;

	[NonSerialized]
	public static int position;

	private bool collion;

	private float _originalRotX;

	private float _originalRotZ;

	/// <summary>
	/// Chooses the WayPoint method that supplies the target: false uses CalculateTargetPosition,
	/// true uses CalculatePosition.
	/// </summary>
	private bool aimAtNextWaypoint;

	private bool reset;

	/// <summary>
	/// 0 lets a ray hit flip aimAtNextWaypoint; 1 blocks further flips until the next waypoint
	/// trigger sets it back to 0.
	/// </summary>
	private int path;

	/// <summary>
	/// ResetCar re-rotates the car only while this is 1.
	/// </summary>
	private int route;

	private bool slow;

	[HideInInspector]
	public int layerMask;

	private int time;

	private float timeCount;

	[NonSerialized]
	public static float RaceFinishTime;

	public AI_Script()
	{
		wheelForce = 120f;
		steerMaxAngle = 25f;
		route = 1;
		layerMask = 256;
	}

	public virtual void Start()
	{
		RaceFinishTime = 0;
		position = 0;
		activeWayPoint = WayPoint.start;
		// A zeroed centre of mass and a local inertia tensor of (1, 1, 2) times mass make rotation
		// about the forward axis twice as hard as pitch or yaw; a 1000 kg car gets (1000, 1000,
		// 2000).
		rigidbody.centerOfMass = Vector3.zero;
		rigidbody.inertiaTensorRotation = Quaternion.identity;
		rigidbody.inertiaTensor = new Vector3(1f, 1f, 2f) * rigidbody.mass;
		_originalRotX = transform.rotation.x;
		_originalRotZ = transform.rotation.z;
	}

	public virtual void UpdateWithTargetPosition(Vector3 target)
	{
		if (!gameFinished)
		{
			// Local space puts the sideways offset in x and the forward distance in z, and Atan2
			// turns them into a signed steering angle, positive to the right.
			Vector3 localTarget = transform.InverseTransformPoint(target);
			float steerAngle = Mathf.Atan2(localTarget.x, localTarget.z);
			// A target 45° to the right gives Atan2 = 0.785 rad, which becomes 45° and is then
			// clamped to 25°.
			steerAngle *= Mathf.Rad2Deg;
			steerAngle = Mathf.Clamp(steerAngle, -steerMaxAngle, steerMaxAngle);
			frontLeftWheel.localEulerAngles = new Vector3(0f, steerAngle, 0f);
			frontRightWheel.localEulerAngles = new Vector3(0f, steerAngle, 0f);
			// Drag drops to zero every step and rises to 4 only on a sharp, fast turn: steering
			// 25° at speed 12 brakes the car, while 15°, or a speed of 8, leaves it coasting.
			rigidbody.drag = 0f;
			if (hasWheelContact)
			{
				rigidbody.AddRelativeForce(0f, 0f, wheelForce);
				if (!(Mathf.Abs(steerAngle) <= 18f))
				{
					if (!(rigidbody.velocity.magnitude <= 10f))
					{
						rigidbody.drag = 4f;
					}
				}
			}
			Debug.DrawLine(transform.position, target);
			hasWheelContact = false;
		}
	}

	public virtual void FixedUpdate()
	{
		// Refreshed every physics step so that FinishTime copies a current value.
		timeCount = Time.time - time - 1f;
		Vector3 target = default(Vector3);
		// With the next-waypoint aim off, route is forced back to 1 so ResetCar can rotate the car
		// again.
		if (!aimAtNextWaypoint)
		{
			target = activeWayPoint.CalculateTargetPosition(transform.position);
			route = 1;
		}
		else
		{
			target = activeWayPoint.CalculatePosition(transform.position);
		}
		UpdateWithTargetPosition(target);
	}

	public virtual void OnTriggerEnter(Collider triggerWaypoint)
	{
		// Only the current waypoint's trigger moves the car on. Resetting path to 0 lets the next
		// ray hit toggle aimAtNextWaypoint again.
		if (activeWayPoint.collider == triggerWaypoint && !gameFinished)
		{
			reset = true;
			activeWayPoint = activeWayPoint.next;
			path = 0;
		}
	}

	public virtual void Update()
	{
		Vector3 ahead = transform.forward * 40f;
		RaycastHit hitInfo = default(RaycastHit);
		// The ray starts 0.6 above the wheel and reaches 40 units ahead. Both rays share the path
		// guard, so when both hit in the same frame only the left one flips the aim.
		if (Physics.Raycast(new Vector3(frontLeftWheel.transform.position.x, frontLeftWheel.transform.position.y + 0.6f, frontLeftWheel.transform.position.z), ahead, out hitInfo, 40f, layerMask) && hitInfo.collider.gameObject.name == "Body" && path == 0)
		{
			if (aimAtNextWaypoint)
			{
				aimAtNextWaypoint = false;
			}
			else
			{
				aimAtNextWaypoint = true;
			}
			path = 1;
		}
		if (Physics.Raycast(new Vector3(frontRightWheel.transform.position.x, frontRightWheel.transform.position.y + 0.6f, frontRightWheel.transform.position.z), ahead, out hitInfo, 40f, layerMask) && hitInfo.collider.gameObject.name == "Body" && path == 0)
		{
			if (aimAtNextWaypoint)
			{
				aimAtNextWaypoint = false;
			}
			else
			{
				aimAtNextWaypoint = true;
			}
			path = 1;
		}
		// Each frame spent below speed 4 starts another ResetCar, and each one waits its own 3
		// seconds.
		if (!(rigidbody.velocity.magnitude >= 4f))
		{
			StartCoroutine(ResetCar());
		}
	}

	public virtual void OnCollisionStay(Collision collision)
	{
		// Only contacts whose own collider sits on one of the four wheel transforms count; other
		// contacts leave the flag unchanged.
		ContactPoint[] contacts = collision.contacts;
		int i = 0;
		while (i < contacts.Length)
		{
			ContactPoint contactPoint = contacts[i];
			if (contactPoint.thisCollider.transform == frontLeftWheel)
			{
				hasWheelContact = true;
			}
			if (contactPoint.thisCollider.transform == frontRightWheel)
			{
				hasWheelContact = true;
			}
			if (contactPoint.thisCollider.transform == backLeftWheel)
			{
				hasWheelContact = true;
			}
			if (contactPoint.thisCollider.transform == backRightWheel)
			{
				hasWheelContact = true;
			}
			i++;
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// A collider named FL_Collider shoves the player car sideways. It gets 8 if it is at or
		// right of the AI on world x, otherwise -10, with vertical speed zeroed and 5 added on z:
		// a player moving (3, 1, 20) on the right becomes (8, 0, 25).
		if (collision.collider.name == "FL_Collider")
		{
			if (PlayerCar.rigidbody.position.x >= rigidbody.position.x)
			{
				PlayerCar.rigidbody.velocity = new Vector3(8f, 0f, PlayerCar.rigidbody.velocity.z + 5f);
			}
			if (PlayerCar.rigidbody.position.x < rigidbody.position.x)
			{
				PlayerCar.rigidbody.velocity = new Vector3(-10f, 0f, PlayerCar.rigidbody.velocity.z + 5f);
			}
		}
	}

	public virtual System.Collections.IEnumerator ResetCar()
	{
		// Nothing happens until the first waypoint trigger has set reset.
		if (reset)
		{
			// Within 10 units of the waypoint the car uses CalculateTargetRotation2, otherwise
			// CalculateTargetRotation. Either way it waits 3 seconds and rotates only if route is
			// still 1.
			if (!(Vector3.Distance(transform.position, activeWayPoint.transform.position) >= 10f))
			{
				yield return new WaitForSeconds(3f);
				if (route == 1)
				{
					rigidbody.MoveRotation(activeWayPoint.CalculateTargetRotation2(transform.position));
				}
			}
			else
			{
				yield return new WaitForSeconds(3f);
				if (route == 1)
				{
					rigidbody.MoveRotation(activeWayPoint.CalculateTargetRotation(transform.position));
				}
			}
		}
	}

	public virtual void FinishTime()
	{
		// Copies timeCount into the shared static, which every AI car zeroes in Start.
		RaceFinishTime = timeCount;
	}

	public virtual void stopCar()
	{
		// Zeroes velocity and disables gravity on this body. It does not set gameFinished, so
		// steering and thrust continue in later steps.
		rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.useGravity = false;
	}

	public virtual void getPlayerCar(GameObject playerSelectedCar)
	{
		PlayerCar = playerSelectedCar;
	}
}
