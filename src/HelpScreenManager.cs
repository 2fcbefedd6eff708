/*
 * Steps through helpImage pages on the helpScreen panel. ShowHelp opens page 0 only on the local
 * player's turn and when help is not already showing, ShowNextHelp advances one page, and passing
 * the last page resets the index and calls HideHelp.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpScreenManager : MonoBehaviour {

	public GameObject helpScreen;
	public GameObject[] helpImage;
	public int helpIndex = 0;
	public bool helpShowing = false;
	public bool inHelp = false;

	public void ShowHelp() {
		if (GameManager.instance.playerTurn != GameManager.instance.playerID) { return; }
		if (helpShowing) { return; }
		// UI.inHelp takes this component's inHelp while the panel is open; HideHelp clears it only
		// when inHelp is set.
		UI.inHelp = inHelp;
		helpScreen.SetActive(true);
		helpIndex = 0;
		helpImage[helpIndex].SetActive(true);
		helpShowing = true;
	}

	public void HideHelp() {
		if (inHelp) { UI.inHelp = false; }
		for(int i = 0; i < helpImage.Length; i++) {
			helpImage[i].SetActive(false);
		}
		helpShowing = false;
		helpScreen.SetActive(false);
	}

	public void ShowNextHelp() {
		helpImage[helpIndex].SetActive(false);
		helpIndex++;
		if (helpIndex >= helpImage.Length) {
			helpIndex = 0;
			HideHelp();
		} else {
			helpImage[helpIndex].SetActive(true);
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


}
