/*
 * Reads a tile "layer" element whose data is CSV into a grid of global tile ids, then turns each
 * non-zero id into a TiledEntity. GetEntities finds the first tileset whose id range holds the id
 * and lets it build the sprite frame. PositionEntity then places the entity by the map orientation
 * before adding the layer offset.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Tiled {
    internal class TileLayer : LayerBase {
        /// <summary>
        /// Indexed [x, y], column first, with 0 meaning no tile.
        /// </summary>
        public int[,] Data { get; private set; }
        public Point Size { get; private set; }
        public Point Offset { get; private set; }

        public static TileLayer Parse(XElement xElement) {
            // Only the first "data" element is read, and its text is taken to be CSV with one line
            // per row.
            var xData = xElement.Descendants("data").First();
            var size = new Point(
                int.Parse(xElement.Attribute("width").Value, CultureInfo.InvariantCulture),
                int.Parse(xElement.Attribute("height").Value, CultureInfo.InvariantCulture));
            var offset = new Point(
                int.Parse(xElement.AttributeOrZero("offsetx").Value, CultureInfo.InvariantCulture),
                int.Parse(xElement.AttributeOrZero("offsety").Value, CultureInfo.InvariantCulture));
            var data = ParseCsvData(xData.Value, size);

            return new TileLayer {
                Data = data,
                Size = size,
                Offset = offset,
            };
        }
        public static IEnumerable<TileLayer> Parse(IEnumerable<XElement> xElements) {
            return xElements.Select(x => Parse(x));
        }

        public override IEnumerable<Entity> GetEntities(List<Tileset> tilesets, int layer, MapOrientation orientation = MapOrientation.Orthogonal) {
            // Column-major walk: all rows of x = 0 come out before x = 1.
            for (var x = 0; x < Size.X; x++) {
                for (var y = 0; y < Size.Y; y++) {
                    if (Data[x, y] == 0) {
                        continue;
                    }

                    // Ids that no tileset covers are skipped without an entity.
                    var tileset = tilesets.FirstOrDefault(t => t.ContainsIndex(Data[x, y]));
                    if (tileset == null) {
                        continue;
                    }

                    var entity = tileset.CreateEntity(x, y, Data[x, y], tileset.FirstGid, layer);
                    PositionEntity(entity, tileset, x, y, orientation);

                    yield return entity;
                }
            }
        }

        private void PositionEntity(TiledEntity entity, Tileset tileset, int x, int y, MapOrientation orientation) {
            switch (orientation) {
                case MapOrientation.Orthogonal:
                    entity.Position = new Point(x * tileset.TileSize.X, y * tileset.TileSize.Y);
                    break;
                case MapOrientation.Isometric:
                    // A 64x32 tile at x = 2, y = 1 gives (32, 48). For an odd height such as
                    // 64x33, the X term also subtracts x and adds y, giving (31, 48).
                    if (tileset.TileSize.Y % 2 == 0) {
                        entity.Position = new Point((x - y) * (tileset.TileSize.X / 2), (x + y) * (tileset.TileSize.Y / 2));
                    }
                    else {
                        entity.Position = new Point((x - y) * (tileset.TileSize.X / 2) - x + y, (x + y) * (tileset.TileSize.Y / 2));
                    }
                    break;
            }
            // Orientations other than the two cases get no placement in the switch, so only the
            // offset is applied.
            entity.Position += this.Offset;
        }

        private static int[,] ParseCsvData(string csv, Point size) {
            var result = new int[size.X, size.Y];

            // Windows line endings are folded and blank lines dropped, so newlines around the CSV
            // do not shift rows. For example, "1,2\n3,4" with size 2x2 gives result[1, 0] = 2.
            var rows = csv.Replace("\r\n", "\n").Split('\n').Where(x => !string.IsNullOrEmpty(x)).ToArray();
            for (var y = 0; y < size.Y; y++) {
                var row = rows[y];
                var cols = row.Split(',');
                for (var x = 0; x < size.X; x++) {
                    var col = cols[x];
                    result[x, y] = int.Parse(col);
                }
            }

            return result;
        }
    }
}
