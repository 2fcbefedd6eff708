using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Screens, modal flags and pointer queries shared by the screen managers.
/// </summary>
public static class UI
{
	public enum ScreenTag { MainOverlay }

	public static bool inHelp;
	public static bool inMove;
	public static bool inPurchase;

	public static IGuiListener gui_listener;

	static int readyFrame;

	/// <summary>
	/// Shows a screen; with ready set, map input waits the given frames so the click that opened
	/// it does not reach the map.
	/// </summary>
	public static void ShowScreen(GameObject screen, bool ready = true, int frames = 2)
	{
		screen.SetActive(true);
		if(ready) SetReadyTimer(frames);
	}

	public static void HideScreen(GameObject screen, bool ready = true, int frames = 2)
	{
		screen.SetActive(false);
		if(ready) SetReadyTimer(frames);
	}

	/// <summary>
	/// Turns the controls (IButton) of the tagged objects on or off; the objects stay active, so
	/// the same ones are found again.
	/// </summary>
	public static void EnableScreenTag(ScreenTag tag, bool enable)
	{
		if(tag == ScreenTag.MainOverlay)
		{
			foreach(GameObject go in GameObject.FindGameObjectsWithTag(UIManager.TAG_MAIN_OVERLAY))
			{
				IButton button = go.GetComponent<IButton>();
				if(button != null) button.enabled = enable;
			}
		}
	}

	public static void SetReadyTimer(int frames)
	{
		readyFrame = Time.frameCount + frames;
	}

	public static bool Ready()
	{
		return Time.frameCount >= readyFrame;
	}

	public static bool MouseOverUI(string name)
	{
		PointerEventData data = new PointerEventData(EventSystem.current);
		data.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(data, results);
		foreach(RaycastResult r in results)
		{
			if(r.gameObject.name == name) return true;
		}
		return false;
	}

	public static bool HasFocus(GameObject go)
	{
		return EventSystem.current.currentSelectedGameObject == go;
	}

	public static void Focus(TMP_InputField field)
	{
		EventSystem.current.SetSelectedGameObject(field.gameObject);
	}

	public static bool IsScreenSpaceCamera(Canvas c)
	{
		return c.renderMode == RenderMode.ScreenSpaceCamera;
	}

	public static Vector2 GetRefResoltuion(Canvas c)
	{
		return c.GetComponent<CanvasScaler>().referenceResolution;
	}
}
