/*
 * Drives a set of login and registration panels, showing one at a time, and posts each request as
 * the single form field c: a semicolon-separated command encrypted with masterCode and
 * URL-encoded. Every reply comes back through OnReturn, which decrypts it, reads the command word
 * with a PackStack, then picks the next panel or calls the LoginListener. The name, password,
 * token and logged-in flag are static, so later commands such as REGCODE or REREG send the name
 * set by an earlier register or login call. The PlayerPrefs keys $.r, $.u and $.p keep the
 * remember flag, the name and the encrypted password between runs.
 */
using System;
using System.IO;
using System.Text;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

using FENSANOR.Lib;
using FENSANOR.Net;

public class LoginManager : MonoBehaviour, Listener
{
  public enum Login { INVALID = 0, NON = 1, COMM = 2, LOCKED = 3, IN = 4, OUT = 5 };
  /// <summary>
  /// LOGIN is 2 and each later name counts up by one, so REGISTER is 3 and RETURN_TO_GAME is 9;
  /// NONE hides every panel and also stops Update from calling CheckInput.
  /// </summary>
  public enum ScreenID { NONE = -1, LOGIN = 2, REGISTER, REGCODE, REMAINING, REREGISTER, USERNOTFOUND, LOCKED, RETURN_TO_GAME };
  [Header("Screens")]
  public ScreenID screenID = ScreenID.LOGIN;

	public static LoginManager instance;

  /// <summary>
  /// Key for AES256 in both directions: it encrypts outgoing commands and the saved password, and
  /// decrypts server replies and that saved password.
  /// </summary>
  string masterCode = "MASTER_CODE_PLACEHOLDER";
  /// <summary>
  /// Target of every request unless useLoginSite is set, in which case loginSite is used.
  /// </summary>
  public string defaultSite = "https://www.game-publisher.example/mp/mpub.php";

  [Header("Testing")]
  public bool testing;
  public string testUsername;
  public string testPassword;

  [Header("Uset Settings")]
  static public string username;
  static public string password;
  static public string token;
	static public bool loggedIn;

  [Header("File Settings")]
  public string gameID;

  public GameObject goLogin;
  public GameObject goRegister;
  public GameObject goRegCode;
  public GameObject goRemaining;
  public GameObject goReregister;
  public GameObject goUserNotFound;
  public GameObject goAccountLocked;

  [Header("Register")]
  public TMP_InputField inputRegUser;
  public TextMeshProUGUI textRegUser;
  public TMP_InputField inputRegCode, inputRegCodePass;

  [Header("Login")]
  public TMP_InputField inputUser, inputPass;
  public ICheck inputRememberMe;
  
  public bool useLoginSite;
  public string loginSite;

  [Header("Invalid Password")]
  public TextMeshProUGUI textRemUser;
  public TextMeshProUGUI textRemaining;

  [Header("Re-Register")]
  public TextMeshProUGUI textReRegUser;
  public TMP_InputField inputReCode;
  public TMP_InputField inputRePassword;

  [Header("Loading Icon")]
  public GameObject goLoadingCenter;
  public float loadingSpeed;

  [Header("Locked")]
  public TextMeshProUGUI textMin;
  public TextMeshProUGUI textSec;

  /// <summary>
  /// Lock countdown set from a LOCKED reply and run down by UpdateLockUntil; secTimer gathers frame
  /// time until a whole second has passed.
  /// </summary>
  float minutes;
  float seconds;
  float secTimer;

	public LoginListener listener;

  void Awake()
  {
		instance = this;
  }

	void Start()
	{
    if(testing)
    {
      inputUser.text = testUsername;
      inputPass.text = testPassword;
    }

		Show(screenID);
	}

