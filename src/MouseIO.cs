/*
 * Tracks the left mouse button once per frame and exposes press, drag, release and click state
 * through the static io, which is set by the MouseIO that awoke most recently. A press starts
 * adding up absolute movement. Once the summed x and y distance reaches dragThresh, the press
 * becomes a drag, and a release that never became a drag raises a one-shot click.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseIO : MonoBehaviour
{
    public static MouseIO io;
    public Canvas canvas;
    public float dragThresh;
    public Image img;


    float moveX, moveY, lastX, lastY, dX, dY;
    public float mouseX, mouseY;
    bool mouseDown, mouseUp, mouseClick, mouseDrag;
    float scrollValue;


    /// <summary>
    /// Each read returns the last frame's movement and zeroes it, so a second read in the same
    /// frame gets 0.
    /// </summary>
    public float dragX { get { float r = dX; dX = 0; return r; } }
    public float dragY { get { float r = dY; dY = 0; return r; } }

    public bool Down { get { return mouseDown; } }
    public bool Up { get { return mouseUp; } }
    /// <summary>
    /// Click is true from the release frame until it is read or until the next Update clears it.
    /// Reading it consumes it, and readers must run after this Update to see it.
    /// </summary>
    public bool Click { get { if (mouseClick) { mouseClick = false; return true; } else return false; } }
    public bool Drag { get { return mouseDrag; } }

    /// <summary>
    /// Reduces the wheel delta to its sign: 1, -1 or 0.
    /// </summary>
    public float Scroll { get { float v = Input.mouseScrollDelta.y; if (v == 0) return 0; return (v > 0) ? 1 : -1; } }

    void Awake()
    {
        io = this;
    }

    void Start()
    {
        
    }


    void Update()
    {
        mouseClick = false;
        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
            mouseDrag = false;
            mouseUp = false;
            moveX = 0;
            moveY = 0;
            lastX = Input.mousePosition.x;
            lastY = Input.mousePosition.y;
        }
        if (mouseDown)
        {
            float x = Input.mousePosition.x;
            float y = Input.mousePosition.y;
            dX = x - lastX;
            dY = y - lastY;
            lastX = x;
            lastY = y;
            moveX += (Mathf.Abs(dX));
            moveY += (Mathf.Abs(dY));

            // Movement is added per axis as absolute pixels. For example, 3 right then 3 left
            // counts as 6, so back-and-forth motion can reach dragThresh with no net travel.
            if ((moveX + moveY) >= dragThresh)
            {
                mouseDrag = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Up stays set from an earlier release until the next press, so a release with no
            // press seen since then is ignored.
            if (mouseUp) return;

            moveX = 0;
            moveY = 0;
            if (mouseDrag)
            {
                mouseClick = false;
            }
            else mouseClick = true;

            mouseDown = false;
            mouseDrag = false;
            mouseUp = true;
        }



    }

    /// <summary>
    /// A release that comes after Clear, with no new press, still gives a click, because mouseDrag
    /// is false.
    /// </summary>
    public void Clear()
    {
        mouseDown = false;
        mouseDrag = false;
        mouseUp = false;
        mouseClick = false;
    }

    public Vector2 Position()
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
        return localPoint;
    }
}
