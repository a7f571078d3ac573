/*
 * Links UI buttons to the player's canMove flag and shows food as a sprite fill. Each toggle
 * starts a one-frame coroutine that blocks further toggles. Enabling movement also clears the
 * button's highlight and redraws its image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;


[System.Serializable]
public class UiControl : MonoBehaviour
{
	public GameObject foodPointUI;
	private UISprite foodPoint;
	private PlayerMoveScript player;
	private bool onChangingDelay;

	public virtual void Start()
	{
		player = (PlayerMoveScript)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(PlayerMoveScript));
		foodPoint = (UISprite)foodPointUI.GetComponent(typeof(UISprite));
	}

	public virtual void Update()
	{
	}

	public virtual void SetFood(float size)
	{
		// The value is a fill fraction, so 0.5 shows the bar half full.
		foodPoint.fillAmount = (float)size;
	}

	public virtual void disableMove(GameObject bt)
	{
		if (!onChangingDelay)
		{
			player.canMove = false;
			StartCoroutine(ChangingStateDelay(bt, false));
		}
	}

	public virtual void enableMove(GameObject bt)
	{
		if (!onChangingDelay)
		{
			player.canMove = true;
			StartCoroutine(ChangingStateDelay(bt, true));
		}
	}

	public virtual IEnumerator ChangingStateDelay(GameObject bt, bool resetState)
	{
		onChangingDelay = true;
		// Waits one frame, so a second toggle in the same frame is ignored.
		yield return null;
		onChangingDelay = false;
		if (resetState)
		{
			var imgb = (UIImageButton)bt.GetComponent(typeof(UIImageButton));
			if (imgb != null)
			{
				UICamera.Highlight(bt, false);
				imgb.UpdateImage();
			}
		}
	}
}
