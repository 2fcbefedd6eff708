/*
 * Each frame while active, reads gamepad 0 buttons for every bind group, steps each group's index
 * within min and max, and reports changes and selections to an optional listener. It also moves
 * the group's cursor onto the transform at the current index. The listener is private, so
 * callbacks fire only after SetListener is called.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Random=UnityEngine.Random;

namespace FENSANOR.Lib {
public class GamePadBindings : MonoBehaviour {

	public List<GamePadBindGroup> group = new List<GamePadBindGroup>();
	[Header("Binding Groups")]
	public bool active;
	private GamePadBindListener listener;

	// Start
	void Start() {
	}
		
	// Update
	void Update () {
		if (active) {
			for (int i = 0; i < group.Count; i++) {
				if (GamePadManager.GetButtonDown(0, group[i].button_inc)) {
					group[i].index++;
					// The index is clamped rather than wrapped, so pressing increment at max still
					// reports the unchanged index to the listener.
					if (group[i].index > group[i].max) group[i].index = group[i].max;
					if (listener != null) listener.GamePadBind_Changed(i, group[i].index);
				}
				if (GamePadManager.GetButtonDown(0, group[i].button_dec)) {
					group[i].index--;
					if (group[i].index < group[i].min) group[i].index = group[i].min;
					if (listener != null) listener.GamePadBind_Changed(i, group[i].index);
				}
				if (GamePadManager.GetButtonDown(0, group[i].button_select)) {
					if (listener != null) listener.GamePadBind_Select(i, group[i].index);
				}
				if (group[i].tfCursor != null) {
					group[i].tfCursor.position = group[i].tfGroup[group[i].index].position;
				}
			}
		}
	}
	public void SetListener(GamePadBindListener l) {
		listener = l;
	}
}
}