	void Update()
  {
    // Spins the loading icon every frame, shown or not; at loadingSpeed 90 and 0.5 s per frame the
    // angle grows by 45 degrees, and it is pulled back by 360 once past 360.
    Vector3 rot = goLoadingCenter.transform.eulerAngles;
    rot.z += loadingSpeed * Time.deltaTime;
    if(rot.z>360f) { rot.z -= 360f; }
    goLoadingCenter.transform.rotation = Quaternion.Euler(rot);

    UpdateLockUntil();

    if(screenID!=ScreenID.NONE) { CheckInput(); }
  }

  /// <summary>
  /// Enter submits the current panel's form after showing the loading icon, Tab swaps focus between
  /// the panel's two fields only when one of them already has focus, and Escape hides every panel
  /// without calling the listener, unlike Cancel_OnClick.
  /// </summary>
  public void CheckInput()
  {
    if(Input.GetKeyDown(KeyCode.Return))
    {
      switch(screenID)
      {
        // SubmitLogin_OnClick hides the icon again when either field is empty.
        case ScreenID.LOGIN:   goLoadingCenter.SetActive(true); SubmitLogin_OnClick();         break;
        case ScreenID.REGISTER: goLoadingCenter.SetActive(true); SubmitRegister_OnClick();      break;
        case ScreenID.REGCODE: goLoadingCenter.SetActive(true); SubmitRegisterCode_OnClick();   break;
        case ScreenID.REREGISTER:goLoadingCenter.SetActive(true); ResetSubmit_OnClick();         break;
      }
    }

    // Tab Key
    if(Input.GetKeyDown(KeyCode.Tab))
    {
      switch(screenID)
      {
        case ScreenID.LOGIN:
          if(UI.HasFocus(inputUser.gameObject)) { UI.Focus(inputPass); }
          else if(UI.HasFocus(inputPass.gameObject)) { UI.Focus(inputUser); }
        break;
        case ScreenID.REGCODE:  // Regiser Code
          if(UI.HasFocus(inputRegCode.gameObject)) { UI.Focus(inputRegCodePass); }
          else if(UI.HasFocus(inputRegCodePass.gameObject)) { UI.Focus(inputRegCode); }
        break;
        case ScreenID.REREGISTER:
          if(UI.HasFocus(inputReCode.gameObject)) { UI.Focus(inputRePassword); }
          else if(UI.HasFocus(inputRePassword.gameObject)) { UI.Focus(inputReCode); }
        break;
      }
    }

    // Escape
    if(Input.GetKeyDown(KeyCode.Escape))
    {
      Show(ScreenID.NONE);
    }
  }

  /// <summary>
  /// Each whole second takes one from seconds and borrows 60 from minutes when seconds drops below
  /// zero; for example 1:00 becomes 0:59, shown as 1 then 0 and 59. The labels change only on a
  /// tick, and once both values are zero they read 0 and 00 every frame.
  /// </summary>
  public void UpdateLockUntil()
  {
    string secStr = "";

    if(minutes>0 || seconds>0)
    {
      secTimer += Time.deltaTime;
      if(secTimer>=1)
      {
        secTimer -= 1;
        seconds--;
        if(seconds<0)
        {
          if(minutes>=1)
          {
            minutes--;
            seconds += 60;
          }
          else
          {
            seconds = 0;
          }
        }

        // Pads to two digits, so 7 shows as 07; a value of 60 shows as 00.
        if((int)seconds==60) { secStr = "00"; }
        else if((int)seconds>=10) { secStr = ((int)seconds).ToString(); }
        else { secStr = "0"+((int)seconds).ToString(); }

        textMin.text = minutes.ToString();
        textSec.text = secStr;
      }
    }
    else
    {
      textMin.text = "0";
      textSec.text = "00";
    }
  }
  public void SetReRegUser() { textReRegUser.text = username; }

  public void SetRemaining(int value) 
  { 
    textRemUser.text = username; 
    textRemaining.text = value.ToString();
  }

  public void ShowLoadingIcon(bool show) { goLoadingCenter.SetActive(show); }

