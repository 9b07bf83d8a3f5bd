/*
 * Exposes mouse state as a pointer, with the first touch emulated as a held left button. Update
 * polls the mouse and then, if a touch panel was connected at construction, replaces both mouse
 * states with emulated ones while a touch is active. IsTouchMode turns true on an active touch and
 * false when any mouse button or keyboard key is down. Click cancellations are reset at the end of
 * each Update.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace MonoGame.FourEngine.Services
{
    public class BasicPointerControl : IPointerControl
    {
        /// <summary>
        /// The current and previous frame states; every pressed or clicked property compares these
        /// two.
        /// </summary>
        private MouseState _mouseState, _mousePrev;
        private TouchLocation _touchState, _touchPrev;
        /// <summary>
        /// Read once in the constructor, so a panel connected later is never polled.
        /// </summary>
        private bool _touchAvailable;

        public Point Position => _mouseState.Position;

        public Point PreviousPosition => _mousePrev.Position;

        public bool IsPrimaryPressed => _mouseState.LeftButton == ButtonState.Pressed;

        public bool WasPrimaryPressed => _mousePrev.LeftButton == ButtonState.Pressed;

        public bool IsSecondaryPressed => _mouseState.RightButton == ButtonState.Pressed;

        public bool WasSecondaryPressed => _mousePrev.RightButton == ButtonState.Pressed;

        public CancelableEventArgs PrimaryClickCancellable { get; }

        public CancelableEventArgs SecondaryClickCancellable { get; }

        /// <summary>
        /// A click is a button that is down now, was up last frame, and has not been cancelled
        /// since the last Update.
        /// </summary>
        public bool HasPrimaryClicked => !PrimaryClickCancellable.IsCanceled && IsPrimaryPressed && !WasPrimaryPressed;

        public bool HasSecondaryClicked => !SecondaryClickCancellable.IsCanceled && IsSecondaryPressed && !WasSecondaryPressed;

        /// <summary>
        /// Starts true and keeps its value on frames with no touch and no pressed input.
        /// </summary>
        public bool IsTouchMode { get; private set; } = true;

        public BasicPointerControl()
        {
            PrimaryClickCancellable = new CancelableEventArgs(this, false);
            SecondaryClickCancellable = new CancelableEventArgs(this, false);

            _touchAvailable = TouchPanel.GetCapabilities().IsConnected;
        }

        public void Update(TimeSpan deltaTime)
        {
            UpdateMouse();
            // When a touch is active, it has already replaced the mouse states, so the touch
            // branch takes priority.
            if (UpdateTouch())
                IsTouchMode = true;
            else
            {
                // The keyboard check reads whatever the keyboard service's State holds when this
                // runs.
                if (_mouseState.LeftButton == ButtonState.Pressed ||
                    _mouseState.RightButton == ButtonState.Pressed ||
                    _mouseState.MiddleButton == ButtonState.Pressed ||
                    _mouseState.XButton1 == ButtonState.Pressed ||
                    _mouseState.XButton2 == ButtonState.Pressed ||
                    ServiceLocator.KeyboardControl.State.Values.Where(x => x.IsPressed).Any())
                    IsTouchMode = false;
            }

            // Reset last, so a cancellation made by consumers holds until the next Update.
            PrimaryClickCancellable.Reset();
            SecondaryClickCancellable.Reset();
        }

        private void UpdateMouse()
        {
            // Saves the last state before polling, so the previous-state properties compare
            // consecutive frames.
            _mousePrev = _mouseState;
            _mouseState = Mouse.GetState();
        }

        private bool UpdateTouch()
        {
            if (!_touchAvailable)
                return false;

            _touchPrev = _touchState;
            // Only the first touch is used. An empty collection yields the default TouchLocation,
            // whose state is Invalid.
            _touchState = TouchPanel.GetState().FirstOrDefault();

            if (_touchState.State != TouchLocationState.Invalid)
            {
                // The previous state is also emulated from the last touch. On the first touch
                // frame that touch is Invalid, so the button goes from released to pressed and
                // HasPrimaryClicked fires.
                _mousePrev = EmulateMouse(_touchPrev);
                _mouseState = EmulateMouse(_touchState);
                return true;
            }
            else
            {
                return false;
            }
        }

        private MouseState EmulateMouse(TouchLocation touch)
        {
            // Any state other than Invalid maps to a held left button at the touch position; all
            // other buttons stay released.
            if (touch.State != TouchLocationState.Invalid)
            {
                return new MouseState((int)touch.Position.X, (int)touch.Position.Y, 0, ButtonState.Pressed, ButtonState.Released,
                    ButtonState.Released, ButtonState.Released, ButtonState.Released);
            }
            else
            {
                return new MouseState((int)touch.Position.X, (int)touch.Position.Y, 0, ButtonState.Released, ButtonState.Released,
                    ButtonState.Released, ButtonState.Released, ButtonState.Released);
            }
        }
    }
}
