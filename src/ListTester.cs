using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty test scene component; Start and Update do nothing.
/// </summary>
public class ListTester : MonoBehaviour {

	private bool init = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
