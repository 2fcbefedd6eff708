/*
 * Drives the screen that moves units between two regions of one player, with InputManager's
 * regionSelected as source and regionTarget as destination. Three sliders, reset on the first
 * Update after each enable, feed unitPool, the count of each unit type being moved; UpdateUnits
 * shows what each side would then hold. Done applies the pool to both regions, empties it, clears
 * the selection and returns input to SelectRegion.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveUnitManager : MonoBehaviour {
    public static MoveUnitManager instance;
    public Image RegionFromImage;
    public Image RegionToImage;
    public GameObject goFrom;
    public GameObject goTo;
    public ISliderH sliderINF;
    public ISliderH sliderART;
    public ISliderH sliderTNK;
    /// <summary>
    /// Indexed by unit type; it holds the slider values only until Done moves them and sets every
    /// entry back to 0.
    /// </summary>
    public int[] unitPool = new int[4];
    bool init;
    void Awake() {
        instance = this;
    }
    /// <summary>
    /// Clearing init makes the next Update rebuild the sliders for whichever regions are selected
    /// now.
    /// </summary>
    void OnEnable() {
        init = false;
    }
    void Update() {
        if (!init) {
            sliderINF.value = 0;
            sliderART.value = 0;
            sliderTNK.value = 0;
            sliderINF.loValue = 0;
            sliderART.loValue = 0;
            sliderTNK.loValue = 0;

            // Each slider's upper limit is how many units of that type the source can still move.
            sliderINF.hiValue = InputManager.instance.regionSelected.Moveable(UnitManager.UnitType.Infantry);

            sliderART.hiValue = InputManager.instance.regionSelected.Moveable(UnitManager.UnitType.Artillary);

            sliderTNK.hiValue = InputManager.instance.regionSelected.Moveable(UnitManager.UnitType.Tank);
            UpdateUnits();
            init = true;
        }
    }
    public void UpdateUnits() {

        for (int i = 0; i < UnitManager.typeCount; i++) {
            if (UnitManager.unitName[i] != null) {
                // The source shows moveable minus pooled and the target shows present plus pooled:
                // 5 moveable infantry with 2 pooled shows 3, and with 4 at the target shows 6.
                goFrom.transform.Find(UnitManager.unitName[i] + "/Text").GetComponent<Text>().text = (InputManager.instance.regionSelected.Moveable(i) - unitPool[i]) + "";
                goTo.transform.Find(UnitManager.unitName[i] + "/Text").GetComponent<Text>().text = (InputManager.instance.regionTarget.unit[i].count + unitPool[i]) + "";
            }
        }
    }

    #region buttons
    public void Clear() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        sliderINF.value = 0;
        sliderART.value = 0;
        sliderTNK.value = 0;
        Unit_Changed(UnitManager.UnitType.Infantry);
        Unit_Changed(UnitManager.UnitType.Artillary);
        Unit_Changed(UnitManager.UnitType.Tank);
        UpdateUnits();
    }
    public void All() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        sliderINF.value = sliderINF.hiValue;
        sliderART.value = sliderART.hiValue;
        sliderTNK.value = sliderTNK.hiValue;
        Unit_Changed(UnitManager.UnitType.Infantry);
        Unit_Changed(UnitManager.UnitType.Artillary);
        Unit_Changed(UnitManager.UnitType.Tank);
        UpdateUnits();
    }
    public void Done() {
        AudioManager.instance.Play(AudioManager.instance.audioSelect);
        Region regionFrom = InputManager.instance.regionSelected;
        Region regionTo = InputManager.instance.regionTarget;
        for (int i = 0; i < UnitManager.typeCount; i++) {
            if (UnitManager.unitName[i] != null) {
                regionFrom.unit[i].count -= unitPool[i];
                regionTo.unit[i].count += unitPool[i];
                // Arriving units are added to the target's moved count as well as its count.
                regionTo.unit[i].moved += unitPool[i];
            }
            unitPool[i] = 0;
        }
        InputManager.instance.ioState = InputManager.InputState.SelectRegion;
        MainOverlayManager.instance.UpdateMessage();

        regionFrom.UpdateRegion(regionFrom.acted);
        regionTo.UpdateRegion(regionTo.acted);
        Region.SetAllColorOff();
        InputManager.instance.regionSelected = null;
        InputManager.instance.regionTarget = null;
        UI.inMove = false;
        // InputManager's Update returns while UI.Ready() is false, so map input waits on this
        // timer.
        UI.SetReadyTimer(2);
        InputManager.instance.ioState = InputManager.InputState.SelectRegion;
        InputManager.instance.regionSelected = null;
        InputManager.instance.regionTarget = null;
        InputManager.instance.mio.Clear();
        UI.HideScreen(UIManager.instance.MoveUnitScreen);
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, true);
    }
    #endregion
    public void UpdateDisplay() {
        // Copies all three slider values into the pool at once; Unit_Changed does one type and
        // also refreshes the labels.
        unitPool[UnitManager.UnitType.Infantry] = (int)sliderINF.value;
        unitPool[UnitManager.UnitType.Artillary] = (int)sliderART.value;
        unitPool[UnitManager.UnitType.Tank] = (int)sliderTNK.value;
    }
    public void Unit_Changed(int type) {
        if (type == UnitManager.UnitType.Infantry) {
            unitPool[type] = (int)sliderINF.value;
        }
        if (type == UnitManager.UnitType.Artillary) {
            unitPool[type] = (int)sliderART.value;
        }
        if (type == UnitManager.UnitType.Tank) {
            unitPool[type] = (int)sliderTNK.value;
        }
        UpdateUnits();
    }
}
