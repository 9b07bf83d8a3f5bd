/*
 * Drawing surface whose scene can be swapped at runtime by naming the scene type.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine
{
    public class DrawingSurface : DrawingSurfaceBase
    {
        public DrawingSurface(RenderTarget2D target)
            : base(target)
        {
        }

        public DrawingSurface(Microsoft.Xna.Framework.Point size) : base(size)
        {
        }

        public DrawingSurface(int width, int height) : base(width, height)
        {
        }

        /// <summary>
        /// Detaches and disposes the current scene, records T as the next type and clears
        /// CurrentScene, so reading Scene makes the base class build a fresh T, which is then cast
        /// and returned.
        /// </summary>
        public T NavigateTo<T>() where T : Scene
        {
            if (CurrentScene != null) {
                CurrentScene.OnDetach(this);
                CurrentScene.Dispose();
            }

            NextSceneType = typeof(T);
            CurrentScene = null;
            return (T)Scene;
        }
    }
}
