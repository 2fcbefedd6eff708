/*
 * Registers itself in Awake as UI's control listener and records the name of the last control
 * touched and what happened to it. Update writes both to the text label every frame, with x
 * standing for the action before any event.
 */
using UnityEngine.UI;

using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

using FENSANOR.Lib;
using FENSANOR.Net;

public class TesterScreenManager : MonoBehaviour, IGuiListener
{
	public static TesterScreenManager instance;

	public TextMeshProUGUI text;
	public string value;
	public string io;

	void Awake()
	{
		instance = this;
		UI.gui_listener = this;
	}

	// Shows the last control event: the control's name and what happened.
	public void Gui_OnClick(GameObject go) { value = go.name; io = "click"; }
	public void Gui_OnDown(GameObject go) { value = go.name; io = "down"; }
	public void Gui_OnUp(GameObject go) { value = go.name; io = "up"; }
	public void Gui_OnCheck(GameObject go, bool check) { value = go.name; io = check.ToString(); }

	void Update()
	{
		instance.text.text = (value)+" : "+(io==null?"x":io);
	}
}
