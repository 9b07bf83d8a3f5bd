/*
 * Turns a single component into an entity and exposes its position; width and height are plain
 * settable values not taken from the component.
 */
using System;

using Microsoft.Xna.Framework;

using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Interfaces;

namespace MonoGame.FourEngine.Entities
{
    public class ComponentWrapper : ComponentWrapper<Component>
    {

    }

    public class ComponentWrapper<T> : Entity, IHaveSizeAndPosition
        where T : Component
    {
        public ComponentWrapper(T component = null)
        {
            // Without an argument, T is created through its parameterless constructor, and
            // Activator throws for a T that lacks one.
            if (component == null)
                component = Activator.CreateInstance<T>();
            Components.Add(Component = component);
        }

        public T Component { get; }

        public Point Position
        {
            get => Component.Position;
            set => Component.Position = value;
        }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
