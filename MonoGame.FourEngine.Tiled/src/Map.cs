/*
 * Loads a Tiled map file through the service locator's resource loader, records its orientation,
 * then parses the tileset elements and the layer or object group elements into lists. GetEntities
 * walks the layers in file order, passing each one the tilesets, its index and the orientation to
 * get its entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MonoGame.FourEngine.Tiled
{
    public class Map
    {
        List<Tileset> _tilesets;
        List<LayerBase> _layers;

        public MapOrientation Orientation { get; private set; }

        public Map(string fileName) => LoadMap(fileName);

        public Map(MapDefinition def) => LoadMap(def.FileName);

        private void LoadMap(string fileName)
        {
            var doc = ReadTiledFile(fileName);

            // Layer and object group elements are matched together, so their relative order in the
            // file is kept.
            _tilesets = Tileset.Parse(doc.Descendants("tileset")).ToList();
            _layers = LayerBase.Parse(doc.Descendants("layer", "objectgroup")).ToList();
        }

        /// <summary>
        /// Lazy iterator that runs only while the caller enumerates; a nonzero mapLayer is added to
        /// every component's Layer, so with mapLayer 10 a Layer of 2 becomes 12.
        /// </summary>
        internal IEnumerable<Entity> GetEntities(int mapLayer = 0)
        {
            for (var i = 0; i < _layers.Count; i++)
            {
                var layer = _layers[i];
                foreach (var entity in layer.GetEntities(_tilesets, i, Orientation))
                {
                    if (mapLayer != 0)
                        foreach (var component in entity.Components)
                            component.Layer += mapLayer;

                    yield return entity;
                }
            }
        }

        XDocument ReadTiledFile(string fileName)
        {
            XDocument doc;

            using (var stream = ServiceLocator.ResourceLoader.GetStream(fileName))
            {
                doc = XDocument.Load(stream);
            }

            var xMap = doc.Element("map");

            // The parse ignores case, so "isometric" matches Isometric; an unmatched value leaves
            // Orientation at its default, Orthogonal.
            if (Enum.TryParse(xMap.Attribute("orientation").Value, true, out MapOrientation orientation))
                Orientation = orientation;

            return doc;
        }
    }
}
