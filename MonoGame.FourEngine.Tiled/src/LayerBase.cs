/*
 * Picks a layer parser from an XML element's local name. A "layer" element goes to TileLayer, an
 * "objectgroup" element goes to ObjectLayer, and any other name gives null. The sequence overload
 * drops null elements but can still yield those null layers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MonoGame.FourEngine.Tiled {
    internal abstract class LayerBase {
        public abstract IEnumerable<Entity> GetEntities(List<Tileset> tilesets, int layer, MapOrientation orientation = MapOrientation.Orthogonal);

        public static LayerBase Parse(XElement xElement) {
            switch (xElement.Name.LocalName) {
                case "layer":
                    return TileLayer.Parse(xElement);
                case "objectgroup":
                    return ObjectLayer.Parse(xElement);
            }

            return null;
        }
        public static IEnumerable<LayerBase> Parse(IEnumerable<XElement> xElements) {
            return xElements.Where(x => x != null).Select(x => Parse(x));
        }
    }
}
