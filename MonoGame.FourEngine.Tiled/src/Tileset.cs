/*
 * Holds one tileset's id range, tile geometry and image file name, parsed from a "tileset"
 * element. A tile layer calls ContainsIndex to find the tileset that owns a global id.
 * CreateEntity then turns that id into a sprite frame on the tileset image.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Tiled {
    internal class Tileset {
        public int FirstGid { get; private set; }
        public Point TileSize { get; private set; }
        public int Spacing { get; private set; }
        public int Margin { get; private set; }
        public int TileCount { get; private set; }
        public int Columns { get; private set; }
        public string ImageSource { get; private set; }

        public bool ContainsIndex(int gid) {
            // The range is half-open: FirstGid 1 with TileCount 10 covers ids 1 through 10.
            return (gid >= this.FirstGid) && (gid < this.FirstGid + this.TileCount);
        }

        public TiledEntity CreateEntity(int x, int y, int frameIndex, int tilesetGid, int layer) {
            // Spacing and margin are single numbers, so each is applied to both axes of the
            // sprite.
            var sprite = new SpriteDefinition {
                FileName = ImageSource,
                Size = TileSize,
                Spacing = new Point(Spacing),
                Margin = new Point(Margin),
            };
            // Converts the global id to a zero-based index within this tileset. With FirstGid 1,
            // id 12 and 8 columns, this gives 11, so the frame is column 3, row 1.
            frameIndex = frameIndex - tilesetGid;

            var entity = new TiledEntity(sprite);
            entity.SpriteComponent.Frame = new Point(frameIndex % Columns, frameIndex / Columns);
            entity.SpriteComponent.Layer = layer;

            return entity;
        }

        public static Tileset Parse(XElement xElement) {
            var xImage = xElement.Descendants("image").FirstOrDefault();
            var tileset = new Tileset();

            tileset.FirstGid = int.Parse(xElement.Attribute("firstgid").Value, CultureInfo.InvariantCulture);
            tileset.TileSize = new Point(
                int.Parse(xElement.Attribute("tilewidth").Value, CultureInfo.InvariantCulture),
                int.Parse(xElement.Attribute("tileheight").Value, CultureInfo.InvariantCulture));
            tileset.Spacing = int.Parse(xElement.AttributeOrZero("spacing").Value, CultureInfo.InvariantCulture);
            tileset.Margin = int.Parse(xElement.AttributeOrZero("margin").Value, CultureInfo.InvariantCulture);
            tileset.TileCount = int.Parse(xElement.Attribute("tilecount").Value, CultureInfo.InvariantCulture);
            tileset.Columns = int.Parse(xElement.Attribute("columns").Value, CultureInfo.InvariantCulture);
            // Only the file name after the last slash is kept, so the directory part of the source
            // path is dropped. A tileset without an image element fails here.
            tileset.ImageSource = xImage.Attribute("source").Value.Split('/').Last();

            return tileset;
        }
        public static IEnumerable<Tileset> Parse(IEnumerable<XElement> xElements) {
            return xElements.Select(x => Parse(x));
        }
    }
}
