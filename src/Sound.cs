/*
 * Plays or stops this object's audio at startup from the Sound preference: 0 plays, 1 stops.
 */
using UnityEngine;

[System.Serializable]
public class Sound : MonoBehaviour {
	virtual public void Start () {
		if (PlayerPrefs.GetInt("Sound") == 0) {
			audio.Play();
		}
		else if (PlayerPrefs.GetInt("Sound") == 1) {
			audio.Stop();
		}
	}
	
	virtual public void Update () {
	
	}
	
}
