/*
 * Per-key flags for one key; HasClicked holds only on a press frame that follows an up frame and
 * has no active cancellation.
 */
namespace MonoGame.FourEngine.Services
{
    public class KeyState
    {
        public bool IsPressed { get; set;}

        public bool WasPressed { get; set;}

        public CancelableEventArgs ClickCancellable { get; internal set;}

        public bool HasClicked => !ClickCancellable.IsCanceled && IsPressed && !WasPressed;

        public KeyState()
        {
            ClickCancellable = new CancelableEventArgs(this, false);
        }
    }
}
