using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the slider value as a whole number, truncated toward zero.
/// </summary>
public class MouseInSSC : MonoBehaviour
{
    public ISliderH slider;
    public Text value;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        value.text = (int)slider.value + "" ?? "";
    }
}
