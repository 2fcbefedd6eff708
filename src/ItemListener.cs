/*
 * Subclasses receive a clicked item and its index through OnItemClicked.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ItemListener {
	public abstract void OnItemClicked(GameObject item, int index);
}
