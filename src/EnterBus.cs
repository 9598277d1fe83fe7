/*
 * Counts a checkpoint when an object tagged Bus enters this trigger, then deactivates itself so it
 * counts only once.
 */
using UnityEngine;

[System.Serializable]

public class EnterBus : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter( Collider col )
	{
		if ( col.gameObject.tag == "Bus")
		{
			GameManager.checkPoint++;
			gameObject.SetActive(false);	
		}
		
	}

	public virtual void Main()
	{
	}

}
