/*
 * Draws a line of text in a loaded font at the component's position. BeforeDraw handlers can
 * adjust the text, position and color for each draw without changing the component's own values.
 */
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Components
{
    public class TextComponent : Component
    {
        public TextComponent(FontDefinition def)
        {
            ServiceLocator.ResourceManager.Add(ResourceTypes.Font, def);
            if (!string.IsNullOrEmpty(def?.FileName))
                Font = ServiceLocator.ResourceManager.Get<Font>(def.FileName);
        }

        public Font Font { get; }

        public Point Frame { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Measured from the font on every read, so it follows changes to Text.
        /// </summary>
        public int Width => Font.MeasureText(Text);
        public int Height => Font.Size.Y;

        public event TextDrawHandler BeforeDraw;
        public Color Color { get; set; } = Color.White;

        /// <summary>
        /// The bounds test includes the right and bottom edges; with X at 10 and width 40, a point
        /// at X 50 still counts.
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

        #region Overrides

        public override void OnDraw(DrawEventArgs args)
        {
            base.OnDraw(args);
            // Nothing is drawn without a font or with empty or whitespace-only text, and
            // BeforeDraw is not raised in that case.
            if (Font == null || string.IsNullOrWhiteSpace(Text))
                return;
            // Handlers receive this copy of position, text and color, and only the copy's values
            // are drawn.
            var beforeDraw = new TextDrawEventArgs(this)
            {
                Position = Position,
                Text = Text,
                Color = Color
            };
            BeforeDraw?.Invoke(beforeDraw);

            Font.DrawText(args.Batch, beforeDraw.Text, beforeDraw.Position, beforeDraw.Color);
        }

        #endregion
    }
}
