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
        // The screen is hidden first, then the scene is loaded again for a new game.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void Exit() {
        SceneManager.LoadScene(toScene);
    }
}
