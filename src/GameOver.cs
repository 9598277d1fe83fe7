/*
 * Runs the end-of-mission panel. Start turns off background music, plays or silences this object's
 * audio by the "Sound" setting, sends "showAds" to the "UnityShowAds" object, and after 2.5
 * seconds almost freezes time. Update acts only once GameManager.is_game_over is set. A touch
 * beginning on replay highlights it, and a touch ending on replay or home loads the current scene
 * or "MainMenuTheCity".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameOver : MonoBehaviour
{
	public GUITexture rePlay;

	public GUITexture home;

	public Texture2D[] rePlaySelectors;

	public Texture2D[] homeSelectors;

	public AudioClip button_click;

	public GameObject bg_Music;

	public virtual IEnumerator Start()
	{
		bg_Music.SetActive(false);
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			AudioListener.volume = 1f;
			audio.Play();
		}
		else if (PlayerPrefs.GetInt("Sound") == 1)
		{
			AudioListener.volume = 0f;
			audio.Stop();
		}
		GameObject.Find("UnityShowAds").SendMessage("showAds");
		yield return new WaitForSeconds(2.5f);
		Time.timeScale = 0.001f;
	}

	public virtual void Update()
	{
		if (!GameManager.is_game_over)
		{
			return;
		}
		if (Input.touchCount > 0)
		{
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
			{
				Touch touch = touches[i];
				if (touch.phase == TouchPhase.Began)
				{
					if (rePlay.HitTest(touch.position))
					{
						if (PlayerPrefs.GetInt("Sound") == 0)
						{
							audio.PlayOneShot(button_click);
						}
						rePlay.texture = rePlaySelectors[1];
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					if (rePlay.HitTest(touch.position))
					{
						// Time.timeScale carries over into the loaded scene, so it is set back to
						// 1 before loading.
						Time.timeScale = 1f;
						Application.LoadLevel(Application.loadedLevel);
					}
					else if (home.HitTest(touch.position))
					{
						Time.timeScale = 1f;
						Application.LoadLevel("MainMenuTheCity");
					}
					// Every touch that ends, wherever it lands, returns both buttons to their
					// normal textures.
					rePlay.texture = rePlaySelectors[0];
					home.texture = homeSelectors[0];
				}
			}
		}
	}
}
