/*
 * Resource definition that names the Tiled file a Map loads.
 */
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Tiled
{
    public class MapDefinition : IResourceDefinition
    {
        public string FileName { get; set; }
    }
}
