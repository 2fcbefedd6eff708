/*
 * Static helpers that map the current mouse position into the local space of a canvas or a
 * RectTransform, using the canvas's worldCamera, and test whether that point falls inside a rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseHelper : MonoBehaviour
{


    public static Vector2 localPosition(Canvas c)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(c.transform as RectTransform, Input.mousePosition, c.worldCamera, out localPoint);
        return localPoint;
    }

    public static Vector2 localPositionInRect(Canvas c,Transform t)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(t as RectTransform, Input.mousePosition, c.worldCamera, out localPoint);
        return localPoint;
    }

    /// <summary>
    /// Tests the point in rt's own space against rt.rect, which already takes rt's pivot and size
    /// into account.
    /// </summary>
    public static bool inRect(RectTransform rt,Canvas c)
    {
        Vector2 localPoint;
        Rect r = rt.rect;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, Input.mousePosition, c.worldCamera, out localPoint);
        if(localPoint.x>=r.xMin && localPoint.x <= r.xMax && localPoint.y >= r.yMin && localPoint.y <= r.yMax)
        {
            return true;
        }
        else return false;
    }


    /// <summary>
    /// Builds the box as rt.localPosition plus or minus half the rect size, in canvas space. For
    /// example, a position of (100, 0) with width 50 covers x from 75 to 125. This matches rt only
    /// when its pivot is centered and its localPosition is measured in canvas space.
    /// </summary>
    public static bool inRect(Canvas c,RectTransform rt)
    {
        Vector2 localPoint = localPosition(c);
        float left = rt.localPosition.x - (rt.rect.width / 2.0f);
        float right = rt.localPosition.x + (rt.rect.width / 2.0f);
        float top = rt.localPosition.y + (rt.rect.height / 2.0f);
        float bottom = rt.localPosition.y - (rt.rect.height / 2.0f);
        if (localPoint.x >= left && localPoint.x <= right && localPoint.y <= top && localPoint.y >= bottom)
        {
            return true;
        }
        
        return false;
    }
}
