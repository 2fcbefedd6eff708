/*
 * Shows a two-choice prompt and keeps the answer in static flags for other code to poll.
 * ShowOptions fills the three texts, resets isSelected and value, and activates the screen; the
 * click handlers set isSelected and store true for the positive choice or false for the negative
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionScreen : MonoBehaviour {
    public static OptionScreen instance;
    public GameObject goOptionScreen;
    public Text CaptionText;
    public Text PositiveOptionText;
    public Text NegativeOptionText;
    public static bool isShowing;
    public static bool isSelected;
    public static bool value = false;
    void Awake() {
        instance = this;
    }
    public static void ShowOptions(string captionText, string positiveText, string negativeText) {
        instance.CaptionText.text = captionText;
        instance.PositiveOptionText.text = positiveText;
        instance.NegativeOptionText.text = negativeText;

        isShowing = true;
        isSelected = false;
        value = false;
        instance.goOptionScreen.SetActive(true);

    }
    public void PositiveOptionClick() {
        isSelected = true;
        value = true;
    }
    public void NegativeOptionClick() {
        isSelected = true;
        value = false;
    }
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
