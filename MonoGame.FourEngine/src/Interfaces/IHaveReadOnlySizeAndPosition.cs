/*
 * Exposes a position and an integer width and height, for reading only.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Interfaces
{
    public interface IHaveReadOnlySizeAndPosition
    {
        Point Position { get; }

        int Width { get; }

        int Height { get; }
    }
}
