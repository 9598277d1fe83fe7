/*
 * Plays or stops this object's audio at startup from the MusicON preference: 0 plays, 1 stops.
 */
using UnityEngine;

[System.Serializable]
public class Music : MonoBehaviour {
	
	virtual public void Start () {
		if (PlayerPrefs.GetInt("MusicON") == 0) {
			audio.Play();
		}
		else if (PlayerPrefs.GetInt("MusicON") == 1) {
			audio.Stop();
		}
	}
	
	virtual public void Update () {
	
	}
	
}
