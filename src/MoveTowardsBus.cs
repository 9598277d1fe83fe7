/*
 * Each frame moves this object straight toward the target, covering at most speed units per
 * second.
 */
using UnityEngine;

[System.Serializable]
public class MoveTowardsBus : MonoBehaviour {
	
	public Transform target;
	public float speed = 0;
	
	virtual public void Update () {
		
		float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);
		
	}
	
}
