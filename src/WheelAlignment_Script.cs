/*
 * Each frame places and spins a visible wheel model to match its WheelCollider. A downward raycast
 * seats the model on the ground, or at full suspension drop if nothing is hit. The steer angle and
 * the accumulated spin then set its rotation.
 */
using UnityEngine;

[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour {
	public WheelCollider CorrespondingCollider;
	
	private float RotationValue;

	virtual public void Update () {
		RaycastHit hit = new RaycastHit();
		var position = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
	
		if (Physics.Raycast(position, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius)) {
	        transform.position = hit.point + CorrespondingCollider.transform.up * CorrespondingCollider.radius;
	    }
		
	    else {
			transform.position = position - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance;
			
		}
		
	    transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
		// rpm times 6 gives degrees per second, since one revolution is 360 degrees and a minute
		// is 60 seconds.
		RotationValue +=  CorrespondingCollider.rpm * 6 * Time.deltaTime;
		
		WheelHit hit2 = new WheelHit();
   		bool grounded = CorrespondingCollider.GetGroundHit(out hit2);
	}
	
}
