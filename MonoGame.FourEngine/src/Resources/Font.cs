/*
 * Treats a sprite sheet as a bitmap font. Glyph cells follow Alphabet order, filling rows left to
 * right and wrapping at the number of cells that fit across the texture. Each character has its
 * own advance width, taken from WidthMap, and spaces use the advance of '_'. A character that is
 * missing from either table makes the dictionary indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine.Resources
{
    public class Font : Sprite
    {
        public string Alphabet { get; protected set; }
        public Dictionary<int, string> WidthMap { get; protected set; }
        /// <summary>
        /// Maps each character to its advance width. It is built by inverting WidthMap, whose keys
        /// are widths and whose values list the characters with that width.
        /// </summary>
        private Dictionary<char, int> _width;
        /// <summary>
        /// Grid cell of each character; a repeated character in Alphabet makes Add throw.
        /// </summary>
        private Dictionary<char, Point> _positions;
        
        public Font(FontDefinition def) : base(def)
        {
            Alphabet = def.Alphabet;
            WidthMap = def.WidthMap;
            
            _width = new Dictionary<char, int>();
            // If a character appears under two widths, the later entry overwrites the earlier one.
            foreach (var pair in WidthMap)
            {
                var list = pair.Value;
                for (var i = 0; i < list.Length; i++)
                {
                    var ch = list[i];
                    _width[ch] = pair.Key;
                }
            }

            int x = 0, y = 0;
            _positions = new Dictionary<char, Point>();
            // Cells per row. With width 130, margin 2, spacing 2 and cell 8, this gives
            // (130-2+2)/10 = 13 columns, and 2+13*8+12*2 = 130 fits exactly.
            var columns = (Texture.Width - Margin.X + Spacing.X) / (Size.X + Spacing.X);
            foreach (var ch in Alphabet)
            {
                _positions.Add(ch, new Point(x,y));
                x += 1;
                if (x == columns)
                {
                    x = 0;
                    y++;
                }
            }
        }

        public int MeasureText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            var len = 0;
            // Line breaks are dropped, so the result is the total advance of all characters as if
            // on one line.
            text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            for (int i = 0; i < text.Length; i++)
            {
                var ch = text[i];
                if (ch == ' ')
                {
                    // A space has no glyph of its own and uses the advance of '_'.
                    len += _width['_'];
                }
                else
                    len += _width[ch];
            }

            return len;
        }
        
        public void DrawText(SpriteBatch batch, string text, Point position, Color color)
        {
            if (string.IsNullOrWhiteSpace(text))
                return;
            var offset = Point.Zero;
            foreach (var ch in text)
            {
                // '\n' is skipped. '\r' starts a new line by resetting x to zero and moving down
                // one cell height.
                if (ch == '\n')
                {
                    continue;
                }
                else if (ch == '\r')
                {
                    offset += new Point(-offset.X, Size.Y);
                    continue;
                }
                else if (ch == ' ')
                {
                    offset += new Point(_width['_'], 0);
                    continue;
                }

                // The glyph is drawn at its cell size, and the pen then moves by the character's
                // own advance width, which can be narrower than the cell.
                var pos = _positions[ch];
                var frame = this[pos];
                frame.Draw(batch, position + offset, color);
                offset += new Point(_width[ch], 0);
            }
        }
    }
}
