// Stand-in for the Unity engine (not Unity): TextMesh Pro texts and input field (TMPro).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        string value = "";
        public string text
        {
            get { return value; }
            set { string old = this.value; this.value = value; Engine.TextChanged(this, old, value); }
        }
    }

    // UI text (on a canvas).
    public class TextMeshProUGUI : TMP_Text { }

    // World-space text.
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Behaviour
    {
        string value = "";
        public string text
        {
            get { return value; }
            set { string old = this.value; this.value = value ?? ""; Engine.TextChanged(this, old, this.value); }
        }

        public void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
    }
}