  /// <summary>
  /// Hides the loading icon and all seven panels before showing the one for id, so at most one
  /// panel is on; NONE and RETURN_TO_GAME leave all of them hidden.
  /// </summary>
  public void Show(ScreenID id)
	{
		screenID = id;

    ShowLoadingIcon(false);

		goLogin.SetActive(false);
		goRegister.SetActive(false);
    goRegCode.SetActive(false);
    goRemaining.SetActive(false);
		goReregister.SetActive(false);
		goUserNotFound.SetActive(false);
		goAccountLocked.SetActive(false);

		switch(id)
		{
			case ScreenID.LOGIN:
				goLogin.SetActive(true);

        string u = "";
        string p = "";
        // With remember on, the saved name and password refill the fields; with it off, the stored
        // name and password are wiped and the fields are cleared.
        if(PlayerPrefs.GetInt("$.r")==1)
        { 
          inputRememberMe.checkOn = true;
          u = PlayerPrefs.GetString("$.u");
          p = PlayerPrefs.GetString("$.p");
          // the password is kept encrypted; one kept in plain text before is dropped
          try { p = p.Length>0 ? AES256.Decrypt(p, masterCode) : p; } catch(Exception) { p = ""; }
        }
        else 
        { 
          inputRememberMe.checkOn = false;
          PlayerPrefs.SetString("$.u", "");
          PlayerPrefs.SetString("$.p", "");
          u = "";
          p = "";
        }

        if(u!=null) { inputUser.text = u; }
        if(p!=null) { inputPass.text = p; }
        UI.Focus(inputUser);

				break;

      case ScreenID.REGISTER: 
				goRegister.SetActive(true);
        UI.Focus(inputRegUser);
				break;

      case ScreenID.REGCODE: 
				goRegCode.SetActive(true);
        UI.Focus(inputRegCode);
				break;

      case ScreenID.REMAINING: 
				goRemaining.SetActive(true); 
				break;

			case ScreenID.REREGISTER: 
				goReregister.SetActive(true); 
				break;

			case ScreenID.USERNOTFOUND: 
				goUserNotFound.SetActive(true); 
				break;

			case ScreenID.LOCKED: 
				goAccountLocked.SetActive(true); 
				break;

			case ScreenID.RETURN_TO_GAME: 
				break;
		}
	}

  /// <summary>
  /// Saves only the remember flag; the name and password are written on the next
  /// SubmitLogin_OnClick.
  /// </summary>
  public void Remember_OnClick() { PlayerPrefs.SetInt("$.r", inputRememberMe.checkOn ? 1 : 0); }

  /// <summary>
  /// Forgets both the saved and the static login state; the listener is told only when one is set.
  /// </summary>
  public void ClearData_OnClick() 
  { 
		inputUser.text = "";
		inputPass.text = "";
    inputRememberMe.checkOn = false;

    PlayerPrefs.SetString("$.u", "");
    PlayerPrefs.SetString("$.p", "");
    PlayerPrefs.SetInt("$.r", 0);

		loggedIn = false;
		username = null;
		password = null;

    if(listener!=null) { listener.OnForgetUser(); }
  }

  public void RedoLogin_OnClick() { Show(ScreenID.LOGIN); }

  /// <summary>
  /// Keeps the typed name, or null when the field is empty, and the remember flag, then calls
  /// OnLoginCancel, so listener must already be set.
  /// </summary>
  public void Cancel_OnClick() 
  { 
		username = inputUser.text.Length>0 ? inputUser.text : null;
    PlayerPrefs.SetString("$.u", username);

		PlayerPrefs.SetInt("$.r", inputRememberMe.checkOn ? 1 : 0);

    Show(ScreenID.NONE);

		listener.OnLoginCancel();
  }

  public void GotoLogin_OnClick() { Show(ScreenID.LOGIN); }

