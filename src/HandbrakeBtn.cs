/*
 * Works as an on-screen handbrake button acting on a CarControl. A press shows the selected
 * texture and, when Btn_type is "handbrake", switches the car's inputs between full braking and
 * reverse.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HandbrakeBtn : MonoBehaviour
{
	public GUITexture handbrakeBtn;

	public string Btn_type;

	public Texture2D normalBtn;

	public Texture2D SelectBtn;

	[NonSerialized]
	public static bool brake;

	public CarControl carcontrol;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		handbrakeBtn.texture = SelectBtn;
		action_on_btns();
	}

	public virtual void OnMouseUp()
	{
		handbrakeBtn.texture = normalBtn;
	}

	public virtual void action_on_btns()
	{
		if (Btn_type == "handbrake")
		{
			// With motorInput above 0 the button cuts the motor and applies both brakes. With
			// motorInput at 0 or below it releases the brakes and sets motorInput to -1, so
			// pressing while stopped selects reverse.
			if (!(carcontrol.motorInput <= 0))
			{
				Debug.Log(RuntimeServices.op_Addition("carcontrol.motorInput  :", carcontrol.motorInput));
				carcontrol.motorInput = 0;
				carcontrol.brakeInput = 1;
				carcontrol.handbrakeInput = 1;
			}
			else
			{
				carcontrol.handbrakeInput = 0;
				carcontrol.brakeInput = 0;
				carcontrol.motorInput = -1;
			}
		}
	}
}
