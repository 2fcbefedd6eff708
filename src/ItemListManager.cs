using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A scrolled column of item objects under content; a click on an item sets itemID and raises
/// eventOnItemClicked.
/// </summary>
public class ItemListManager : MonoBehaviour, IPointerClickHandler
{
	public Transform content;
	public ISliderH iSlider;
	public float itemHeight;
	public int itemID;
	public UnityEvent eventOnItemClicked;
	List<GameObject> items = new List<GameObject>();

	void Update()
	{
		// the slider's value is the index of the first item shown
		for(int i=0;i<items.Count;i++)
		{
			items[i].transform.localPosition = new Vector3(0, -(i - iSlider.value) * itemHeight, 0);
		}
	}

	public void AddItem(GameObject item)
	{
		item.transform.SetParent(content, false);
		items.Add(item);
	}

	public void DeleteAll()
	{
		foreach(GameObject item in items)
		{
			Destroy(item);
		}
		items.Clear();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Transform t = eventData.pointerCurrentRaycast.gameObject.transform;
		while(t != null && t.parent != content)
		{
			t = t.parent;
		}
		if(t == null) return;
		itemID = items.IndexOf(t.gameObject);
		if(eventOnItemClicked != null) eventOnItemClicked.Invoke();
	}
}
