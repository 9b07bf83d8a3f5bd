/*
 * Gives a sprite entity's center point by asking its sprite component.
 */
using Microsoft.Xna.Framework;

using MonoGame.FourEngine.Entities;

namespace MonoGame.FourEngine.Extensions
{
    public static class BasicEntityExt
    {
        public static Point GetCenter(this BasicEntity entity)
        {
            return entity.SpriteComponent.GetCenter();
        }
    }
}
