/*
 * Waypoints chain through next, and the one marked isStart becomes the static start during Awake.
 * CalculateTargetPosition returns this point until a position comes within 6 units, then returns
 * the next point.
 */
using UnityEngine;

[System.Serializable]
public class WayPoint : MonoBehaviour {
	
	[System.NonSerialized]
	static public WayPoint start;
	public WayPoint next;
	public bool isStart;
	
	virtual public Vector3 CalculatePosition (Vector3 position) {
		return next.transform.position;
	}
	
	virtual public float CalPosition () {
		return transform.position.z;
	}
	
	virtual public Vector3 CalculateTargetPosition (Vector3 position) {
		var dist = Vector3.Distance(transform.position, position);

		// Example: at 5 units away the next point is returned, while at 7 this one is.
		if (dist < 6) {
			return next.transform.position;
		}
		else {
			return transform.position;
		}
	}
	
	virtual public Quaternion CalculateTargetRotation (Vector3 position) {
		return transform.rotation;
	}
	
	virtual public Quaternion CalculateTargetRotation2 (Vector3 position) {
		return next.transform.rotation;
	}
	
	virtual public void Awake () {
    	// If several waypoints are marked, whichever wakes last becomes start.
    	if (isStart)
    	start = this;
    }
	
	virtual public void OnDrawGizmos () {
        Gizmos.DrawIcon(transform.position, "Waypoint.tif");
    }
	
	virtual public void OnDrawGizmosSelected () {
		if (next) {
		Gizmos.color = Color.green;
		Gizmos.DrawLine (transform.position, next.transform.position);
		}
	}
}
