using UnityEngine.UI;

using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

using FENSANOR.Lib;
using FENSANOR.Net;

public class TesterScreenManager : MonoBehaviour
{
	public static TesterScreenManager instance;

	public TextMeshProUGUI text;
	public string value;
	public string io;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		instance.text.text = (value)+" : "+(io==null?"x":io);
	}
}
