/*
 * Lets the current player place units bought on the purchase screen onto owned regions. Update
 * keeps unitIndex on a type with units left and moves a marker over that type's model; clicking a
 * model on the UI layer picks a type, and clicking an owned hex adds one unit of it.
 * PurchaseScreenManager.unitsPurchased, indexed by turn player and type, drops by one per
 * placement, and EndTurn only proceeds once UnitsRemaining reports none.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaceUnitsScreenManager : MonoBehaviour {
    public static PlaceUnitsScreenManager instance;
    /// <summary>
    /// Int constants used as this screen's own input state, apart from InputManager.InputState.
    /// </summary>
    public static class InputState {
        public static int None = 0;
        public static int PlaceUnits = 1;
    }
    public int ioState = InputState.None;
    public Camera MainCamera;
    public Camera PlaceUnitsCamera;
    public GameObject Marker;
    public GameObject[] goUnit;
    Region regionSelected;
    /// <summary>
    /// Type being placed; it indexes unitsPurchased, goUnit and each region's unit array.
    /// </summary>
    int unitIndex;
    public MouseIO mio;
    void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start() {


    }
    // Update is called once per frame
    void Update() {
        if (ioState == InputState.PlaceUnits) {
            if (PurchaseScreenManager.instance.unitsPurchased[GameManager.instance.playerTurn, unitIndex] > 0) {
                UpdateMarker(unitIndex);
            }
            else {
                // When the chosen type runs out, the first of types 0 to 3 with units left is
                // taken; if none remain unitIndex stays as it was.
                for (int i = 0; i < 4; i++) {
                    if (PurchaseScreenManager.instance.unitsPurchased[GameManager.instance.playerTurn, i] > 0) {
                        unitIndex = i;
                        UpdateMarker(unitIndex);
                        break;
                    }
                }
            }
        }

        // Clicks off the UI go to the map; a press over the UI is raycast from PlaceUnitsCamera
        // against the UI layer and the hit object's name matched against unit names.
        if (!EventSystem.current.IsPointerOverGameObject()) {
            int hexMask = 1 << LayerMask.NameToLayer("Hex");
            if (mio.Click) {
                if (ioState == InputState.PlaceUnits) {
                    if (Physics.Raycast(MainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, hexMask)) {
                        Region region = InputManager.GetRegion(hit);
                        // Placement needs a region owned by the local player, while counts come
                        // from the turn player's row.
                        if (region.playerID != GameManager.instance.playerID) {
                            return;
                        }
                        else {
                            if (PurchaseScreenManager.instance.UnitsRemaining() > 0) {
                                if (PurchaseScreenManager.instance.unitsPurchased[GameManager.instance.playerTurn, unitIndex] > 0) {
                                    region.unit[unitIndex].count++;
                                    // A placed unit also raises moved, as MoveUnitManager.Done
                                    // does for units that arrive.
                                    region.unit[unitIndex].moved++;
                                    PurchaseScreenManager.instance.unitsPurchased[GameManager.instance.playerTurn, unitIndex]--;
                                    region.UpdateRegion(region.acted);
                                    UpdateUnits();
                                }
                                return;
                            }
                        }
                    }
                }

            }
        }
        else {
            if (Input.GetMouseButtonDown(0)) {
                int uiMask = 1 << LayerMask.NameToLayer("UI");
                if (Physics.Raycast(PlaceUnitsCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, uiMask)) {
                    string goName = hit.collider.gameObject.name;
                    for (int i = 0; i < UnitManager.typeCount; i++) {
                        if (goName.Equals(UnitManager.unitName[i])) {
                            if (PurchaseScreenManager.instance.unitsPurchased[GameManager.instance.playerTurn, i] > 0) {
                                unitIndex = i;
                                UpdateMarker(unitIndex);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
    public void UpdateMarker(int index) {
        Marker.transform.position = new Vector3(goUnit[index].transform.position.x, Marker.transform.position.y, goUnit[index].transform.position.z);
    }
    /// <summary>
    /// Does nothing while units remain; otherwise it hides this screen, sets InputManager to
    /// PlaceUnits and passes the turn to GameManager.
    /// </summary>
    public void EndTurn() {
        if (PurchaseScreenManager.instance.UnitsRemaining() > 0) return;
        PurchaseScreenManager.instance.UpdateUnit(-1);
        UI.HideScreen(UIManager.instance.PlaceUnitsScreen);
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
        InputManager.instance.ioState = InputManager.InputState.PlaceUnits;
        MainOverlayManager.instance.UpdateMessage();
        GameManager.instance.EndTurn(GameManager.EndTurnState.Normal);
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
    }
    public void UpdateUnits() {
        for (int i = 0; i < 4; i++) {
            if (UnitManager.unitName[i] != null) {
                goUnit[i].transform.Find("Floating/Text").GetComponent<TextMeshPro>().text = PurchaseScreenManager.instance.unitsPurchased[GameManager.instance.playerTurn, i] + "";
            }
        }
    }
}
