/*
 * A checkbox that swaps its Image between two sprites. checkOn sets the state and the sprite from
 * code without raising eventOnChange. A pointer click flips the state, updates the sprite and then
 * invokes eventOnChange; the other pointer handlers do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ICheck : MonoBehaviour, IMouse
{
    public Image checkBox;
    public Sprite imageOff;
    public Sprite imageOn;
    bool _checked;
    public UnityEvent eventOnChange;


    public bool checkOn { set { _checked = value; checkBox.sprite = (_checked)?imageOn:imageOff; } get { return _checked; } }
    

    void Start()
    {
        
    }


    void Update()
    {
        
    }

  
    public void OnPointerClick(PointerEventData eventData)
    {
        // Listeners run after _checked and the sprite are updated, so reading checkOn inside them
        // gives the new state.
        _checked = !_checked;
        checkBox.sprite = (_checked) ? imageOn : imageOff;
        if (eventOnChange != null)
        {
            eventOnChange.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
       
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

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }
}