  /// <summary>
  /// Writes the remember flag, name and encrypted password to PlayerPrefs before checking for empty
  /// fields, so the preferences change even when nothing is sent.
  /// </summary>
  public void SubmitLogin_OnClick()
  {
    username = inputUser.text;
    password = inputPass.text;

    int remember = inputRememberMe.checkOn ? 1 : 0;
    PlayerPrefs.SetInt("$.r", remember);
    PlayerPrefs.SetString("$.u", remember==1? username : "");
    PlayerPrefs.SetString("$.p", remember==1? AES256.Encrypt(password, masterCode) : "");

    if(username==null || username.Length==0) { ShowLoadingIcon(false); return; }
    if(password==null || password.Length==0) { ShowLoadingIcon(false); return; }

    ShowLoadingIcon(true);

    // For user u1 and password p1 the command is LOGIN;u1;p1; before it is encrypted, URL-encoded
    // and posted as field c.
    string cmd = "LOGIN"+";"+username+";"+password+";";
    cmd = AES256.Encrypt(cmd, masterCode);
    cmd = URLEncoder.Encode(cmd);

    // Reads useLoginSite from the static instance, not from this object; the reply arrives later
    // in OnReturn.
    if(instance.useLoginSite)
		{
			StartCoroutine(Http.Post(loginSite, "c="+cmd, this));
		}
		else
		{
			StartCoroutine(Http.Post(defaultSite, "c="+cmd, this));
		}
  }

  /// <summary>
  /// Sends the same LOGIN command from code without touching PlayerPrefs or the fields; empty input
  /// returns before the loading icon is shown.
  /// </summary>
  public void LoginWith(string user, string pass)
  {
    username = user;
    password = pass;

    if(username==null || username.Length==0) { return; }
    if(password==null || password.Length==0) { return; }

    ShowLoadingIcon(true);

    string cmd = "LOGIN"+";"+username+";"+password+";";
    cmd = AES256.Encrypt(cmd, masterCode);
    cmd = URLEncoder.Encode(cmd);

    if(instance.useLoginSite)
		{
			StartCoroutine(Http.Post(loginSite, "c="+cmd, this));
		}
		else
		{
			StartCoroutine(Http.Post(defaultSite, "c="+cmd, this));
		}
  }

  public void GotoRegister_OnClick() 
  { 
    PlayerPrefs.SetInt("$.r", inputRememberMe.checkOn ? 1 : 0);

    Show(ScreenID.REGISTER); 
  }

  public void CancelReg_OnClick() { Show(ScreenID.LOGIN); }

  /// <summary>
  /// Sends REGCODE with the static username set by SubmitRegister_OnClick, the typed password and
  /// the typed code, with no empty check.
  /// </summary>
  public void SubmitRegisterCode_OnClick()
  {
    ShowLoadingIcon(true);

    string code = inputRegCode.text;

    password = inputRegCodePass.text;

    string cmd = "REGCODE"+";"+username+";"+password+";"+code+";";
    cmd = AES256.Encrypt(cmd, masterCode);
    cmd = URLEncoder.Encode(cmd);

    if(instance.useLoginSite)
		{
			StartCoroutine(Http.Post(loginSite, "c="+cmd, this));
		}
		else
		{
			StartCoroutine(Http.Post(defaultSite, "c="+cmd, this));
		}
  }

  public void SubmitRegister_OnClick()
  {
    ShowLoadingIcon(true);

    username = inputRegUser.text;
    textRegUser.text = username;

    // Only the name is sent; the third field is a literal asterisk.
    string cmd = "REGISTER"+";"+username+";*;";
    cmd = AES256.Encrypt(cmd, masterCode);
    cmd = URLEncoder.Encode(cmd);

    if(instance.useLoginSite)
		{
			StartCoroutine(Http.Post(loginSite, "c="+cmd, this));
		}
		else
		{
			StartCoroutine(Http.Post(defaultSite, "c="+cmd, this));
		}
  }

