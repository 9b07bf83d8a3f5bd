/*
 * Delegates for handlers that receive sprite or text draw arguments.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Interfaces;

namespace MonoGame.FourEngine
{
    public delegate void SpriteDrawHandler(SpriteDrawEventArgs args);

    public delegate void TextDrawHandler(TextDrawEventArgs args);
}
