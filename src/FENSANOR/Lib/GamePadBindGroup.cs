/*
 * Serializable settings for one selectable group: an index that increment and decrement buttons
 * keep between min and max, a select button, and transforms for a cursor.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Random=UnityEngine.Random;

namespace FENSANOR.Lib {
[System.Serializable]
public class GamePadBindGroup {
	public string name;
	[Header("index settings")]
	public int index;
	public int min;
	public int max;
	public ButtonEnum button_inc = ButtonEnum.NONE;
	public ButtonEnum button_dec = ButtonEnum.NONE;
	[Header("selection settings")]
	public ButtonEnum button_select = ButtonEnum.NONE;
	[Header("cursor image and positions")]
	public Transform tfCursor;
	/// <summary>
	/// When tfCursor is set, this array is read at index, so it needs an entry for each value from
	/// min to max.
	/// </summary>
	public Transform[] tfGroup;
}
}
