/*
 * Adds every entity a map yields to a scene and returns what the scene hands back, collected into
 * a list so the map is enumerated once.
 */
using System.Collections.Generic;

namespace MonoGame.FourEngine.Tiled
{
    public static class SceneExt
    {
        public static IEnumerable<Entity> AddMap(this Scene scene, Map map, int layer = 0)
        {
            var added = new List<Entity>();
            foreach (var entity in map.GetEntities(layer))
            {
                added.Add(scene.AddEntity(entity));
            }
            return added;
        }
    }
}
