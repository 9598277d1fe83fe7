/*
 * Runs the win screen: on start it hides the background music object, plays or mutes this object's
 * audio from the stored "Sound" preference, asks the "UnityShowAds" object to show ads, then waits
 * a second and nearly freezes game time. Once the game is over, touching one of three GUI textures
 * swaps it to its pressed image, and releasing over one restores normal time and loads a scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Win1 : MonoBehaviour {

	public GUITexture rePlay;
	public GUITexture next;
	public GUITexture home;
	public Texture2D[] rePlaySelectors;
	public Texture2D[] nextSelectors;
	public Texture2D[] homeSelectors;
	public AudioClip button_click;
	public GameObject bg_Music;
	
	public IEnumerator Start(){
		bg_Music.SetActive(false);
	
		// A "Sound" value of 0 means sound on; any other value sets the global listener volume to
		// 0.
		if(PlayerPrefs.GetInt("Sound") == 0){
 
			AudioListener.volume = 1;
			audio.Play();
		 
		}
		 
		else if(PlayerPrefs.GetInt("Sound") != 0){
 
		AudioListener.volume = 0;
		audio.Stop();
	 
		}
	 
	GameObject.Find("UnityShowAds").SendMessage("showAds");
		yield return new WaitForSeconds(1);
		// This runs after the one-second wait, so the wait itself passes at normal speed.
		Time.timeScale = 0.001f;
	 
	}

	public void Update () {
		
		if(GameManager.is_game_over){
			
	if (Input.touchCount > 0) { 
		
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					if(rePlay.HitTest(touch.position)){
						AudioListener.volume = PlayerPrefs.GetInt("Sound") == 0 ? 1 : 0;
						if(PlayerPrefs.GetInt("Sound") == 0)
							audio.PlayOneShot(button_click);

						rePlay.texture = rePlaySelectors[1];
					}
					
					else if(next.HitTest(touch.position)){
						AudioListener.volume = PlayerPrefs.GetInt("Sound") == 0 ? 1 : 0;
						if(PlayerPrefs.GetInt("Sound") == 0)
							audio.PlayOneShot(button_click);
						next.texture = nextSelectors[1];
					}
					
					else if(home.HitTest(touch.position)){
						AudioListener.volume = PlayerPrefs.GetInt("Sound") == 0 ? 1 : 0;
						if(PlayerPrefs.GetInt("Sound") == 0)
							audio.PlayOneShot(button_click);
						
						home.texture = homeSelectors[1];
					}	
				}
					// Ended is tested apart from Began, so releasing over a button loads its scene
					// even if the touch began elsewhere; every ended touch resets all three
					// textures to index 0.
					if(touch.phase == TouchPhase.Ended){
						if(rePlay.HitTest(touch.position)){
							Time.timeScale = 1;
							Application.LoadLevel(Application.loadedLevel);
						}
					
						else if(next.HitTest(touch.position)){
							Time.timeScale = 1;
							PlayerPrefs.SetInt("ShowAd", 1);
							Application.LoadLevel("levelSelectionLive");
						}
					
						else if(home.HitTest(touch.position)){
							Time.timeScale = 1;
							Application.LoadLevel("MainMenuTheCity");		
						}	
						
						rePlay.texture = rePlaySelectors[0];
						home.texture = homeSelectors[0];
	                	next.texture = nextSelectors[0];
					}
				}
			}					
		}
	}

}
