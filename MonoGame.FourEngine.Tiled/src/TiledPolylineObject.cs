/*
 * Extends TiledObject with the points of a polyline element, which is held from construction and
 * parsed after the base fields.
 */
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Entities;
using System.Collections.Generic;
using System.Globalization;

namespace MonoGame.FourEngine.Tiled {
    public class TiledPolylineObject : TiledObject {
        private XElement _xPolyline;

        public List<Point> Polyline { get; set; }

        public TiledPolylineObject(XElement xPolyline) {
            _xPolyline = xPolyline;
        }

        protected override void ParseImpl(XElement xElement) {
            base.ParseImpl(xElement);

            // Space-separated "x,y" pairs become truncated points, e.g. "0,0 10.5,4" gives (0,0)
            // and (10,4); any piece without exactly two parts is dropped.
            Polyline = _xPolyline.AttributeOrEmpty("points").Value
                .Split(' ')
                .Select(x => x.Split(','))
                .Where(x => x.Count() == 2)
                .Select(x => new Point(
                    (int)float.Parse(x[0], CultureInfo.InvariantCulture),
                    (int)float.Parse(x[1], CultureInfo.InvariantCulture)))
                .ToList();
        }
    }
}
