/*
 * Tracks every Keys value across frames and turns held keys into repeated clicks. Each Update
 * first clears the previous-frame flags, then moves last frame's presses into WasPressed, and then
 * polls the keys that are currently down. A held key reports HasClicked on its first frame and
 * again each time 500 ms of held time builds up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using MonoGame.FourEngine.Extensions;

namespace MonoGame.FourEngine.Services
{

    public class BasicKeyboardControl : IKeyboardControl
    {
        /// <summary>
        /// Hold time after which a held key produces another click.
        /// </summary>
        protected static readonly TimeSpan RepeatTime = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Time each key has been held since its last click; reset when the key is released.
        /// </summary>
        private IDictionary<Keys, TimeSpan> _repeat;
        public IReadOnlyDictionary<Keys, KeyState> State { get; }

        public BasicKeyboardControl()
        {
            // One KeyState per Keys enum value, so State[key] exists for any key that is polled.
            State = Enum.GetValues(typeof(Keys)).Cast<Keys>().ToDictionary(x => x, x => new KeyState()).ToReadOnly();
            _repeat = State.Keys.ToDictionary(x => x, x => TimeSpan.Zero);
        }

        public void Update(TimeSpan deltaTime)
        {
            // Clears flags from two frames back so that only last frame's presses remain as
            // WasPressed.
            foreach (var state in State.Values
                                       .Where(x => x.WasPressed)
                                       .ToArray())
            {
                state.WasPressed = false;
            }
            
            // Keys that were down last frame become WasPressed. Their cancellation is reset here,
            // so a cancel lasts until the frame after the press.
            foreach (var state in State.Values
                                       .Where(x => x.IsPressed)
                                       .ToArray())
            {
                state.WasPressed = true;
                state.IsPressed = false;
                state.ClickCancellable.Reset();
            }

            var pressed = RetrievePressedKeys();
            foreach (var key in pressed)
            {
                State[key].IsPressed = true;
                // The first held frame also counts toward the repeat time.
                _repeat[key] += deltaTime;
                if (_repeat[key] >= RepeatTime)
                {
                    _repeat[key] = TimeSpan.Zero;
                    // Clearing WasPressed while IsPressed is true makes HasClicked true again this
                    // frame. At 16 ms per frame, that happens about once every 32 frames.
                    State[key].WasPressed = false;
                }
            }
            
            // A key that was down last frame but is up now has been released, so its repeat time
            // restarts from zero.
            foreach (var pair in State.Where(x => !x.Value.IsPressed && x.Value.WasPressed))
            {
                _repeat[pair.Key] = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Virtual so that a subclass can supply pressed keys from a source other than the hardware
        /// keyboard.
        /// </summary>
        protected virtual IEnumerable<Keys> RetrievePressedKeys()
        {
            return Keyboard.GetState().GetPressedKeys();
        }
    }
}
