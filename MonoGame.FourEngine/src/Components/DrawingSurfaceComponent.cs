/*
 * Draws a drawing surface's render target at the component's position, at the target's full size.
 * Each update forwards to the surface's own Update. Each draw builds sprite draw arguments, lets
 * BeforeDraw subscribers adjust them, stores them in DrawArgs and then hands them to the batch.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Components
{
    public class DrawingSurfaceComponent : Component, IDrawableComponent
    {
		public DrawingSurfaceBase DrawingSurface { get; }

        public int Width => DrawingSurface.Target.Width;

        public int Height => DrawingSurface.Target.Height;

        public SpriteDrawEventArgs DrawArgs { get; protected set; }

        public bool ManipulationEnabled { get; set; }

        public DrawingSurfaceComponent(DrawingSurfaceBase drawingSurface)
        {
			DrawingSurface = drawingSurface;
        }

        public override void OnUpdate(UpdateEventArgs args)
        {
            base.OnUpdate(args);

			DrawingSurface.Update(args);
        }

        public override void OnDraw(DrawEventArgs args)
        {
            base.OnDraw(args);

			// With no target there is nothing to draw; DrawArgs keeps the arguments from the last
			// frame that drew.
			if (DrawingSurface.Target == null)
                return;

            var drawArgs = new SpriteDrawEventArgs(this)
            {
                DestinationRectangle = new Rectangle(Position.X, Position.Y, Width, Height),
                SourceRectangle = DrawingSurface.Target.Bounds,
                Color = Color.White,
                SpriteEffects = SpriteEffects.None
            };

            // Subscribers get this same object, so any change they make to rectangles, color,
            // rotation or effects is what gets drawn.
            BeforeDraw?.Invoke(drawArgs);

            DrawArgs = drawArgs;

			args.Batch.Draw(DrawingSurface.Target, drawArgs.DestinationRectangle, drawArgs.SourceRectangle, drawArgs.Color, drawArgs.Rotation, drawArgs.Origin, drawArgs.SpriteEffects, 0f);
        }
		public event SpriteDrawHandler BeforeDraw;
    }
}
