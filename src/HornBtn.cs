/*
 * Shows the selected texture while the button is pressed, and on press a Horn-type button plays
 * its clip once if sound is allowed.
 */
using UnityEngine;

[System.Serializable]

public class HornBtn : MonoBehaviour
{
	public GUITexture bc; 
	public string Btn_type;
	
	public AudioClip Sound;

	
	public Texture2D normalBtn; 
	public Texture2D SelBtn;
	
	
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		bc.texture = SelBtn;

		action_on_btns();
	}

	public virtual void OnMouseUp()
	{
		bc.texture = normalBtn; 
	}
	
	public virtual void action_on_btns()
	{
		if ( Btn_type == "Horn")
		{
			// Sound plays when the stored value is 0, which includes the case where the key was
			// never set.
			if ( PlayerPrefs.GetInt("Sound") == 0 )
			 	gameObject.audio.PlayOneShot(this.Sound);
		} 

	}

	public virtual void Main()
	{
	}
}
