/*
 * A toggle that runs the usual click handling, then calls an optional OnClick action if one is
 * assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class MyToggle : Toggle
{

	public Action OnClick;

	public override void OnPointerClick (PointerEventData eventData)
	{
		base.OnPointerClick (eventData);

		if (OnClick != null)
			OnClick ();
	}
}
