/*
 * Drawing surface typed to one scene class, so Scene returns a T without a cast at the call site.
 */
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine
{

    public class DrawingSurface<T> : DrawingSurfaceBase where T : Scene
    {
        public new T Scene => (T)base.Scene;

        public DrawingSurface(RenderTarget2D target)
            : base(target)
        {
            Init();
        }

        public DrawingSurface(Microsoft.Xna.Framework.Point size) : base(size)
        {
            Init();
        }

        public DrawingSurface(int width, int height) : base(width, height)
        {
            Init();
        }

        /// <summary>
        /// The base constructor has already chosen a default scene type; this replaces it with T
        /// and drops any scene already created, so the first read of Scene builds a T.
        /// </summary>
        private void Init()
        {
            NextSceneType = typeof(T);
            CurrentScene = null;
        }
    }
}
