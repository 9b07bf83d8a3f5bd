/*
 * Computes a sprite's center with integer halving; position (10, 20) and size 5 by 7 give (12,
 * 23).
 */
using Microsoft.Xna.Framework;

using MonoGame.FourEngine.Components;

namespace MonoGame.FourEngine.Extensions
{
    public static class SpriteComponentExt
    {
        public static Point GetCenter(this SpriteComponent component)
        {
            return new Point(component.Position.X + component.Width / 2, component.Position.Y + component.Height / 2);
        }
    }
}
