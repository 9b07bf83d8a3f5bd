/*
 * Passed to each component's OnDraw while the scene's sprite batch is between Begin and End, so
 * components draw through Batch.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine
{
    public class DrawEventArgs
    {
        public Scene Scene { get; set; }
        public SpriteBatch Batch { get; set; }
        public TimeSpan DeltaTime { get; set; }

        public DrawEventArgs(Scene scene, SpriteBatch batch, TimeSpan deltaTime)
        {
            Scene = scene;
            Batch = batch;
            DeltaTime = deltaTime;
        }
    }
}
