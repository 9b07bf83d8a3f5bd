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

        public DrawingSurfaceComponent(DrawingSurfaceBase target)
        {
			DrawingSurface = target;
        }

        public override void OnUpdate(UpdateEventArgs args)
        {
            base.OnUpdate(args);

			DrawingSurface.Update(args);
        }

        public override void OnDraw(DrawEventArgs args)
        {
            base.OnDraw(args);

			if (DrawingSurface.Target == null)
                return;

            var DrawArgs = new SpriteDrawEventArgs(this)
            {
                DestinationRectangle = new Rectangle(Position.X, Position.Y, Width, Height),
                SourceRectangle = DrawingSurface.Target.Bounds,
                Color = Color.White,
                SpriteEffects = SpriteEffects.None
            };

            BeforeDraw?.Invoke(DrawArgs);

            this.DrawArgs = DrawArgs;

			args.Batch.Draw(DrawingSurface.Target, DrawArgs.DestinationRectangle, DrawArgs.SourceRectangle, DrawArgs.Color, DrawArgs.Rotation, DrawArgs.Origin, DrawArgs.SpriteEffects, 0f);
        }
		public event SpriteDrawHandler BeforeDraw;
    }
}
