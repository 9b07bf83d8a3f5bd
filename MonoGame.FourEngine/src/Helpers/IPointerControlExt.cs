/*
 * Copies every pointer property into a detached PointerControlCopy, which PointerMath.Apply can
 * then move into a sprite's local space without changing the live control. The two cancellable
 * objects are copied as references, so the copy and its source share cancellation state.
 */
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Services;

namespace MonoGame.FourEngine
{
    public static class IPointerControlExt
    {
        public static PointerControlCopy Clone(this IPointerControl c) => new PointerControlCopy
        {
            Position = c.Position,
            PreviousPosition = c.PreviousPosition,
            IsPrimaryPressed = c.IsPrimaryPressed,
            WasPrimaryPressed = c.WasPrimaryPressed,
            HasPrimaryClicked = c.HasPrimaryClicked,
            IsSecondaryPressed = c.IsSecondaryPressed,
            WasSecondaryPressed = c.WasSecondaryPressed,
            HasSecondaryClicked = c.HasSecondaryClicked,
            IsTouchMode = c.IsTouchMode,
            PrimaryClickCancellable = c.PrimaryClickCancellable,
            SecondaryClickCancellable = c.SecondaryClickCancellable
        };
    }
}
