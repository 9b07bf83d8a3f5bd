using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Resources
{
    /// <summary>
    /// Size is one frame in pixels; Spacing separates frames and Margin offsets the first one.
    /// </summary>
    public class SpriteDefinition : IResourceDefinition
    {
        public string FileName { get; set;}
        public Point Size { get; set;}
        public Point Spacing { get; set;}
        public Point Margin { get; set;}
    }
}
