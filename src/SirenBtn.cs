/*
 * Each click flips SoundFlag between 0 and 1, shows the pressed texture, then plays the clip or
 * stops the audio to match.
 */
using UnityEngine;

[System.Serializable]
public class SirenBtn : MonoBehaviour {
	
	public GUITexture bp;
	public string Btn_type;
	public AudioClip Sound;
	public Texture2D normalBtn;
	public Texture2D SelBtn;
	public int SoundFlag = 0;
	
	virtual public void Start () {
	
	}
	
	virtual public void Update () {
	
	}
	
	virtual public void OnMouseDown () {
		
		if(SoundFlag == 1){
			SoundFlag = 0;
			bp.texture = SelBtn;
			action_on_btns();
		}
		else{
			SoundFlag = 1;
			bp.texture = SelBtn;
			action_on_btns();
		}
	}
	
	virtual public void OnMouseUp () {
		// Only an off toggle restores the normal texture, so the button looks pressed while on.
		if(SoundFlag == 0){
			bp.texture = normalBtn;
		}
	}
	
	virtual public void action_on_btns () {
		
		if (SoundFlag == 1) {
  			if (PlayerPrefs.GetInt("Sound") == 0) {
				audio.clip = Sound;
				audio.Play();
			}
		}
		else{
			audio.Stop();
		}
	}
	
}
