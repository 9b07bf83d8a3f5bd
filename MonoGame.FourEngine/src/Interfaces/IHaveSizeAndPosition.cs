/*
 * Redeclares the read-only position and size with setters; the new members hide the base ones.
 */
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Interfaces
{
    public interface IHaveSizeAndPosition : IHaveReadOnlySizeAndPosition
    {
        new Point Position { get; set; }

        new int Width { get; set; }

        new int Height { get; set; }
    }
}
