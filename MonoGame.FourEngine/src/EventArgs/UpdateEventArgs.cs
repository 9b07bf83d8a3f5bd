/*
 * Input state and elapsed time for one update, passed to scenes and then to their components.
 */
using System;
using MonoGame.FourEngine.Services;

namespace MonoGame.FourEngine
{
    public class UpdateEventArgs : EventArgs
    {

        public Scene Scene { get; set; }
        public IPointerControl Pointer { get; set; }
        public IKeyboardControl Keyboard { get; set; }
        public TimeSpan DeltaTime { get; set; }

        public UpdateEventArgs(Scene scene, IPointerControl pointer, IKeyboardControl keyboard, TimeSpan deltaTime)
        {
            Scene = scene;
            Pointer = pointer;
            Keyboard = keyboard;
            DeltaTime = deltaTime;
        }

        /// <summary>
        /// Shallow copy: the copy shares the pointer and keyboard objects, but assigning a new
        /// Pointer to it leaves the original's Pointer unchanged.
        /// </summary>
        public UpdateEventArgs Clone()
            => new UpdateEventArgs(Scene, Pointer, Keyboard, DeltaTime);
    }
}
