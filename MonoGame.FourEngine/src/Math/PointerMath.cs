/*
 * Maps a pointer snapshot from screen space into the space of a drawn sprite frame by undoing the
 * draw transform. Rotation is undone first, then scale, both about the destination rectangle's
 * location, and then the destination-minus-origin offset is subtracted. Apply changes the copy it
 * is given and returns that same object.
 */
using System;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Services;

namespace MonoGame.FourEngine.Math
{
    internal static class PointerMath
    {
        public static PointerControlCopy Apply(this PointerControlCopy control, SpriteDrawEventArgs args)
        {
            // Scaling counts only when the destination size differs from the source size; a
            // one-to-one draw skips it.
            var scaled = args != null && args.DestinationRectangle.Size != args.SourceRectangle.Size;
            var rotated = args != null && args.Rotation != 0f;
            var shifted = args != null;

            // The shift flag is true whenever args is present, so this early return happens only
            // for null args.
            if (!scaled && !rotated && !shifted)
                return control;

            var pos = control.Position;
            var loc = args.DestinationRectangle.Location;

            if (rotated)
            {
                // Rotating by the negative angle undoes the draw rotation around the destination
                // corner.
                pos = RotatePoint(pos, loc, -args.Rotation);
            }

            if (scaled)
            {
                // For example, a 32x32 source drawn at 64x64 at (10,10) gives scale 2. Pointer
                // (42,42) scales to (26,26), and the shift step below turns that into (16,16).
                var scale = args.DestinationRectangle.Size.ToVector2() / args.SourceRectangle.Size.ToVector2();
                pos = ScalePoint(pos, loc, Vector2.One / scale);
            }
            
            if (shifted)
            {
                // Subtracting location minus origin gives a position relative to the frame's
                // top-left.
                var off = args.DestinationRectangle.Location - args.Origin.ToPoint();
                control.Position = pos - off;
            }

            return control;
        }

        private static Point ScalePoint(Point point, Point center, Vector2 scale)
        {
            return ((point - center).ToVector2() * scale).ToPoint() + center;
        }

        private static Point RotatePoint(Point point, Point center, double angle)
        {
            // Uses the standard 2D rotation about center; the (int) casts truncate fractions
            // toward zero.
            var cos = System.Math.Cos(angle);
            var sin = System.Math.Sin(angle);
            var relative = point - center;
            return new Point()
            {
                X = (int)(cos * relative.X - sin * relative.Y + center.X),
                Y = (int)(sin * relative.X + cos * relative.Y + center.Y)
            };
        }
    }
}
