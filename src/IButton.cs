/*
 * A button that tints its Image for the idle, hover and pressed states. It fires eventOnDown
 * either on press, or on release when onDown is false. A press counts only when UI.MouseOverUI
 * accepts this object's name, and UI.gui_listener, when set, is told of down, click and up. downOn
 * ties a counted press to its release, so a release that follows no counted press fires nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class IButton : MonoBehaviour, IMouse
{

    
    public bool onClick;
    Color32 colorIdle;
    public Color32 colorOver;
    public Color32 colorDown;
    bool over;
    public Image imageIButton;
    public UnityEvent eventOnDown;
    bool downOn;
    public bool onDown = true;


   

    void Start()
    {
        imageIButton = GetComponent<Image>();
        // The Image's color at start becomes the idle tint, which Reset and pointer exit restore.
        colorIdle = imageIButton.color;
    }

    void Update()
    {
        
    }

    public void Reset()
    {
        imageIButton.color = colorIdle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // If the check fails, the press is dropped: no tint, no listener call, no event, and
        // downOn keeps its old value.
        if (UI.MouseOverUI(gameObject.name)) 
        {
            downOn = true;
            if (UI.gui_listener != null) UI.gui_listener.Gui_OnDown(gameObject);
        } else return;

        imageIButton.color = colorDown;

        if(eventOnDown != null)
        {
            if(onDown)eventOnDown.Invoke();
        }
        
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        if (UI.gui_listener != null) UI.gui_listener.Gui_OnClick(gameObject);
        imageIButton.color = (over) ? colorOver : colorIdle;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
        // A deferred event needs both onClick and a counted press. If the pointer is no longer
        // over the object, the return leaves downOn and the pressed tint as they are.
        if(onClick && downOn)
        {
            if(UI.MouseOverUI(name))
            {
                if(eventOnDown != null && !onDown)
                {  eventOnDown.Invoke();}
                if (UI.gui_listener != null) UI.gui_listener.Gui_OnUp(gameObject);
            }
            else return;
        }
        downOn = false;
        imageIButton.color =  (over) ? colorOver : colorIdle;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        over = false;
        imageIButton.color = colorIdle;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        over = true;
        imageIButton.color = colorOver;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
       
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }
}
