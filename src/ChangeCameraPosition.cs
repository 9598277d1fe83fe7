/*
 * Works as an on-screen camera button. A press shows the selected texture and, when Btn_type is
 * "camera_change_Btn", sets the static changeCam flag; a release restores the normal texture.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ChangeCameraPosition : MonoBehaviour
{
	public GUITexture cameraBtn;

	public string Btn_type;

	public Texture2D normalBtn;

	public Texture2D SelectBtn;

	[NonSerialized]
	public static bool changeCam;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		cameraBtn.texture = SelectBtn;
		action_on_btns();
	}

	public virtual void OnMouseUp()
	{
		cameraBtn.texture = normalBtn;
	}

	public virtual void action_on_btns()
	{
		if (Btn_type == "camera_change_Btn")
		{
			changeCam = true;
			Debug.Log("camera  ");
		}
	}
}
