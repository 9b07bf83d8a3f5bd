/*
 * A settable snapshot of pointer state that PointerMath can move without changing the source.
 * Stored click flags read as false once the matching cancellable is cancelled, and a null
 * cancellable counts as not cancelled. Update does nothing, so values stay as assigned.
 */
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Services
{
    public class PointerControlCopy : IPointerControl
    {
        private bool _hasPrimaryClicked, _hasSecondaryClicked;

        public Point Position { get; set; }
        public Point PreviousPosition { get; set; }
        public bool IsPrimaryPressed { get; set; }
        public bool WasPrimaryPressed { get; set; }
        /// <summary>
        /// The setter stores the raw flag, and the getter masks it with the current cancellation
        /// state.
        /// </summary>
        public bool HasPrimaryClicked { get => _hasPrimaryClicked && PrimaryClickCancellable?.IsCanceled != true; set => _hasPrimaryClicked = value; }
        public bool IsSecondaryPressed { get; set; }
        public bool WasSecondaryPressed { get; set; }
        public bool HasSecondaryClicked { get => _hasSecondaryClicked && SecondaryClickCancellable?.IsCanceled != true; set => _hasSecondaryClicked = value; }
        public bool IsTouchMode { get; set; }

        public CancelableEventArgs PrimaryClickCancellable { get; set; }
        public CancelableEventArgs SecondaryClickCancellable { get; set; }

        public void Update(TimeSpan deltaTime)
        {
        }
    }
}
