using TMPro;
using UnityEngine;

/// <summary>
/// Buying units with production points; what is bought waits in unitsPurchased until it is placed.
/// </summary>
public class PurchaseScreenManager : MonoBehaviour {
    public static PurchaseScreenManager instance;
    public int[,] unitsPurchased = new int[8, 4];
    public TextMeshProUGUI textPoints;
    public TextMeshProUGUI[] textUnit;
    void Awake() {
        instance = this;
    }
    /// <summary>
    /// Units bought and not yet placed by the player whose turn it is.
    /// </summary>
    public int UnitsRemaining() {
        int count = 0;
        for (int i = 0; i < 4; i++) {
            count += unitsPurchased[GameManager.instance.playerTurn, i];
        }
        return count;
    }
    public static void PurchasePhase(int playerID) {
        UI.inPurchase = true;
        UI.ShowScreen(UIManager.instance.PurchaseScreen);
        instance.UpdateUnit(-1);
    }
    #region buttons
    public void Buy(int type) {
        int player = GameManager.instance.playerTurn;
        // Refused when the points are short.
        if (GameManager.instance.productionPoints[player] < UnitManager.instance.unitPrice[type]) return;
        GameManager.instance.productionPoints[player] -= UnitManager.instance.unitPrice[type];
        unitsPurchased[player, type]++;
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        UpdateUnit(type);
    }
    public void ShowHelp() {
        UI.ShowScreen(UIManager.instance.PurchaseHelpScreen);
    }
    public void HideHelp() {
        UI.HideScreen(UIManager.instance.PurchaseHelpScreen);
    }
    public void Done() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        UI.HideScreen(UIManager.instance.PurchaseScreen);
        UI.ShowScreen(UIManager.instance.MainOverlay);
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, true);
        UI.inPurchase = false;
    }
    #endregion
    /// <summary>
    /// Refreshes the points and the count bought of a type, or of every type for -1.
    /// </summary>
    public void UpdateUnit(int type) {
        int player = GameManager.instance.playerTurn;
        textPoints.text = GameManager.instance.productionPoints[player] + "";
        for (int i = 0; i < textUnit.Length; i++) {
            if (type == -1 || type == i) {
                textUnit[i].text = unitsPurchased[player, i] + "";
            }
        }
    }
}
