/*
 * Offsets drawing by a camera position. AttachTo registers Transform on an entity's
 * transformations, and Transform shifts each destination rectangle by minus the camera's position.
 */
using Microsoft.Xna.Framework;

using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Extensions;
using MonoGame.FourEngine.Interfaces;

namespace MonoGame.FourEngine.Entities
{
    public class CameraEntity : Entity
    {
        public CameraEntity()
        {
            Components.Add(Component = new Component());
        }

        public Point Position
        {
            get { return Component.Position; }
            set { Component.Position = value; }
        }

        protected Component Component { get; }

        public void AttachTo(ICanTransform entity)
        {
            entity.Transformations.Add(Transform);
        }

        public virtual void Transform(SpriteDrawEventArgs args)
        {
            // For example, with the camera at (100, 50), a sprite at (120, 80) is drawn at (20,
            // 30); its size is unchanged.
            args.DestinationRectangle = new Rectangle(args.DestinationRectangle.Location - Component.Position,
                                                      args.DestinationRectangle.Size);
        }
    }
}
