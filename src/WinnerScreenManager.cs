/*
 * PlayAgain hides the winner screen and reloads the active scene by name; Exit loads the scene
 * named in toScene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using TMPro;

public class WinnerScreenManager : MonoBehaviour
{
  public string toScene;

  void OnEnable()
  {
  }

  void OnDisable()
  {
  }

  public void PlayAgain()
  {
    UI.HideScreen(UIManager.instance.WinnerScreen, false, 0);
    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
  }

  public void Exit()
  {
    SceneManager.LoadScene(toScene);
  }
}
