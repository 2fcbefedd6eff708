/*
 * Keeps references to the game's screens in one static instance. Start shows the main overlay and
 * black screen and switches several other screens on and then straight off.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public static UIManager instance;

  public GameObject MainOverlay;

  public GameObject PurchaseScreen;
  public GameObject PurchaseHelpScreen;
  public GameObject PlaceUnitsScreen;
  public GameObject PauseScreen;
  public GameObject BattleScreen;
  public GameObject MainMenu;
  public GameObject AIScreen;
  public GameObject MoveUnitScreen;
  public GameObject BlackScreen;
  public GameObject WinnerScreen;
  public GameObject LoserScreen;
  public GameObject PlayerDisplayScreen;

	public const string TAG_MAIN_OVERLAY = "UI Main Overlay";

	void Awake() { instance = this; }

	// Use this for initialization
	void Start()
	{
    MainOverlay.SetActive(true);

    // Turning a screen on once lets its components run Awake and OnEnable before it is hidden in
    // the same frame.
    PurchaseScreen.SetActive(true);
    PurchaseScreen.SetActive(false);

    PlaceUnitsScreen.SetActive(true);
    PlaceUnitsScreen.SetActive(false);

    PauseScreen.SetActive(true);
    PauseScreen.SetActive(false);

    BattleScreen.SetActive(true);
    BattleScreen.SetActive(false);

    AIScreen.SetActive(true);
    AIScreen.SetActive(false);

    MoveUnitScreen.SetActive(true);
    MoveUnitScreen.SetActive(false);

    BlackScreen.SetActive(true);
	}

	// Update is called once per frame
	void Update()
	{
	}
}
