using UnityEngine;

[System.Serializable]
public class Task : MonoBehaviour {
	
	public GUITexture replay;
	public GUITexture next;
	public int i = 0;
	
	virtual public void Start () {
	
	}
	
	virtual public void Update () {
	
		// Replay reloads the current level; next loads the one after it.
		if (Input.GetMouseButtonDown(0) && replay.HitTest(Input.mousePosition)) {
			Application.LoadLevel (Application.loadedLevel);
		}
		if (Input.GetMouseButtonDown(0) && next.HitTest(Input.mousePosition)) {
			Application.LoadLevel (Application.loadedLevel + 1);
		}
	}
	
}