  /// <summary>
  /// Sends REREG with the static username, the new password and the code; unlike the other submits
  /// it leaves the static password unchanged.
  /// </summary>
  public void ResetSubmit_OnClick()
  {
    ShowLoadingIcon(true);

    string code = inputReCode.text;
    string pass = inputRePassword.text;

    string cmd = "REREG"+";"+username+";"+pass+";"+code+";";
    cmd = AES256.Encrypt(cmd, masterCode);
    cmd = URLEncoder.Encode(cmd);

    if(instance.useLoginSite)
		{
			StartCoroutine(Http.Post(loginSite, "c="+cmd, this));
		}
		else
		{
			StartCoroutine(Http.Post(defaultSite, "c="+cmd, this));
		}
  }

	/// <summary>
	/// Reaches through the static instance, so it works only after Awake has run.
	/// </summary>
	public static void SetListener(LoginListener l) { instance.listener = l; }
	public static bool LoggedIn() { return loggedIn; }

	public void OnReturn(string value)
	{
		goLoadingCenter.SetActive(false);

		// Null is the network-error case from Http.Post; only the loading icon is hidden and the
		// panel stays.
		if(value==null)
    {
      Debug.Log("NULL");
      return;
    }

		string r = value;
		if(r==null || r.Length==0)
		{
			return;
		}

		// Reads only the first ';'-terminated pack, so values after the command must be
		// ':'-separated inside it: the reply LOCKED:5:30; starts a 5 minute 30 second countdown,
		// and a missing number reads as 0.
		string rdec = AES256.Decrypt(r, masterCode);

    PackStack stack = new PackStack();
    stack.SetStack(rdec);
    stack.NextPack();
    string command = stack.NextString();

    // These branches call listener with no null check, so SetListener must run before any reply;
    // commands that do not call Show keep the current panel.
    if(command.Equals("INVALID"))
    {
      listener.OnLoginFail();

      // For INVALID:2; the REMAINING panel shows the user name and 2.
      int remaining = stack.NextInt();
			SetRemaining(remaining);
      Show(ScreenID.REMAINING);
      return;
    }
    else 
		if(command.Equals("UNREG"))
		{
      Show(ScreenID.REGISTER);
			return;
		}
		else 
		if(command.Equals("COMM"))
		{
			Debug.Log("COMM");

			listener.OnLoginFail();
		}
    else 
		if(command.Equals("LOCKED"))
		{
      int min = stack.NextInt();
			minutes = min;

      int sec = stack.NextInt();
			seconds = sec;

	    listener.OnLocked(min, sec);

			Show(ScreenID.LOCKED);
			return;
		}
    else 
    if(command.Equals("IN"))
    {
      // The name is saved even when remember is off, although the password is not.
      token = stack.NextString();

	    loggedIn = true;
      listener.OnLoginSuccess(username, token);

	    PlayerPrefs.SetString("$.u", username);

      Show(LoginManager.ScreenID.NONE);
    }
    else 
    if(command.Equals("REGSENT"))
    {
      Show(LoginManager.ScreenID.REGCODE);
    }
    else 
    if(command.Equals("REREG"))
    {
      SetReRegUser();
      Show(LoginManager.ScreenID.REREGISTER);
    }
    else 
    if(command.Equals("REGERROR"))
    {
      Debug.Log("RegError");
    }
    else 
    if(command.Equals("USEREXISTS"))
    {
      Debug.Log("UserExists");
    }
    else 
    if(command.Equals("REGCODE"))
    {
      Debug.Log("Register Code");
    }
    else 
    if(command.Equals("CODE"))
    {
      Debug.Log("Wrong Code");
    }
    else 
    if(command.Equals("CONFIRMED"))
    {
      Debug.Log("Confirmed");
      Show(LoginManager.ScreenID.LOGIN);
    }
    else
    {
      Debug.Log("Non-Code");
    }
	}
}
