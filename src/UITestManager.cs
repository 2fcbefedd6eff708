using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logs whether canvas c renders in screen space camera mode and its reference resolution.
/// </summary>
public class UITestManager : MonoBehaviour
{
    public Canvas c;
    // Use this for initialization
    void Start()
    {
        Debug.Log("screen space : " + UI.IsScreenSpaceCamera(c));
        Debug.Log("ref res : " + UI.GetRefResoltuion(c));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
