/*
 * Loads a texture onto the current game's graphics device and describes it as a grid of equal
 * cells. Size is the cell size, Spacing is the gap between cells, and Margin is the offset of the
 * first cell. The indexer returns a Frame for a grid coordinate. The Frame builds the draw
 * arguments, with the source rectangle taken from the grid and the destination at cell size, and
 * then draws them. Dispose releases the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace MonoGame.FourEngine.Resources
{
    public class Sprite : IResource
    {
        public bool Permanent { get; protected set; }

        /// <summary>
        /// A new Frame is created on every access and holds its own copy of the grid layout.
        /// </summary>
        public Frame this[Point frame] => new Frame(Texture, Size, Spacing, Margin, frame);

        public Texture2D Texture { get; }
        public Point Size { get; }
        public Point Spacing { get; }
        public Point Margin { get; }

        public Sprite(SpriteDefinition def)
        {
            Texture = ReadTexture2D(def.FileName);
            Size = def.Size;
            Spacing = def.Spacing;
            Margin = def.Margin;
        }
        
        private Texture2D ReadTexture2D(string fileName)
        {
            using (var stream = ServiceLocator.ResourceLoader.GetStream(fileName))
            {
                // Requires FourEngineGame.Current to already have a graphics device.
                return Texture2D.FromStream(FourEngineGame.Current.GraphicsDevice, stream);
            }
        }

        public void Dispose()
        {
            Texture?.Dispose();
        }
        
        /// <summary>
        /// One cell of the sheet, addressed by its column and row in Current.
        /// </summary>
        public class Frame
        {
            public Texture2D Texture { get; }
            public Point Size { get; }
            public Point Spacing { get; }
            public Point Margin { get; }
            public Point Current { get; }

            public Frame(Texture2D texture, Point size, Point spacing, Point margin, Point frame)
            {
                Texture = texture;
                Size = size;
                Spacing = spacing;
                Margin = margin;
                Current = frame;
            }

            public void Draw(SpriteBatch batch, Point position, Color color)
            {
                // Draws at layer depth 0, using the same arguments that CreateDrawArgs exposes to
                // other code.
                var args = CreateDrawArgs(position, color);
                batch.Draw(Texture, args.DestinationRectangle, args.SourceRectangle,
                           args.Color, args.Rotation, args.Origin, args.SpriteEffects, 0f);
            }

            /// <summary>
            /// The source location is Current*(Size+Spacing)+Margin. For example, cell (2,1) with
            /// size 16, spacing 1 and margin 4 starts at (38,21).
            /// </summary>
            public SpriteDrawEventArgs CreateDrawArgs(Point position, Color color) => new SpriteDrawEventArgs(this)
            {
                DestinationRectangle = new Rectangle(position, Size),
                SourceRectangle = new Rectangle(Current * (Size + Spacing) + Margin, Size),
                Color = color,
                SpriteEffects = SpriteEffects.None
            };
        }
    }
}
