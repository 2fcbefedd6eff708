using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Random=UnityEngine.Random;

namespace FENSANOR.Lib {
/// <summary>
/// Per-button state for one press; each flag covers a different phase of that press.
/// </summary>
public class ButtonStatus {
	public float time;
	public bool down; // changes each pass through
	public bool initDown; // set on initial press only
	public bool holding; // when initial and held on
	public bool up; // goes true on released event, then to false on next check
}
}
