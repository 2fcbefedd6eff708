/*
 * Runs the pause menu: it loads saved settings when shown, mirrors the drag-threshold and
 * drag-speed sliders into MouseIO and InputManager, and on Resume saves both as whole numbers in
 * PlayerPrefs before restoring the input state kept in ioLast.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScreenManager : MonoBehaviour {
    public TextMeshProUGUI tmpInputValue;
    public TextMeshProUGUI tmpMoveSpeedValue;
    bool init;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // The first Update applies both slider values to the input code and their labels, after
        // settings have loaded.
        if (!init) {
            GameManager.instance.LoadSettings();
            OnDragThreshChange();
            OnDragSpeecChange();
            init = true;
        }
    }
    void OnEnable() {
        GameManager.instance.LoadSettings();
    }
    public void Resume() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);

        // The casts truncate, so a drag speed of 2.7 is saved as 2.
        PlayerPrefs.SetInt(GameManager.Prefs.DragThresh, (int)InputManager.instance.mio.dragThresh);
        PlayerPrefs.SetInt(GameManager.Prefs.DragSpeed, (int)InputManager.instance.dragSpeed);

        InputManager.instance.ioState = InputManager.instance.ioLast;
        InputManager.instance.mio.Clear();
        InputManager.instance.mio.Clear();

        // UI.SetReadyTimer(2) is set and mio cleared before the map takes input again.
        UI.SetReadyTimer(2);
        UI.HideScreen(UIManager.instance.PauseScreen);
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, true);
    }
    public void ExitToTitle() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        SceneManager.LoadScene("Title");
    }
    public void OnDragThreshChange() {
        InputManager.instance.mio.dragThresh = GameManager.instance.sliderDragThresh.value;
        tmpInputValue.text = (int)InputManager.instance.mio.dragThresh + "";
    }
    public void OnDragSpeecChange() {
        InputManager.instance.dragSpeed = GameManager.instance.sliderDragSpeed.value;
        tmpMoveSpeedValue.text = (int)InputManager.instance.dragSpeed + "";
    }
}
