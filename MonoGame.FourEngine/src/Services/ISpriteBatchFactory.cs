/*
 * Service that creates a SpriteBatch for a graphics device and wraps the Begin and End calls on a
 * batch.
 */
using MonoGame.FourEngine.Attributes;
using Microsoft.Xna.Framework.Graphics;
 
namespace MonoGame.FourEngine.Services
{
    [Service]
    public interface ISpriteBatchFactory
    {
        SpriteBatch Create(GraphicsDevice graphicsDevice);
 
        void Begin(SpriteBatch batch);
 
        void End(SpriteBatch batch);
    }
}
