using System.IO.Compression;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

using FENSANOR.Lib;
using FENSANOR.Net;

public class Tester : MonoBehaviour
{
	/// <summary>
	/// Nothing in this component reads or writes regions.
	/// </summary>
	public Region[] regions;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
