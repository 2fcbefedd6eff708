using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using TMPro;

using FENSANOR.Lib;

/// <summary>
/// Runs the title menu: a player-count slider held at 2 or more, a start action that picks a map ID
/// by size and loads testScene, exit and policy links. Gamepad bindings feed the same handlers, and
/// both choices are stored in PlayerPrefs under GameManager.Prefs keys for the next scene.
/// </summary>
public class TitleScreenManager : MonoBehaviour, GamePadBindListener, GamePadListener
{
  public static TitleScreenManager instance;

  public TextMeshProUGUI textPlayers;  
  public ISliderH sliderPlayers;

  public string testScene;
  int playerCount = 2;

  public Image imageBackground;
  bool init;

  public class GPBind
  {
    /// <summary>
    /// Binding IDs compared with the bid passed to GamePadBind_Changed.
    /// </summary>
    public static int PlayerCount = 0;
    public static int MapSize = 1;
  }


  [Header("GamePad Bindings")]
  public GamePadBindings gp_bind;

	void Awake() { instance = this; }

	void Start()
	{
    GamePadManager.SetListener(this);

    if(gp_bind!=null) { gp_bind.SetListener(this); }
  }

  void Update()
  {
    if(!init)
    {
      init = true;
    }
  }

  static int mapSize;

  public void Start_Click(int size)
  {
    Debug.Log("start");

    // Saved again here so the default of 2 is stored even if the slider never moved.
    PlayerPrefs.SetInt(GameManager.Prefs.PlayerCount, playerCount);

    int id = 0;
    // Size 0 takes Dice.Roll(0, 3), size 1 takes Dice.Roll(4, 7), size 2 always gives map 8, and
    // any other size gives map 0.
    switch(size)
    {
      case 0: id = Dice.Roll(0, 3); break;
      case 1: id = Dice.Roll(4, 7); break;
      case 2: id = 8; break;
      default: id = 0; break;
    }

    PlayerPrefs.SetInt(GameManager.Prefs.MapID, id);

    AudioManager.instance.Play(AudioManager.instance.audioSelect);
    StartGame();
  }

  public void StartGame()
  {
    SceneManager.LoadScene(testScene);
  }

  public void Exit_Click()
  {
    AudioManager.instance.Play(AudioManager.instance.audioSelect);
    Debug.Log("Exit Clicked");
    Application.Quit();
  }

  public void Edit_Click()
  {
    Debug.Log("Edit Clicked");
  }

  public void Players_Changed()
  {
    // The slider value is truncated to an int; a reading of 1 is raised to 2, pushed back to the
    // slider and shown as 2 Players.
    playerCount = (int)sliderPlayers.value;
    Debug.Log("playerCount "+playerCount);
    if(playerCount < 2)
    {
      playerCount = 2;
      sliderPlayers.value = playerCount;
    }

    textPlayers.text = playerCount.ToString()+" Players";
    PlayerPrefs.SetInt(GameManager.Prefs.PlayerCount, playerCount);
  }

  public void PrivacyPolicy()
  {
      Application.OpenURL("http://www.game-publisher.example/policy/privacy_policy.pdf");
  }

  public void GamePadBind_Changed(int bid, int value)
  {
    if(bid==GPBind.PlayerCount)
    {
      sliderPlayers.value = value;
      Players_Changed();
    }

    if(bid==GPBind.MapSize)
    {
      // Stored only; GamePadBind_Select starts with the value it is handed, not with mapSize.
      mapSize = value;
    }
  }

  /// <summary>
  /// Starts the game for any binding, using value as the map size.
  /// </summary>
  public void GamePadBind_Select(int bid, int value)
  {
    Start_Click(value); 
  }

  public void OnButtonDown(int gid, int buttonID)
  {
    Debug.Log("down: ("+GamePadManager.ButtonToEnum(buttonID));
  }

  public void OnButtonHold(int gid, int buttonID, float time)
  {
  }

  public void OnButtonUp(int gid, int buttonID)
  {
  } 
}
