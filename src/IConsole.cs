/*
 * An on-screen log that keeps the newest messages, up to the number set in lines. Write is static
 * and goes through instance, which is set by the IConsole that awoke most recently.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
public class IConsole : MonoBehaviour
{
    public static IConsole instance;
    public bool clearOnStart=true;
    List<string> output = new List<string>();
    public TextMeshProUGUI textOutput;
    public int lines=1;
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if(clearOnStart)instance.output.Clear();
    }

    public static void Write(string value)
    {
        if (instance.output.Count < instance.lines)
        {
            instance.output.Add(value + "\n");
        }
        else
        {
            // Once the log is full, each entry moves up one slot and the newest goes last. For
            // example, with lines set to 3 and holding A, B, C, writing D leaves B, C, D. The
            // label text is then rebuilt from the whole list.
            for (int i = 0; i < (instance.output.Count - 1); i++)
            {
                instance.output[i] = instance.output[i + 1];
            }
            instance.output[instance.lines - 1] = value + "\n";
        }
        if (instance.output.Count > 0)
        {
            instance.textOutput.text = "";
            for (int i = 0; i < instance.output.Count; i++)
            {
                instance.textOutput.text += instance.output[i];
            }
        }
    }
}
