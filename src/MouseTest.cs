using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logs the Down, Drag and Click states of mio each frame and moves the cursor image while
/// dragging.
/// </summary>
public class MouseTest : MonoBehaviour
{

	public Image imageCursor;
	public MouseIO mio;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		if(mio.Down) {
			Debug.Log("Down");
		}

        if (mio.Drag)
        {
            Debug.Log("Drag");
            imageCursor.transform.position = Input.mousePosition;
        }


		if(mio.Click) {
			Debug.Log("Click");
		}
    }
}
