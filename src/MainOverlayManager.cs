/*
 * Shows the turn prompt in the main overlay and opens the pause menu. UpdateMessage picks the text
 * from InputManager's ioState and from whether the turn belongs to the local player; states other
 * than SelectRegion and SelectTarget leave the text as it was.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainOverlayManager : MonoBehaviour {
    public static MainOverlayManager instance;
    public TextMeshProUGUI MessageText;
    public Image EndTurnButton;
    public void SetMessage(string msg) {
        MessageText.text = msg;
    }
    public void UpdateMessage() {
        if (InputManager.instance.ioState == InputManager.InputState.SelectRegion) {
            if (GameManager.instance.playerID == GameManager.instance.playerTurn) {
                SetMessage("Your Turn : Select Region");
            }
            else {
                // Other players' turns show their number, e.g. "Player 2's Turn : Select Region".
                SetMessage("Player " + GameManager.instance.playerTurn + "'s Turn : Select Region");
            }
        }
        else if (InputManager.instance.ioState == InputManager.InputState.SelectTarget) {
            if (GameManager.instance.playerID == GameManager.instance.playerTurn) {
                SetMessage("Your Turn : Select Target");
            }
            else {
                SetMessage("Player " + GameManager.instance.playerTurn + "'s Turn : Select Target");
            }
        }
    }
    void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
    public void Menu() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        StartCoroutine(CoMenu());
    }
    /// <summary>
    /// The current input state is saved in ioLast before switching to Paused, so Resume can restore
    /// it; settings load one frame later, after the pause screen is shown.
    /// </summary>
    System.Collections.IEnumerator CoMenu() {
        InputManager.instance.ioLast = InputManager.instance.ioState;
        InputManager.instance.ioState = InputManager.InputState.Paused;
        UI.ShowScreen(UIManager.instance.PauseScreen);
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
        yield return null;
        GameManager.instance.LoadSettings();
    }

}
