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
        public virtual string text { get; set; } = "";
    }
}
