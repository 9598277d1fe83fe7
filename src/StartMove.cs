/*
 * Empty behaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

[System.Serializable]
public class StartMove : MonoBehaviour {
	
	virtual public void Start () {
	}
	
	virtual public void Update () {
		
	}
}
