/*
 * Runs one timed mission. Start applies the audio settings, reads the "level" preference, shows
 * that mission's object and instruction text for 5 seconds, sets its time limit and then shows the
 * tap prompt. After the instruction phase and a first tap, Update counts the clock down and shows
 * it as minutes and seconds. The mission succeeds when the static checkPoint reaches the level's
 * target while time remains. Running out of time fails it instead. Either ending slows time to
 * 0.01, sets is_game_over, which GameOver reads, and hides the HUD.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Seconds left. The default of 90 is replaced by a per-level limit in Start.
	/// </summary>
	public float completionTime;

	public GameObject taskComp;

	public GameObject taskFail;

	public GameObject[] missions;

	public GUIText timer;

	[NonSerialized]
	public static int i;

	/// <summary>
	/// Boxed level number; every comparison goes through RuntimeServices.EqualityOperator.
	/// </summary>
	private object mission_Status;

	/// <summary>
	/// True while instruction text is shown, and Update does nothing until Start clears it. A level
	/// outside 0–9 never clears it, so the clock never runs.
	/// </summary>
	public bool instrution;

	[NonSerialized]
	public static bool is_game_over;

	public GUIText[] Inst;

	public GUITexture tap;

	/// <summary>
	/// Set by the first tap after the instructions; the clock runs only while this is true and the
	/// game is not over.
	/// </summary>
	[NonSerialized]
	public static bool ScrnTap;

	public GameObject HUD;

	public GameObject text;

	public GUITexture pauseTexture;

	public GameObject bg_Music;

	public GameObject bus_sound;

	[NonSerialized]
	public static int checkPoint = 7;

	public GameManager()
	{
		completionTime = 90f;
		instrution = true;
	}

	public virtual IEnumerator Start()
	{
		is_game_over = false;
		ScrnTap = false;
		// PlayerPrefs.GetInt returns 0 for a missing key, so music plays by default. For "Sound",
		// 0 enables bus_sound, 1 disables it, and any other value leaves it as it is.
		if (PlayerPrefs.GetInt("MusicON") == 0)
		{
			bg_Music.SetActive(true);
		}
		else
		{
			bg_Music.SetActive(false);
		}
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			bus_sound.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("Sound") == 1)
		{
			bus_sound.SetActive(false);
		}
		checkPoint = 0;
		// Every mission and instruction object is hidden first so that only the chosen level's
		// pair is turned on below.
		for (int i = 0; i < missions.Length; i++)
		{
			missions[i].active = false;
		}
		int j = 0;
		while (j < Inst.Length)
		{
			Inst[j].active = false;
			j++;
		}
		// Restores normal speed, since either ending of a mission leaves timeScale at 0.01.
		Time.timeScale = 1f;
		taskFail.active = false;
		taskComp.active = false;
		mission_Status = PlayerPrefs.GetInt("level");
		Debug.Log(mission_Status);
		// Each level picks its own mission object, instruction text and limit. For example, level
		// 2 shows missions[2] and Inst[2] and allows 240 seconds.
		if (RuntimeServices.EqualityOperator(mission_Status, 0))
		{
			missions[0].active = true;
			completionTime = 120f;
			Inst[0].active = true;
			yield return new WaitForSeconds(5f);
			Inst[0].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 1))
		{
			missions[1].active = true;
			completionTime = 150f;
			Inst[1].active = true;
			yield return new WaitForSeconds(5f);
			Inst[1].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 2))
		{
			missions[2].active = true;
			completionTime = 240f;
			Inst[2].active = true;
			yield return new WaitForSeconds(5f);
			Inst[2].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 3))
		{
			missions[3].active = true;
			completionTime = 270f;
			Inst[3].active = true;
			yield return new WaitForSeconds(5f);
			Inst[3].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 4))
		{
			missions[4].active = true;
			completionTime = 300f;
			Inst[4].active = true;
			yield return new WaitForSeconds(5f);
			Inst[4].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 5))
		{
			missions[5].active = true;
			completionTime = 180f;
			Inst[5].active = true;
			yield return new WaitForSeconds(5f);
			Inst[5].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 6))
		{
			missions[6].active = true;
			completionTime = 240f;
			Inst[6].active = true;
			yield return new WaitForSeconds(5f);
			Inst[6].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 7))
		{
			missions[7].active = true;
			completionTime = 270f;
			Inst[7].active = true;
			yield return new WaitForSeconds(5f);
			Inst[7].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 8))
		{
			missions[8].active = true;
			completionTime = 300f;
			Inst[8].active = true;
			yield return new WaitForSeconds(5f);
			Inst[8].active = false;
			instrution = false;
		}
		else if (RuntimeServices.EqualityOperator(mission_Status, 9))
		{
			missions[9].active = true;
			completionTime = 300f;
			Inst[9].active = true;
			yield return new WaitForSeconds(5f);
			Inst[9].active = false;
			instrution = false;
		}
		// This runs after the 5-second wait, or at once for a level with no branch.
		tap.active = true;
	}

	public virtual void removeGUI()
	{
		HUD.SetActive(false);
		text.SetActive(false);
		pauseTexture.enabled = false;
		for (int i = 0; i < missions.Length; i++)
		{
			missions[i].active = false;
		}
	}

	public virtual void Update()
	{
		if (!instrution)
		{
			// Any press of mouse button 0 hides the prompt and starts the clock.
			if (Input.GetMouseButtonDown(0))
			{
				tap.active = false;
				ScrnTap = true;
			}
			if (!is_game_over && ScrnTap)
			{
				completionTime -= Time.deltaTime;
			}
			// Shows whole minutes and seconds: 125.7 gives 2 and 5, shown as "02 : 05".
			timer.text = string.Format("{0:00} : {1:00}", UnityBuiltins.parseInt(completionTime / 60f), UnityBuiltins.parseInt(completionTime % 60f));
			// Once the limit is reached completionTime stays at 0, so this failure block runs
			// again on every later frame.
			if (!(completionTime > 0))
			{
				taskFail.active = true;
				bus_sound.SetActive(false);
				Time.timeScale = 0.01f;
				completionTime = 0f;
				is_game_over = true;
				ScrnTap = false;
				removeGUI();
			}
			// Target checkpoints by level are 2 for level 0, 3 for level 1, and 5 up to 12 for
			// levels 2–9. Success also needs time above 0, and each branch returns so that later
			// levels are not checked.
			if (RuntimeServices.EqualityOperator(mission_Status, 0))
			{
				if (checkPoint == 2 && !(completionTime <= 0))
				{
					taskComp.active = true;
					// Only level 0 also silences bus_sound on success.
					bus_sound.SetActive(false);
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 1))
			{
				if (checkPoint == 3 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 2))
			{
				if (checkPoint == 5 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 3))
			{
				if (checkPoint == 6 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 4))
			{
				if (checkPoint == 7 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 5))
			{
				if (checkPoint == 8 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 6))
			{
				if (checkPoint == 9 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 7))
			{
				if (checkPoint == 10 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
				return;
			}
			if (RuntimeServices.EqualityOperator(mission_Status, 8))
			{
				if (checkPoint == 11 && !(completionTime <= 0))
				{
					taskComp.active = true;
					setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
					checkPoint = 0;
					Time.timeScale = 0.01f;
					is_game_over = true;
					ScrnTap = false;
					removeGUI();
				}
			}
			else if (RuntimeServices.EqualityOperator(mission_Status, 9) && checkPoint == 12 && !(completionTime <= 0))
			{
				taskComp.active = true;
				setPlayerprefValue(RuntimeServices.UnboxInt32(mission_Status));
				checkPoint = 0;
				Time.timeScale = 0.01f;
				is_game_over = true;
				ScrnTap = false;
				removeGUI();
			}
		}
	}

	public virtual void setPlayerprefValue(int level)
	{
		// MissionClear goes up only when its stored value is at most the finished level. With 3
		// stored, clearing level 1 leaves it at 3, while clearing level 3 raises it to 4.
		if (PlayerPrefs.GetInt("MissionClear") <= level)
		{
			PlayerPrefs.SetInt("MissionClear", PlayerPrefs.GetInt("MissionClear") + 1);
		}
		else
		{
			PlayerPrefs.SetInt("MissionClear", PlayerPrefs.GetInt("MissionClear"));
		}
	}
}
