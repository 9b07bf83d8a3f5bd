/*
 * Describes a resource by file name; SpriteComponent uses that name to fetch the sprite.
 */
namespace MonoGame.FourEngine.Resources
{
    public interface IResourceDefinition
    {
        string FileName { get; }
    }
}
