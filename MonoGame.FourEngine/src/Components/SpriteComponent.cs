/*
 * Draws one frame of a sprite sheet at the component's position. The constructor registers the
 * definition with the resource manager and then fetches the sprite by file name. Each draw asks
 * the sprite for that frame's draw arguments, passes them through OnBeforeDraw, records them in
 * DrawArgs and draws them.
 */
using MonoGame.FourEngine.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine.Components
{
    public class SpriteComponent : Component, IDrawableComponent
    {
        public Color Color { get; set; } = Color.White;

        public Sprite Sprite { get; }

        public Point Frame { get; set; }

        public int Width => Sprite.Size.X;

        public int Height => Sprite.Size.Y;

        public SpriteDrawEventArgs DrawArgs { get; protected set; }

        public bool ManipulationEnabled { get; set; }

        /// <summary>
        /// Frames per row and column; for example, a 256x64 texture with a 64x64 sprite size gives
        /// (4, 1), and integer division drops partial frames.
        /// </summary>
        public Point FrameCount => new Point(Sprite.Texture.Width / Width, Sprite.Texture.Height / Height);

        public SpriteComponent(SpriteDefinition def)
        {
            // A null definition leaves Sprite null, so OnDraw draws nothing.
            if (def == null)
                return;

            ServiceLocator.ResourceManager.Add(ResourceTypes.Sprite, def);

            if (!string.IsNullOrEmpty(def?.FileName))
                Sprite = ServiceLocator.ResourceManager.Get<Sprite>(def.FileName);
        }

        /// <summary>
        /// Both edges are inclusive, so a 32-wide sprite at X=10 accepts X from 10 through 42.
        /// </summary>
        public bool Contains(Point point)
        {
            if (point.X < Position.X)
                return false;

            if (point.Y < Position.Y)
                return false;

            if (point.X > Position.X + Width)
                return false;

            if (point.Y > Position.Y + Height)
                return false;

            return true;
        }

        public override void OnDraw(DrawEventArgs args)
        {
            base.OnDraw(args);

            if (Sprite == null)
                return;
			
            var drawArgs = Sprite[Frame].CreateDrawArgs(Position, Color);
			
            OnBeforeDraw(drawArgs);

			DrawArgs = drawArgs;
			
			args.Batch.Draw(Sprite.Texture, drawArgs.DestinationRectangle, drawArgs.SourceRectangle, drawArgs.Color, drawArgs.Rotation, drawArgs.Origin, drawArgs.SpriteEffects, 0f);
        }

        /// <summary>
        /// Overrides can adjust args; calling base raises BeforeDraw.
        /// </summary>
        protected virtual void OnBeforeDraw(SpriteDrawEventArgs args)
        {
            BeforeDraw?.Invoke(args);
        }

        public event SpriteDrawHandler BeforeDraw;
    }
}
