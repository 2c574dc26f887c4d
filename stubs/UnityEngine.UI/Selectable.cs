// Stand-in for UnityEngine.UI.Selectable, Button, Scrollbar and InputField: state holders; a Button calls its onClick when
// a tap ends on it, as the UI event system would.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent mOnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return mOnClick; } set { mOnClick = value; } }

        private void Update()
        {
            if (!interactable || StandIn.PlayerInput.TouchedObject != gameObject) return;
            foreach (Touch t in Input.touches)
                if (t.phase == TouchPhase.Ended) { onClick.Invoke(); return; }
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class InputField : Selectable
    {
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }

        private string mText = "";

        /// <summary>Which characters the field accepts (set in the scene by its content type).</summary>
        public CharacterValidation characterValidation { get; set; }

        /// <summary>As in Unity, a text set on a validating field keeps only the characters it accepts (Integer: the digits,
        /// and a minus in first place).</summary>
        public virtual string text
        {
            get { return mText; }
            set
            {
                string v = value ?? "";
                // Only Integer filters here; in Unity a text set on the field is also filtered for
                // the other validation types.
                if (characterValidation == CharacterValidation.Integer)
                {
                    var sb = new System.Text.StringBuilder();
                    foreach (char c in v)
                        if ((c >= '0' && c <= '9') || (c == '-' && sb.Length == 0)) sb.Append(c);
                    v = sb.ToString();
                }
                mText = v;
            }
        }
    }
}
