/*
 * Holds one public float value and has no behavior of its own.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Random=UnityEngine.Random;

namespace FENSANOR.Lib {
public class AxisStatus {
	public float value;
}
}
