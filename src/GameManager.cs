/*
 * Runs game setup and the turn cycle. Update calls CoProcessInit once per frame, and each call
 * advances through the Init stages one at a time. Setup shows the black screen, reads the player
 * count and map from PlayerPrefs, starts EditManager.Load and waits for its loading flag. It then
 * assigns region owners, places starting dice, sets borders, refreshes regions, focuses the camera
 * and starts the first turn. EndTurn checks for a winner, sends the human to unit placement while
 * units remain, and moves playerTurn on past players with no regions. It adds production points
 * and gives control to the AI or the local player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public float bootTime;
    public GameObject goMapContainer;
    public GameObject goDice;
    public Camera cameraMain;

    public Texture[] texRegion;
    public Sprite[] spriteRegion;
    public Color[] colorRegion;

    public int startDice = 0;
    public int regionCount = 0;
    public int playerCount = 0;

    /// <summary>
    /// Indexed by player, so player numbers are expected to stay below 8.
    /// </summary>
    public int[] productionPoints= new int[8];
    /// <summary>
    /// Points added per owned region each time CalcProductionPoints runs for a player.
    /// </summary>
    public int ProdPointsMultiplier=1;

    /// <summary>
    /// playerTurn is whose turn it is; playerID is the local player, compared against it to tell
    /// human turns from AI turns.
    /// </summary>
    public int playerTurn;
    public int playerID;

    public ISliderH sliderDragThresh;
    public ISliderH sliderDragSpeed;

    /// <summary>
    /// Keys for values kept in PlayerPrefs.
    /// </summary>
    public static class Prefs
    {
	public static string PlayerCount="PlayerCount";
	public static string DragThresh="DragThresh";
	public static string DragSpeed="DragSpeed";
	public static string MapID="MapID";
    }

    // Bug Testing
    [Header("Bug Testing")]
    public TextMeshProUGUI textBug;

    void Awake()
    {
    instance = this;
    }

    // Start is called before the first frame update
    bool initSettings = false;
    bool doProcessInit=false;
    void Start()
    {
	doProcessInit=true;
	gameStarted = false;
    }

    // Update is called once per frame
    void Update()
    {
	if(doProcessInit)
	{
	    CoProcessInit();
	}

	if(initSettings==false)
	{
	    // Done once, on the first frame; both settings default to 5 when unsaved, and the sliders
	    // are set to match.
	    LoadSettings();
	    initSettings=true;
	}

    }

    public void LoadSettings()
    {
	InputManager.instance.mio.dragThresh=PlayerPrefs.GetInt(Prefs.DragThresh, 5);
	InputManager.instance.dragSpeed=PlayerPrefs.GetInt(Prefs.DragSpeed, 5);
	sliderDragThresh.value=InputManager.instance.mio.dragThresh;
	sliderDragSpeed.value=InputManager.instance.dragSpeed;
    }

    /// <summary>
    /// Stage numbers in the order CoProcessInit passes through them; each stage calls Next on the
    /// InitStep to move on.
    /// </summary>
    public class Init
    {
	public const int InitBlackScreen=0;
	public const int InitPlayers=1;
	public const int PostStart=2;
	public const int LoadMap=3;
	public const int PostLoad_RegionOwners=4;
	public const int PostLoad_StartingDice=5;
	public const int PostLoad_SetBorders=6;
	public const int PostLoad_UpdateRegions=7;
	public const int FocusCamera=8;
	public const int HideBlackScreen=9;
    }

    InitStep initProcessInit=new InitStep();
    /// <summary>
    /// Sub-step within a stage; several stages act on the first frame and move on only on the next.
    /// </summary>
    int stepCount;

    public static bool gameStarted=false;

    public void CoProcessInit()
    {
	if(initProcessInit.Is(Init.InitBlackScreen))
	{
	    UI.ShowScreen(UIManager.instance.BlackScreen, false);
	    UI.ShowScreen(UIManager.instance.WinnerScreen, false);
	    initProcessInit.Next();
	}
	else
	if(initProcessInit.Is(Init.InitPlayers))
	{
	    UI.HideScreen(UIManager.instance.WinnerScreen, false);

	    instance.playerCount = PlayerPrefs.GetInt(Prefs.PlayerCount);

	    // PlayerPrefs returns 0 for a missing key, so an unset or too small count becomes 2.
	    if (instance.playerCount < 2)
	    {
		instance.playerCount = 2;
	    }

	    PlayerDisplayScreenManager.instance.SetPlayerCount();
	    PlayerDisplayScreenManager.instance.SetFlagsColors();

	    instance.playerID = Dice.Roll(0, instance.playerCount - 1);
	    instance.playerID=0;

	    EditManager.instance.mapID = PlayerPrefs.GetInt(Prefs.MapID);
	    // A stored map number above the highest map is lowered to maxMapID.
	    if(EditManager.instance.mapID>MapManager.instance.maxMapID)
	    {
		EditManager.instance.mapID=MapManager.instance.maxMapID;
	    }

	    stepCount=0;
	    initProcessInit.Next();
	}
	else
	if(initProcessInit.Is(Init.PostStart))
	{
	    if(stepCount==0)
	    {
		UI.ShowScreen(UIManager.instance.MainOverlay, false);
		stepCount++;
	    }
	    else
	    if(stepCount==1)
	    {
		UI.HideScreen(UIManager.instance.MainOverlay, false);
		if(instance.playerID==0)
		{
		    UI.ShowScreen(UIManager.instance.PurchaseScreen, false);
		}
		// Starts the staged load; the LoadMap stage waits until EditManager clears loading.
		EditManager.instance.Load();
		stepCount++;
		initProcessInit.Next();

	    }
	}
	else
	if(initProcessInit.Is(Init.LoadMap))
	{
	    if(EditManager.instance.loading==false)
	    {
		stepCount=0;
		initProcessInit.Next();
	    }
	}
	else
	if(initProcessInit.Is(Init.PostLoad_RegionOwners))
	{
	    if(stepCount==0)
	    {
		instance.SetRegionOwners();
		stepCount++;
	    }
	    else
	    if(stepCount==1)
	    {
		stepCount=0;
		initProcessInit.Next();
	    }
	}
	else
	if(initProcessInit.Is(Init.PostLoad_StartingDice))
	{
	    if(stepCount==0)
	    {
		instance.SetStartingDice();
		stepCount++;
	    }
	    else
	    if(stepCount==1)
	    {
		stepCount=0;
		initProcessInit.Next();
	    }
	}
	else
	if(initProcessInit.Is(Init.PostLoad_SetBorders))
	{
	    if(stepCount==0)
	    {
		MapManager.instance.SetBorders();
		stepCount++;
	    }
	    else
	    if(stepCount==1)
	    {
		stepCount=0;
		initProcessInit.Next();
	    }
	}
	else
	if(initProcessInit.Is(Init.PostLoad_UpdateRegions))
	{
	    GameObject[] goRegions= Region.GetAllRegions();
	    foreach(GameObject go in goRegions)
	    {
		Region region=go.GetComponent<Region>();
		if(region!=null)
		{
		region.UpdateRegion();
		}
	    }
	    Region.SetAllColorOff();
	    // The fade is set to fully black first, so the fade back starts from black.
	    BlackScreenManager.instance.SetFade(1.0f);
	    BlackScreenManager.instance.FadeFromBlack(1.0f);

	    MainOverlayManager.instance.UpdateMessage();

	    initProcessInit.Next();
	}
	else
	if(initProcessInit.Is(Init.FocusCamera))
	{
	    EditManager.instance.oceanContainer.gameObject.SetActive(false);
	    instance.CameraOnStrongest(instance.playerID);

	    
	    // The first EndTurn, while gameStarted is still false, sets playerTurn to 0 and starts
	    // turn play.
	    instance.EndTurn(EndTurnState.NewGame);

	    initProcessInit.Next();
	}
	else
	if(initProcessInit.Is(Init.HideBlackScreen))
	{
	    UI.HideScreen(UIManager.instance.BlackScreen, false);
	    initProcessInit.Next();
	    doProcessInit=false;
	    gameStarted=true;
	}
    }

    // assign each region a playerID
    public void SetRegionOwners()
    {
	GameObject[] goRegions= Region.GetAllRegions();
	int[] owned=new int[8];

	int evenShare=goRegions.Length/instance.playerCount;

	// ensure each player has an even share of land
	for(int i=0; i<goRegions.Length; i++)
	{
	    Region region=goRegions[i].GetComponent<Region>();
	    if(region.playerID==-1)
	    {
	    int k=0;

	    bool valid=false;
	    for(int j=0; j<32; j++)
	    {
	    int playerID = Dice.Roll(0, instance.playerCount-1);

	    if(playerID<instance.playerCount)
	    {
	    if(owned[playerID]<evenShare)
	    {
		owned[playerID]++;
		region.playerID=playerID;
	    region.SetTexture(playerID);
	    valid=true;
	    }
	    }
	    else
	    {
		Debug.Log("pid roll ERROR "+ playerID.ToString());
		valid=true;
	    }


	    k++;
	    if(k>16)
	    {
	    region.playerID=playerID;
	    region.SetTexture(region.playerID);
	    break;
	    }

	    if(valid)
	    {
		break;
	    }
	    }
	    }
	}

	// assign extra
	for(int i=0; i<goRegions.Length; i++)
	{
	    Region region=goRegions[i].GetComponent<Region>();
	    if(region.playerID==-1)
	    {
		int playerID = Dice.Roll(0, instance.playerCount-1);
		region.playerID=playerID;
	    region.SetTexture(playerID);
	    }
	}
    }

    /// <summary>
    /// For each player, first gives one infantry die to each owned region with no unit power,
    /// taking it from startDice. The rest go to random owned regions. With startDice 10 and 4 empty
    /// regions, 4 are placed and then 6 at random; if empty regions outnumber startDice, the count
    /// goes below zero and no random dice are added.
    /// </summary>
    public void SetStartingDice()
    {
	// assign some dice
	for(int playerID=0; playerID<playerCount; playerID++)
	{
	    List<GameObject> list= Region.GetOwnedRegions(playerID);	
	    int dice=instance.startDice;
	    for(int i=0; i<list.Count;i++)
	    {
		Region region=list[i].GetComponent<Region>();
		if(region.UnitPower()<=0)
		{
		    region.AddDice(UnitManager.UnitType.Infantry, 1);
		    dice--;
		}
	    }

	    for(int i=0; i<dice; i++)
	    {
		int roll = Dice.Roll(0, list.Count-1);
		list[roll].GetComponent<Region>().AddDice(UnitManager.UnitType.Infantry, 1);
	    }
	    
	}
    }


    public void CameraOnStrongest(int playerID)
    {
	GameObject go=Region.GetStrongestRegion(playerID);
    if(go!=null)
    {
	// The camera sits 8 units above and 9 behind the strongest region's capital; nothing moves
	// when no region is found.
	instance.cameraMain.transform.position=go.GetComponent<Region>().capital.position+(new Vector3(0.0f, 8.0f, -9.0f)); 
    }
    }

    public void CameraOnRegion(Region region)
    {
    instance.cameraMain.transform.position=region.capital.position+(new Vector3(0.0f, 8.0f, -9.0f)); 
    }

    /// <summary>
    /// True when no region belongs to another player than playerTurn, which includes the case of no
    /// regions at all.
    /// </summary>
    public bool GameOver()
    {
    int count=0;
    GameObject[] go=Region.GetAllRegions();
    foreach(GameObject g in go)
    {
	if(g.GetComponent<Region>().playerID != instance.playerTurn)
	{
	    count++;
	}
    }

    if(count<=0)
	return true;
    return false;
    }

    public void EndTurnClick(int value)
    {
	// UI codes: 1 is a new game, 2 a normal turn end; other values do nothing.
	if(value==1)
	EndTurn(EndTurnState.NewGame);
	else
	if(value==2)
	EndTurn(EndTurnState.Normal);
    }

    // next player's turn, and show production screen
    public void EndTurn(EndTurnState state)
    {
    // Nothing happens while help is showing.
    if(UI.inHelp)
    {
return;
    }

	if(state==EndTurnState.NewGame)
	{
	Debug.Log("State = NewGame");
	}

	if(GameOver()==true)
	{
	Debug.Log("Game Over true");
	}

	// A new game never ends here, even if one player already holds every region.
	if(state!=EndTurnState.NewGame && GameOver()==true)
	{
	    Debug.Log("Game Over");
	    if(instance.playerID==instance.playerTurn)
	    {
		AudioManager.instance.Play(AudioManager.instance.audioFireworks);
		UI.ShowScreen(UIManager.instance.WinnerScreen, false);
	    }
	    else
	    {
		AudioManager.instance.Play(AudioManager.instance.audioExplosion);
		UI.ShowScreen(UIManager.instance.LoserScreen, false);
	    }
	    return;
	}

	// process end of turn (other player turns done instantly now)

	// turn off main overlay
	UI.HideScreen(UIManager.instance.MainOverlay, false);

	// buy units
	if(PurchaseScreenManager.instance.UnitsRemaining()>0 && instance.playerID==instance.playerTurn)
	{
	    // finish buying, but don't change player yet
	    UI.ShowScreen(UIManager.instance.PlaceUnitsScreen, false);
	    UI.HideScreen(UIManager.instance.PlayerDisplayScreen, false);

	    PlaceUnitsScreenManager.instance.UpdateUnits();
	    PlaceUnitsScreenManager.instance.ioState=PlaceUnitsScreenManager.InputState.PlaceUnits;
	    InputManager.instance.ioState=InputManager.InputState.PlaceUnits;
	    MainOverlayManager.instance.UpdateMessage();

	    return;
	}
	
	// show next screen
	if(instance.playerID==instance.playerTurn)
	UI.ShowScreen(UIManager.instance.PlayerDisplayScreen, true);

	Region.ClearActed(true);
	// next player, done by pressing continue at overlay
	if(state==EndTurnState.NewGame && gameStarted==false)
	{
	    gameStarted=true;
	    instance.playerTurn=0;
	    instance.productionPoints[playerID]=0;
	}
	else
	{
	    // Moves on at most playerCount times, skipping players with no regions; with 4 players,
	    // turn 3 and player 0 out, the turn goes to 1.
	    for(int i=0; i<instance.playerCount; i++)
	    {
		instance.playerTurn++;
		if(instance.playerTurn>=instance.playerCount)
		{
		instance.playerTurn=0;
		}

		if(Region.GetOwnedRegions(playerTurn).Count>0)
		{
		    break;
		}
	    }
	}

	PlayerDisplayScreenManager.instance.MoveFlag();
	// Points add up over turns rather than being reset.
	instance.CalcProductionPoints(instance.playerTurn);

	// AI turns hand input to AIManager; the local player's turn refreshes regions, opens
	// purchasing and centers the camera.
	if(instance.playerTurn!=instance.playerID)
	{
	    UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
	    InputManager.instance.ioState=InputManager.InputState.AI;
	    AIManager.instance.AI(instance.playerTurn);
	}
	else
	{
	    // update regions to refresh activateness
	    foreach(GameObject g in Region.GetAllRegions())
	    {
		Region region=g.GetComponent<Region>();
		region.ClearRegion();
		region.UpdateRegion(false);
	    }

	    UI.EnableScreenTag(UI.ScreenTag.MainOverlay, false);
	    PurchaseScreenManager.PurchasePhase(playerTurn);
	    
	    instance.CameraOnStrongest(playerID);

	    InputManager.instance.ioState=InputManager.InputState.SelectRegion;
	    MainOverlayManager.instance.UpdateMessage();
	}

	// play turn changed sound
	if(state!=EndTurnState.NewGame)
	{
	if(instance.playerID==instance.playerTurn)
	AudioManager.instance.Play(AudioManager.instance.audioSelect);
	}
    }

    /// <summary>
    /// Adds the multiplier once per owned region, e.g. 5 regions with a multiplier of 1 add 5
    /// points.
    /// </summary>
    public void CalcProductionPoints(int playerID)
    {
	List<GameObject> list=Region.GetOwnedRegions(playerID);
	for(int i=0; i<list.Count; i++)
	{
	if(playerID==-1)
	    Debug.Log("playerID -1");

	instance.productionPoints[playerID]+=instance.ProdPointsMultiplier;
	}
    }

    public enum EndTurnState
    {
	    None,
	    NewGame,
	    Normal
    }

}
