using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal slider: dragging along it sets value between loValue and hiValue and raises
/// eventOnChange; setting value from code raises nothing.
/// </summary>
public class ISliderH : MonoBehaviour, IDragHandler
{
	public float value;
	public float loValue;
	public float hiValue = 1;
	public UnityEvent eventOnChange;

	public void OnDrag(PointerEventData eventData)
	{
		RectTransform rt = transform as RectTransform;
		Vector2 local;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, null, out local);
		float t = Mathf.Clamp01((local.x - rt.rect.xMin) / rt.rect.width);
		value = loValue + t * (hiValue - loValue);
		if(eventOnChange != null) eventOnChange.Invoke();
	}
}
