/*
 * Pointer service that is updated with the elapsed time. It exposes the current and previous
 * position and, for both the primary and secondary buttons, flags for the current press, the
 * previous press and a click. It also exposes whether touch mode is on, plus cancelable event
 * arguments for each kind of click.
 */
using MonoGame.FourEngine.Attributes;
using Microsoft.Xna.Framework;
using System;
 
namespace MonoGame.FourEngine.Services
{
    [Service]
    public interface IPointerControl
    {
        void Update(TimeSpan deltaTime);
 
        Point Position { get; }

        Point PreviousPosition { get; }
 
        bool IsPrimaryPressed { get; }
 
        bool WasPrimaryPressed { get; }
 
        bool HasPrimaryClicked { get; }
 
        bool IsSecondaryPressed { get; }
 
        bool WasSecondaryPressed { get; }
 
        bool HasSecondaryClicked { get; }
 
        bool IsTouchMode { get; }

        CancelableEventArgs PrimaryClickCancellable { get; }

        CancelableEventArgs SecondaryClickCancellable { get; }
    }
}
