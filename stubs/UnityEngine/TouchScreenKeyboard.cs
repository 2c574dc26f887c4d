// Stand-in for UnityEngine.TouchScreenKeyboard: the device keyboard that Open shows (one at a time); the player's
// script types into it and closes it as done, or cancels it.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        internal static TouchScreenKeyboard sOpen;

        public string text { get; set; }
        public Status status { get; private set; }

        /// <summary>Whether it is shown; false hides it (its input is lost).</summary>
        public bool active
        {
            get { return sOpen == this; }
            set { if (!value && sOpen == this) Close(Status.LostFocus); }
        }

        public static TouchScreenKeyboard Open(string text)
        {
            sOpen = new TouchScreenKeyboard { text = text, status = Status.Visible };
            return sOpen;
        }

        internal void Close(Status s) { status = s; sOpen = null; }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The player's typing on the open keyboard.</summary>
    public static class PlayerKeyboard
    {
        /// <summary>Types the text into the open keyboard and closes it as done (or cancelled); false when none is open.</summary>
        public static bool Type(string text, bool done)
        {
            TouchScreenKeyboard k = TouchScreenKeyboard.sOpen;
            if (k == null) return false;
            k.text = text;
            k.Close(done ? TouchScreenKeyboard.Status.Done : TouchScreenKeyboard.Status.Canceled);
            return true;
        }
    }
}
