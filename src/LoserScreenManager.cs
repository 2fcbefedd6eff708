using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Buttons on the screen shown when the player loses.
/// </summary>
public class LoserScreenManager : MonoBehaviour {
    public string toScene;
    // Start is called before the first frame update
    void Start() {

    }
    void OnEnable() {
    }

    // Update is called once per frame
    void Update() {

    }

    public void PlayAgain() {
        UI.HideScreen(UIManager.instance.LoserScreen);
        // The screen is hidden first, then a new game starts through the turn system.
        GameManager.instance.EndTurn(GameManager.EndTurnState.NewGame);
    }
    public void Exit() {
        SceneManager.LoadScene(toScene);
    }
}
