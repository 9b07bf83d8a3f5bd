/*
 * Type-name keys for resources; SpriteComponent registers its definition under Sprite.
 */
namespace MonoGame.FourEngine.Resources
{
    public static class ResourceTypes
    {
        public const string Sprite = "Sprite";

        public const string Font = "Font";

        public const string Music = "Music";

        public const string Sfx = "Sfx";
    }
}
