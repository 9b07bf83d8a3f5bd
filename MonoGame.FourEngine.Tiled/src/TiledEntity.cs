/*
 * Sprite entity built from a given sprite definition; the constructor creates its sprite component
 * directly, while CreateComponents is overridden to add nothing.
 */
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Entities;
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Tiled
{
    public class TiledEntity : BasicEntity
    {
        protected override SpriteDefinition SpriteDefinition { get; }

        public TiledEntity(SpriteDefinition spriteDefinition)
        {
            SpriteDefinition = spriteDefinition;
            Components.Add(SpriteComponent = new SpriteComponent(SpriteDefinition));
        }

        protected override void CreateComponents() { }
    }
}
