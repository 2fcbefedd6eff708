/*
 * Plays out one attack between InputManager.regionSelected as attacker and regionTarget as
 * defender, then settles the defender region. Battle starts CoBattleReview and returns its
 * Coroutine so callers can yield on it. Unless autoWin is set or the defender has no UnitPower,
 * dice phases run: unmoved attacker units roll, hits remove defender units, surviving defenders
 * roll back, hits land on unmoved attacker units, and per-type totals are shown after each phase
 * with phaseTime pauses. A won region is then emptied, may change hands, and receives attacker
 * units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BattleScreenManager : MonoBehaviour {
    public static BattleScreenManager instance;
    /// <summary>
    /// Every loop stops at three unit types, so only the first three slots of the four-slot arrays
    /// below are used.
    /// </summary>
    private int typeCount = 3;
    public int state = BattleState.None;

    public float updateTime = 0.1f;
    public float showTime = 3;
    /// <summary>
    /// When a defender is hit, a 1d6 equal to this value counts it in defenderLosses, removed only
    /// after the counterattack so it still rolls back; any other roll counts it in defenderDead and
    /// removes it at once.
    /// </summary>
    public int lastChanceOn = 6;
    public float phaseTime = 3;
    
    private int[] attackerRolls = new int[4];
    private int[] defenderRolls = new int[4];

    private int[] attackerLosses = new int[4];
    private int[] defenderLosses = new int[4];
    private int[] defenderDead = new int[4];

    private int attackerSuccess = 0;
    private int defenderSuccess = 0;

    public Image imageColorAttacker;
    public Image imageColorDefender;
    public TextMeshProUGUI[] textAtkRolls = new TextMeshProUGUI[4];
    public TextMeshProUGUI[] textAtkLosses = new TextMeshProUGUI[4];
    public TextMeshProUGUI[] textDefRolls = new TextMeshProUGUI[4];
    public TextMeshProUGUI[] textDefLosses = new TextMeshProUGUI[4];
    public TextMeshProUGUI textMsg;

    public GameObject canvasUI;
    public GameObject objectUI;
    public GameObject effectExplosion;

    public static class BattleState {
        public static int None = 0;
        public static int Battle = 1;
        public static int Power = 2;
        public static int Attack = 3;
        public static int Defense = 4;
        public static int Losses = 5;
        public static int End = 6;
    }

    // Use this for initialization
    void Awake() { instance = this;}

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowDisplay(bool show) {
        if (show) {
                UI.ShowScreen(instance.canvasUI);
                UI.ShowScreen(instance.objectUI);
        } else {
                UI.HideScreen(instance.canvasUI);
                UI.HideScreen(instance.objectUI);
        }
    }

    public Coroutine Battle(bool autoWin) {
        return StartCoroutine(CoBattleReview(autoWin));
    }

    IEnumerator CoBattleReview(bool autoWin) {
        Region attacker = InputManager.instance.regionSelected;
        Region defender = InputManager.instance.regionTarget;

        // The main overlay stays disabled for the whole battle and is re-enabled at the end.
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
        // The dice phases run only when the defender has UnitPower above zero and autoWin is
        // false; otherwise control goes straight to the outcome.
        if (defender.UnitPower() > 0 && !autoWin) {
        
            AudioManager.instance.Play(AudioManager.instance.audioDiceRoll);

            // Counters and arrays are cleared at the start of every battle because the same
            // component serves each one.
            attackerSuccess = 0;
            defenderSuccess = 0;

            attackerRolls = new int[4];
            defenderRolls = new int[4];

            attackerLosses = new int[4];
            defenderLosses = new int[4];

            defenderDead = new int[4];

            imageColorAttacker.sprite = GameManager.instance.spriteRegion[attacker.playerID];
            imageColorDefender.sprite = GameManager.instance.spriteRegion[defender.playerID];

            ShowDisplay(true);
            yield return new WaitForFixedUpdate();
            for (int i = 0; i < typeCount; i++)
            {
                textAtkRolls[i].text = "0";
                textDefRolls[i].text = "0";
                textAtkLosses[i].text = "0";
                textDefLosses[i].text = "0";
            }
            textMsg.text = "Battle";
            yield return new WaitForSeconds(phaseTime);

            //attack
            for (int i = 0; i < typeCount; i++)
            {
                // Attack: for each type, each unmoved unit, count minus moved, rolls 1d6 and hits
                // when the roll is at most that type's attackValue. Example: attackValue 3 and
                // four unmoved units rolling 2, 5, 3 and 6 give two hits.
                for (int j = attacker.unit[i].count - attacker.unit[i].moved, k = 0;
                    k < j; k++)
                {
                    if (Dice.Roll(1, 6) <= UnitManager.instance.attackValue[i])
                    {
                        attackerRolls[i]++;
                        attackerSuccess++;
                    }
                }
            }

            for (int i = 0; i < typeCount; i++)
            {
                textAtkRolls[i].text = attackerRolls[i] + "" ?? "";
            }
            textMsg.text = "Attacker Rolls";
            yield return new WaitForSeconds(phaseTime);

            for(int i = 0; i < attackerSuccess; i++)
            {
                // Each attacker hit picks a defender type through RandomUnitFromAll; -1 means the
                // defender has no units and the hit is dropped.
                int type = RandomUnitFromAll(defender);
                if (type != -1) {
                    if (Dice.Roll(1, 6) == lastChanceOn) {
                        defenderLosses[type]++;
                    } else {
                        defenderDead[type]++;
                        // Dead units leave count here, so they take no part in the defence roll
                        // below.
                        defender.unit[type].count--;
                    }
                }
            }
            
            for (int i = 0; i < typeCount; i++)
            {
                // Defence: every remaining defender unit, moved or not, rolls against the same
                // attackValue table.
                for (int j = 0; j < defender.unit[i].count; j++)
                {
                    if (Dice.Roll(1, 6) <= UnitManager.instance.attackValue[i])
                    {
                        defenderRolls[i]++;
                        defenderSuccess++;
                    }
                }
            }

            for (int i = 0; i < defenderSuccess; i++)
            {
                // Defender hits fall only on the attacker's unmoved units; when none are left the
                // hit is logged and dropped.
                int type = RandomUnitFromAble(attacker);
                if (type != -1) { 
                    attackerLosses[type]++;
                } else {
                    Debug.Log("attacker loses type -1");
                }
            }

            for (int i = 0; i < typeCount; i++)
            {
                textDefRolls[i].text = defenderRolls[i] + "" ?? "";
                textAtkLosses[i].text = attackerLosses[i] + "" ?? "";
                // The defender column shows both kinds of hit together.
                textDefLosses[i].text = (defenderLosses[i] + defenderDead[i]) + "" ?? "";
            }
            textMsg.text = "Defender Rolls";
            yield return new WaitForSeconds(phaseTime);

            for (int i = 0; i < typeCount; i++)
            {
                // Losses are capped at the current count, so 3 losses against 2 units remove 2. A
                // defender unit counted as a loss stays in count until here, so a later hit can
                // also mark it dead, and the cap keeps the count from going negative.
                attacker.unit[i].count -= attackerLosses[i] < attacker.unit[i].count ?
                    attackerLosses[i] : attacker.unit[i].count;
                defender.unit[i].count -= defenderLosses[i] < defender.unit[i].count ?
                    defenderLosses[i] : defender.unit[i].count;
            }

            for (int i = 0; i < typeCount; i++)
            {
                textAtkLosses[i].text = attackerLosses[i] + "" ?? "";
                textDefLosses[i].text = (defenderLosses[i] + defenderDead[i]) + "" ?? "";
            }
            textMsg.text = "Losses";
            yield return new WaitForSeconds(phaseTime);
        }
        ShowDisplay(false);
        yield return null;

        // The attack wins when the attacker keeps UnitPower above 1 and the defender has none, or
        // when autoWin is set; the defender's units are then wiped.
        if ((attacker.UnitPower() > 1 && !(defender.UnitPower() > 0)) || autoWin) {

            for (int i = 0; i < typeCount; i++)
            {
                defender.unit[i].count = 0;
                defender.unit[i].moved = 0;
            }
            defender.UpdateRegion(false);
 
            yield return new WaitForSeconds(0.05f);
            // The explosion spawns half a unit above the defender's capital.
            Instantiate(instance.effectExplosion, defender.capital.position
                            + new Vector3(0, 0.5f, 0), Quaternion.identity);
            AudioManager.instance.Play(AudioManager.instance.audioExplosion);
            yield return new WaitForSeconds(0.35f);

            // Ownership passes only if the attacker has a moveable unit plus some already moved,
            // or more than one moveable unit; otherwise the region is emptied but keeps its
            // playerID.
            if ((attacker.Moveable() > 0 && attacker.Moved() > 0) ||
                     (attacker.Moveable() > 1)) {
                defender.playerID = attacker.playerID;
                defender.SetTexture(attacker.playerID);
            }
            defender.SetColor(Region.colorOff);
            yield return null;

            // With moved units present, every unmoved unit goes into the captured region marked
            // moved, and the attacker keeps only its moved units. Otherwise the first type with
            // unmoved units leaves one behind, marked moved, and the rest go. Example: unmoved 0,
            // 3 and 2 with nothing moved gives the region 2 and 2, the attacker keeps one type-1
            // unit and its type-2 count becomes its moved value.
            if (attacker.Moved() > 0) {
                for (int i = 0; i < typeCount; i++)
                {
                    int unmoved = attacker.unit[i].count - attacker.unit[i].moved;
                    defender.unit[i].count = unmoved;
                    defender.unit[i].moved = unmoved;
                    attacker.unit[i].count = attacker.unit[i].moved;
                }
            } else {
                bool done = false;
                for (int i = 0; i < typeCount; i++)
                {
                    int unmoved = attacker.unit[i].count - attacker.unit[i].moved;
                    if (unmoved > 0) {
                                                            
                                if (!done) {
                                        defender.unit[i].count = unmoved - 1;
                                        defender.unit[i].moved = unmoved - 1;
                                        attacker.unit[i].count = 1;
                                        attacker.unit[i].moved = 1;
                                        done = true;
                                } else {
                                        defender.unit[i].count = unmoved;
                                        defender.unit[i].moved = unmoved;
                                        attacker.unit[i].count = attacker.unit[i].moved;
                                }
                    }
                }
            }

            // Marking the captured region acted keeps it out of further attacks and gathering this
            // turn.
            defender.acted = true;
        } else {
                // On a failed attack every attacker unit is marked moved.
                for (int i = 0; i < typeCount; i++)
                {
                    attacker.unit[i].moved = attacker.unit[i].count;
                }
        }

		attacker.UpdateRegion(true);
		defender.UpdateRegion(defender.acted);

        yield return new WaitForSeconds(phaseTime);
        
        Region.SetAllColorOff();

        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, true);
        // Input returns to region selection after every battle, including those an AI player
        // starts.
        InputManager.instance.ioState = InputManager.InputState.SelectRegion;
        MainOverlayManager.instance.UpdateMessage();
        UI.HideScreen(UIManager.instance.BattleScreen);
        UI.EnableScreenTag(UI.ScreenTag.MainOverlay, true);

        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Types are scanned in index order; each unit rolls 1d6 and the first roll at or above that
    /// type's defendValue picks the type, so a later type is reached only when every roll for
    /// earlier types failed. Failing that, the first type with units is picked, and -1 is returned
    /// only for an empty region. Example: type 0 with defendValue 5 and two units rolling 2 then 6
    /// picks type 0.
    /// </summary>
    int RandomUnitFromAll(Region region) {
        int result = -1;

        bool found = false;
        for (int i = 0; i < typeCount; i++)
        {
            for (int j = 0; j < region.unit[i].count; j++)
            {
                if (Dice.Roll(1, 6) >= UnitManager.instance.defendValue[i])
                {
                    result = i;
                    found = true;
                    break;
                }
            }
            if (found) { break; }
        }

        if (result == -1)
        {
            for (int i = 0; i < typeCount; i++)
            {
                if (region.unit[i].count > 0)
                {
                    result = i;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Same scan as RandomUnitFromAll, counting only unmoved units, count minus moved.
    /// </summary>
    int RandomUnitFromAble(Region region)
    {
        int result = -1;

        bool found = false;
        for (int i = 0; i < typeCount; i++) { 
            for (int j = 0; j < region.unit[i].count - region.unit[i].moved; j++) {
                if (Dice.Roll(1, 6) >= UnitManager.instance.defendValue[i]) {
                    result = i;
                    found = true;
                    break;
                }
            }
            if (found) { break; }
        }

        if (result == -1) {
            for (int i = 0; i < typeCount; i++) {
                if (region.unit[i].count - region.unit[i].moved > 0) {
                    result = i;
                    break;
                }
            }
        }
        return result;
    }

}
