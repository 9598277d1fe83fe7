using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Patrol : MonoBehaviour {
	
	public Transform currentTarget;
	public Transform[] targets;
	public bool loop = true;
	private NavMeshAgent navigation;
	private int i = 0;
	
	/// <summary>
	/// Start indexes targets[0], so targets needs at least one entry before the scene runs.
	/// </summary>
	virtual public void Start () {
		navigation = gameObject.GetComponent<NavMeshAgent>();
		navigation.SetDestination(targets[i].transform.position);
	}
	
	virtual public void Update () {
		if(i < targets.Length){
			patrol();
		}
		else if(loop){
			i = 0;
		}
	}
	
	virtual public void patrol () {
        var dist = Vector3.Distance(targets[i].position, transform.position);
		currentTarget = targets[i];

		navigation.SetDestination (targets[i].transform.position);
		
		// The index moves past the last target, so Update's loop branch starts again from the first.
		if(dist < 6){
			i += 1;
		}
	}
	
}
