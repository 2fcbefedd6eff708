/*
 * Cycles a text label through the colors in color, holding each one for its matching entry in
 * duration. The color goes to the TextMeshPro label, the legacy Text label or both, whichever is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DOTextFlash : MonoBehaviour
{
    public TextMeshProUGUI textTMPro;
    public Text textUI;
    public Color[] color;
    public float[] duration;
    int index;
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
        SetColor();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // duration is indexed with the color index, so it needs at least as many entries as color.
        // After the last color, index wraps back to 0.
        if (timer >= duration[index])
        {
            timer = 0;
            index++;
            if (index >= color.Length) index = 0;
            SetColor();
        }
    }

    void SetColor()
    {
        if (textTMPro != null)
        {
            textTMPro.color = color[index];
        }
        if (textUI != null)
        {
            textUI.color = color[index];
        }
    }
}
