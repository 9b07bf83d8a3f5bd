/*
 * Turns an "objectgroup" element into a list of TiledObject values plus a layer offset, and then
 * into entities. GetEntities looks up each object's Type in ServiceLocator.Types. An object with
 * no match is yielded itself, shifted by the offset. For a matched object, an instance of the
 * registered type is built by reflection and given the object's position, and its size too when it
 * is an IHaveSizeAndPosition but not a BasicEntity. The object's int properties are then copied
 * onto same-named properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Entities;
using MonoGame.FourEngine.Interfaces;

namespace MonoGame.FourEngine.Tiled {
    internal class ObjectLayer : LayerBase {
        public List<TiledObject> Objects { get; private set; }
        public Point Offset { get; private set; }

        public static ObjectLayer Parse(XElement xElement) {
            var xObjects = xElement.Descendants("object");
            // Every "object" descendant is parsed, however deeply nested, and offsets missing from
            // the element count as zero.
            var objects = xObjects.Select(TiledObject.Parse).ToList();
            var offset = new Point(
                int.Parse(xElement.AttributeOrZero("offsetx").Value, CultureInfo.InvariantCulture),
                int.Parse(xElement.AttributeOrZero("offsety").Value, CultureInfo.InvariantCulture));

            return new ObjectLayer {
                Objects = objects,
                Offset = offset,
            };
        }
        public static IEnumerable<ObjectLayer> Parse(IEnumerable<XElement> xElements) {
            return xElements.Select(x => Parse(x));
        }

        public override IEnumerable<Entity> GetEntities(List<Tileset> tilesets, int layer, MapOrientation orientation = MapOrientation.Orthogonal) {
            foreach (var item in Objects) {
                TypeInfo type;
                if (!ServiceLocator.Types.TryGetValue(item.Type, out type)) {
                    // Unlike the branches below, this adds the offset into the stored TiledObject
                    // itself rather than into a newly built entity.
                    item.Position += this.Offset;
                    yield return item;
                    continue;
                }

                // The registered type needs a public parameterless constructor, and a type that is
                // not an Entity yields a null entry instead of being skipped.
                var entity = Activator.CreateInstance(type.AsType()) as Entity;
                if (entity == null) {
                    yield return null;
                }
                else {
                    var basicEntity = entity as BasicEntity;
                    // BasicEntity is checked first, so a BasicEntity only gets its position, never
                    // width and height, even if it also implements IHaveSizeAndPosition.
                    if (basicEntity != null) {
                        FillBasicEntity(basicEntity, item);
                    }
                    else {
                        var entityWithSizeAndPosition = entity as IHaveSizeAndPosition;
                        if (entityWithSizeAndPosition != null) {
                            FillEntityWithSizeAndPosition(entityWithSizeAndPosition, item);
                        }
                    }

                    FillExtraProperties(entity, item);

                    yield return entity;
                }
            }
        }

        private void FillBasicEntity(BasicEntity basicEntity, TiledObject item) {
            basicEntity.Position = item.Position + this.Offset;
        }

        private void FillEntityWithSizeAndPosition(IHaveSizeAndPosition entityWithSizeAndPosition, TiledObject item) {
            entityWithSizeAndPosition.Position = item.Position + this.Offset;
            entityWithSizeAndPosition.Width = item.Width;
            entityWithSizeAndPosition.Height = item.Height;
        }

        /// <summary>
        /// Matches each int property name against a public runtime property of the entity's type,
        /// e.g. key "Speed" with value 3 sets Speed to 3; names with no such property are skipped.
        /// </summary>
        private void FillExtraProperties(Entity entity, TiledObject item) {
            foreach (var prop in item.IntProperties) {
                var type = entity.GetType();
                var property = type.GetRuntimeProperty(prop.Key);
                property?.SetValue(entity, prop.Value);
            }
        }
    }
}
