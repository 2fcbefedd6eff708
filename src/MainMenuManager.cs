using UnityEngine;

public class MainMenuManager : MonoBehaviour {
    /// <summary>
    /// Holds this component's own reference, set in Awake.
    /// </summary>
    public MainMenuManager instance;
    void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
