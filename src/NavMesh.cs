/*
 * Each frame sends the navmesh agent toward the target and plays the firing animation within 8
 * units, otherwise walking.
 */
using UnityEngine;

[System.Serializable]
public class NavMesh : MonoBehaviour {
	public GameObject target;
	
	virtual public void Start () {

	}
	
	virtual public void Update () {
		NavMeshAgent agent = gameObject.GetComponent<NavMeshAgent>();
		agent.SetDestination(target.transform.position);
		if(agent.remainingDistance <= 8){
			animation.Play("Fire_standing");
		}
		else{
			animation.Play("Walking");
		}
	}
	
}
