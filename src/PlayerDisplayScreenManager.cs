/*
 * Shows one flag per player and a border marking whose turn it is. Start fills imagePlayerFlag
 * from the first eight children of txStartContainer, so the array needs at least eight slots;
 * SetPlayerCount hides flags from index playerCount up, SetFlagsColors tints the rest with the
 * region colours, and MoveFlag moves the border onto the turn player's flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDisplayScreenManager : MonoBehaviour {
    public static PlayerDisplayScreenManager instance;
    public Transform txStartContainer;
    public Image[] imagePlayerFlag;
    public Image imagePlayerFlagBorder;
    public HelpScreenManager helpScreenManager;
    void Awake() {
        instance = this;
    }
    void Start() {
        for (int i = 0; i < 8; i++) {
            imagePlayerFlag[i] = txStartContainer.GetChild(i).GetComponent<Image>();
        }
    }

    public void Update() {

    }

    #region buttons
    public void SetPlayerCount() {
        if (GameManager.instance.playerCount < 8) {
            for (int i = GameManager.instance.playerCount; i < 8; i++) {
                imagePlayerFlag[i].gameObject.SetActive(false);
            }
        }
    }
    public void SetFlagsColors() {
        for (int i = 0; i < GameManager.instance.playerCount; i++) {
            imagePlayerFlag[i].color = GameManager.instance.colorRegion[i];
        }
    }
    #endregion
    #region turn display
    public void MoveFlag() {
        imagePlayerFlagBorder.transform.position = imagePlayerFlag[GameManager.instance.playerTurn].transform.position;
    }
    #endregion
}
