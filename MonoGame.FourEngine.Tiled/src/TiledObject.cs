/*
 * Reads a Tiled "object" element into name, type, position, size and int-typed custom properties.
 * Parse picks TiledPolylineObject when a polyline descendant exists, and only then calls the
 * virtual ParseImpl. This order means the subclass already holds its polyline element when its
 * override runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Entities;

namespace MonoGame.FourEngine.Tiled {
    public class TiledObject : ComponentWrapper {
        public string Name { get; set; }
        public string Type { get; set; }
        public Dictionary<string, int> IntProperties { get; set; } = new Dictionary<string, int>();

        protected virtual void ParseImpl(XElement xElement) {
            Name = xElement.AttributeOrEmpty("name").Value;
            Type = xElement.AttributeOrEmpty("type").Value;

            // Coordinates are parsed as floats and truncated toward zero, so 12.7 becomes 12, and
            // a missing width or height counts as zero.
            Position = new Point(
                (int)float.Parse(xElement.Attribute("x").Value, CultureInfo.InvariantCulture),
                (int)float.Parse(xElement.Attribute("y").Value, CultureInfo.InvariantCulture));
            Width = (int)float.Parse(xElement.AttributeOrZero("width").Value, CultureInfo.InvariantCulture);
            Height = (int)float.Parse(xElement.AttributeOrZero("height").Value, CultureInfo.InvariantCulture);

            var properties = xElement.ElementOrNull("properties")?.Descendants("property").ToList();
            if (properties != null) {
                // Only properties with type "int" are kept. When none exist, IntProperties stays
                // the empty dictionary, and duplicate names make ToDictionary throw.
                var intProperties = properties.Where(x => x.AttributeOrEmpty("type").Value == "int").ToList();
                if (intProperties.Any()) {
                    IntProperties = intProperties.ToDictionary(
                        x => x.AttributeOrEmpty("name").Value,
                        x => int.Parse(x.AttributeOrZero("value").Value));
                }
            }
        }

        public static TiledObject Parse(XElement xElement) {
            TiledObject result;

            var xPolyline = xElement.Descendants("polyline").FirstOrDefault();
            if (xPolyline != null) {
                result = new TiledPolylineObject(xPolyline);
            }
            else {
                result = new TiledObject();
            }

            result.ParseImpl(xElement);
            return result;
        }
    }
}
