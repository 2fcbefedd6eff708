/*
 * Turns keyboard, mouse-drag and click input into camera movement and into the select-region,
 * select-target flow of a player's turn. Each Update runs a chain of early returns: UI not ready,
 * an open help, move or purchase screen, or the AI or Paused state stop it before any input is
 * read. WASD and drags then move the camera, and CheckCamera clamps it to the bounds. Clicks are
 * raycast onto hexes only on the local player's turn with the pointer off the UI, filling
 * regionSelected and regionTarget and handing off to the move-units or battle screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour {
    public static InputManager instance;
    public float cameraMoveSpeed;
    public GameObject mainCamera;
    public enum InputState {
        SelectRegion,
        SelectTarget,
        Battle,
        Purchase,
        PlaceUnits,
        MoveUnits,
        AI,
        Paused,
        reserved5,
        reserved6,
        reserved7,
        Dragging,
    }
    public InputState ioState;
    /// <summary>
    /// Holds the state saved when the pause menu opens; PauseScreenManager.Resume copies it back
    /// into ioState.
    /// </summary>
    public InputState ioLast;
    /// <summary>
    /// regionSelected is set by the first click on an owned region; regionTarget only when a move
    /// or battle begins, and MoveUnitManager.Done clears both.
    /// </summary>
    public Region regionSelected;
    public Region regionTarget;
    public MouseIO mio;
    bool dragMap;
    public float dragBaseSpeed;
    public float dragSpeed;
    /// <summary>
    /// Each pair is (min, max) for the camera's world X or Z, applied by CheckCamera.
    /// </summary>
    public Vector2 cameraBoundsX;
    public Vector2 cameraBoundsZ;
    bool pass;
    void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start() {

    }

    /// <summary>
    /// The Region is read from the parent of the hit collider's object, so each hex collider sits
    /// as a direct child of its region's object.
    /// </summary>
    public static Region GetRegion(RaycastHit ray) {
        return ray.collider.gameObject.transform.parent.gameObject.GetComponent<Region>();
    }
    void Update() {
        // The very first Update returns without reading input; pass then stays true for the
        // object's lifetime.
        if (!pass) {
            pass = true;
            return;
        }
        if (!UI.Ready()) return;
        if (UI.inHelp) return;
        if (UI.inMove) return;
        if (UI.inPurchase) return;
        if (InputManager.instance.ioState == InputState.AI || InputManager.instance.ioState == InputState.Paused) return;


        // Each key moves the camera cameraMoveSpeed units per second along world X or Z; opposite
        // keys held together cancel out.
        if (Input.GetKey(KeyCode.W)) {
            mainCamera.transform.position += new Vector3(0f, 0f, instance.cameraMoveSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.S)) {
            mainCamera.transform.position += new Vector3(0f, 0f, -instance.cameraMoveSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.A)) {
            mainCamera.transform.position += new Vector3(-instance.cameraMoveSpeed * Time.deltaTime, 0f, 0f);
        }

        if (Input.GetKey(KeyCode.D)) {
            mainCamera.transform.position += new Vector3(instance.cameraMoveSpeed * Time.deltaTime, 0f, 0f);
        }
        // A drag pans opposite to the pointer: with dragX 2, dragBaseSpeed 0.5 and dragSpeed 3 the
        // camera moves 3 units toward negative X. Returning here keeps a drag frame from also
        // counting as a click.
        if (mio.Drag) {
            dragMap = true;
            mainCamera.transform.position += new Vector3(-mio.dragX * (dragBaseSpeed * dragSpeed), 0f, -mio.dragY * (dragBaseSpeed * dragSpeed));
            CheckCamera();
            return;
        }
        dragMap = false;
        CheckCamera();

        if (ioState == InputState.PlaceUnits || ioState == InputState.MoveUnits) return;
        if (GameManager.instance.playerTurn != GameManager.instance.playerID) return;
        if (!EventSystem.current.IsPointerOverGameObject(0)) {
            // Shifting 1 by the layer index builds a mask so the raycast only hits colliders on
            // the Hex layer.
            int hexMask = 1 << LayerMask.NameToLayer("Hex");
            if (mio.Click) {
                if (ioState == InputState.SelectRegion) {
                    if (Physics.Raycast(mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, hexMask)) {
                        Region region = GetRegion(hit);
                        if (region.playerID != GameManager.instance.playerID) {
                            return;
                        }
                        else {
                            // Holding left Shift on an owned region adds one Tank and refreshes
                            // the region without selecting it or changing state.
                            if (Input.GetKey(KeyCode.LeftShift)) {
                                region.unit[UnitManager.UnitType.Tank].count++;
                                region.UpdateRegion(false);
                                return;
                            }

                            region.SetColor(Region.colorOn);
                            regionSelected = region;
                            ioState = InputState.SelectTarget;
                            MainOverlayManager.instance.UpdateMessage();
                        }

                    }
                }
                else if (ioState == InputState.SelectTarget) {
                    if (Physics.Raycast(mainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, hexMask)) {
                        Region region = GetRegion(hit);
                        // Regions are compared by name; clicking the selected region again cancels
                        // the selection in the else branch below.
                        if (region.name != this.regionSelected.name) {
                            if (region.playerID == GameManager.instance.playerID) {
                                // A move needs units with power, some still moveable, and a shared
                                // border; if any fails, the click switches the selection to the
                                // other owned region instead.
                                if (regionSelected.UnitPower() > 0 && regionSelected.Moveable() > 0 && regionSelected.isBordering(region.name)) {
                                    regionTarget = region;
                                    ioState = InputState.MoveUnits;
                                    UI.inMove = true;
                                    UI.ShowScreen(UIManager.instance.MoveUnitScreen);
                                    UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
                                    MoveUnitManager.instance.UpdateUnits();
                                    return;
                                }
                                else {
                                    Region.SetAllColorOff();
                                    region.SetColor(Region.colorOn);
                                    regionSelected = region;
                                }
                            }
                            else {
                                // An attack needs moveable units, a region that has not acted, and
                                // a shared border; if any fails, nothing changes and the state
                                // stays SelectTarget.
                                if (regionSelected.MoveableTotel() > 0 && !regionSelected.acted && regionSelected.isBordering(region.name)) {
                                    region.SetColor(Region.colorOn);
                                    regionTarget = region;
                                    ioState = InputState.Battle;
                                    UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
                                    UI.ShowScreen(UIManager.instance.BattleScreen);
                                    // Battle(true) is chosen when the attacker has power and the
                                    // defender none, e.g. power 2 against 0.
                                    if (regionSelected.UnitPower() >= 1 && regionTarget.UnitPower() <= 0) {
                                        BattleScreenManager.instance.Battle(true);
                                    }
                                    else {
                                        BattleScreenManager.instance.Battle(false);
                                    }
                                    return;
                                }
                            }
                        }
                        else {
                            regionSelected.SetColor(Region.colorOff);
                            regionSelected = null;
                            ioState = InputState.SelectRegion;
                            MainOverlayManager.instance.UpdateMessage();
                        }
                    }
                }
            }

        }

    }

    /// <summary>
    /// cPos is read once, so X clamps keep the starting Z, while Z clamps read the current X to
    /// keep an X clamp just made. With X bounds (0, 50), Z bounds (0, 60) and the camera at x -4, z
    /// 80, X becomes 0, then Z becomes 60.
    /// </summary>
    public void CheckCamera() {
        Vector3 cPos = instance.mainCamera.transform.position;
        if (instance.mainCamera.transform.position.x < instance.cameraBoundsX.x) {
            instance.mainCamera.transform.position = new Vector3(instance.cameraBoundsX.x, cPos.y, cPos.z);
        }
        if (instance.mainCamera.transform.position.x > instance.cameraBoundsX.y) {
            instance.mainCamera.transform.position = new Vector3(instance.cameraBoundsX.y, cPos.y, cPos.z);
        }
        if (instance.mainCamera.transform.position.z < instance.cameraBoundsZ.x) {
            instance.mainCamera.transform.position = new Vector3(instance.mainCamera.transform.position.x, cPos.y, instance.cameraBoundsZ.x);
        }
        if (instance.mainCamera.transform.position.z > instance.cameraBoundsZ.y) {
            instance.mainCamera.transform.position = new Vector3(instance.mainCamera.transform.position.x, cPos.y, instance.cameraBoundsZ.y);
        }
    }
}
