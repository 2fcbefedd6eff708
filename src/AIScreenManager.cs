/*
 * Holds the AI turn screen's message text, background and status images; AIManager sets the
 * sprites directly and the text through UpdateMessage, reaching it via instance.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AIScreenManager : MonoBehaviour {

    public static AIScreenManager instance;
    public TextMeshProUGUI textMessege;
    public Image imageBackground;
    public Image imageStatus;

    public Sprite spriteAlive;
    public Sprite spriteDead;

    // Use this for initialization
    void Awake() {
        instance = this;
	}

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void UpdateMessage(string msg) {
        textMessege.text = msg;
    }
}
