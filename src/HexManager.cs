using UnityEngine;

/// <summary>
/// Keeps hex and dice heights set in the inspector, shared through the static instance.
/// </summary>
public class HexManager : MonoBehaviour
{
    public static HexManager instance;
    public float hexBaseHeight;
    public float diceHeight;

    private void Awake()
    {
    instance = this;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
