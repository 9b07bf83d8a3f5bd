/*
 * Sprite definition with the glyph order and a width-to-characters map for Font.
 */
using System.Collections.Generic;

namespace MonoGame.FourEngine.Resources
{
    public class FontDefinition : SpriteDefinition
    {
        public string Alphabet { get; set; }
        public Dictionary<int, string> WidthMap { get; set;}
    }
}
