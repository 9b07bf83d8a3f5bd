/*
 * Loads Tiled maps into a TestScene surface and checks the entities AddMap returns. For an
 * orthogonal map these are tiles, a Box with properties, a plain area, a named object and a
 * polyline. For an isometric map the test checks tile positions and frames.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Entities;
using MonoGame.FourEngine.Tiled;
using Xunit;
using static MonoGame.FourEngine.Tests.GameThread;

namespace MonoGame.FourEngine.Tests
{
    public class TiledTests
    {
        [Fact]
        public void MapAddsTilesAndObjectsToTheScene() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(16, 16);
            // The 5 sets the sprite layer of every tile entity; AddMap's result matches the
            // scene's entities after one Step.
            var added = surface.Scene.AddMap(new Map("ortho.tmx"), 5).ToList();
            surface.Step();
            Assert.Equal(added, surface.Scene.Entities);
            var pixels = surface.Pixels();
            Assert.Equal(Color.Red, pixels(1, 2));
            Assert.Equal(Color.Blue, pixels(5, 2));
            Assert.Equal(Color.Blue, pixels(8, 9));
            Assert.Equal(Color.Black, pixels(1, 6));

            var tiles = added.OfType<TiledEntity>().ToList();
            Assert.Equal(new[] { new Point(1, 2), new Point(5, 2), new Point(5, 6) }, tiles.Select(t => t.Position));
            Assert.All(tiles, t => Assert.Equal(5, t.SpriteComponent.Layer));
            var box = added.OfType<Box>().Single();
            Assert.Equal((new Point(11, 4), 7), (box.Position, box.Speed));
            // Matching the exact type, rather than using OfType, excludes any derived entity.
            var area = (ComponentWrapper)added.Single(e => e.GetType() == typeof(ComponentWrapper));
            Assert.Equal((new Point(4, 1), 5, 6), (area.Position, area.Width, area.Height));
            var plain = added.OfType<TiledObject>().Single(o => o.Name == "plain");
            Assert.Equal(new Point(5, 2), plain.Position);
            var line = added.OfType<TiledPolylineObject>().Single();
            Assert.Equal(new[] { Point.Zero, new Point(4, 2) }, line.Polyline);
        });

        [Fact]
        public void IsometricTilesFollowTheirTileHeight() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(4, 4);
            var map = new Map(new MapDefinition { FileName = "iso.tmx" });
            // With no layer argument, AddMap leaves the tiles on layer 0, as checked below.
            var added = surface.Scene.AddMap(map);
            surface.Step();
            Assert.Equal(added, surface.Scene.Entities);

            var tiles = added.Cast<TiledEntity>().ToList();
            Assert.Equal(MapOrientation.Isometric, map.Orientation);
            // The second and third tiles sit one unit left and right of the first and one unit
            // down, diamond-style; the fourth tile's Y of 4 is expected from its tile height.
            Assert.Equal(new[] { new Point(0, 0), new Point(-1, 1), new Point(1, 1), new Point(0, 4) }, tiles.Select(t => t.Position));
            Assert.Equal(new Point(1, 1), tiles[3].Frame);
            Assert.All(tiles, t => Assert.Equal(0, t.SpriteComponent.Layer));
        });
    }
}
