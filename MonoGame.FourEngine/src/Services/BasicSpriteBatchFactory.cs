/*
 * Creates sprite batches on the running game's graphics device and begins them with immediate
 * sorting, alpha blending and point-clamp sampling, which gives unfiltered pixels. All three
 * methods are virtual.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine.Services
{
    public class BasicSpriteBatchFactory : ISpriteBatchFactory
    {
        public virtual SpriteBatch Create(GraphicsDevice graphicsDevice) => new SpriteBatch(FourEngineGame.Current.GraphicsDevice);

        public virtual void Begin(SpriteBatch batch) => batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp);

        public virtual void End(SpriteBatch batch) => batch.End();
    }
}
