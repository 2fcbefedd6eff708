/*
 * Callbacks receiving the GameObject clicked, pressed, released or toggled with its value.
 */
using UnityEngine;

public interface IGuiListener {	
	void Gui_OnClick(GameObject go);
	void Gui_OnDown(GameObject go);
	void Gui_OnUp(GameObject go);
	void Gui_OnCheck(GameObject go, bool value);
}
