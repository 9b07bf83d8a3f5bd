/*
 * Base for sprite entities. The constructor builds an action, a sprite and an animation component,
 * and the entity's frame, position, color and size forward to that sprite. The action component
 * calls OnUpdate each tick, which turns pointer clicks inside the sprite into OnPrimaryClick and
 * OnSecondaryClick calls. Visibility removes the sprite component from Components or adds it back.
 * Entries added to Transformations are attached to the sprite's BeforeDraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using MonoGame.FourEngine.Collections;
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Interfaces;
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Entities
{
    public abstract class BasicEntity : Entity, ICanTransform
    {
        private bool _visibility;

        public BasicEntity()
        {
            // CreateComponents runs from this base constructor, so any override and the
            // SpriteDefinition property run before a derived constructor body has set its own
            // fields.
            CreateComponents();
            // Visibility starts true only when a sprite exists; the setter finds the sprite
            // already in Components and does not add it twice.
            if (SpriteComponent != null)
                Visibility = true;
            Transformations = new SimpleObservableCollection<SpriteDrawHandler>(
                OnTransformationAdd, OnTransformationRemove);
        }

        public ActionComponent ActionComponent { get; protected set; }
        public SpriteComponent SpriteComponent { get; protected set; }
        public AnimationComponent AnimationComponent { get; protected set; }

        public bool Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                OnVisibilityChanged(value);
            }
        }

        public Point Frame
        {
            get { return SpriteComponent.Frame; }
            set { SpriteComponent.Frame = value; }
        }

        public Point Position
        {
            get { return SpriteComponent.Position; }
            set { SpriteComponent.Position = value; }
        }

        public Color Color
        {
            get { return SpriteComponent.Color; }
            set { SpriteComponent.Color = value; }
        }

        public int Width => SpriteComponent.Width;

        public int Height => SpriteComponent.Height;

        public ICollection<SpriteDrawHandler> Transformations { get; private set; }

        protected abstract SpriteDefinition SpriteDefinition { get; }

        protected virtual void CreateComponents()
        {
            // Passing OnUpdate as the delegate is what gives every entity its per-tick click
            // handling.
            Components.Add(ActionComponent = new ActionComponent(OnUpdate));
            Components.Add(SpriteComponent = new SpriteComponent(SpriteDefinition));
            Components.Add(AnimationComponent = new AnimationComponent(SpriteComponent));
        }

        public virtual void OnPrimaryClick(ClickedEventArgs args)
        {
        }

        public virtual void OnSecondaryClick(ClickedEventArgs args)
        {
        }

        public virtual void OnUpdate(UpdateEventArgs args)
        {
            if (args.Pointer == null)
                return;
            // The two buttons are checked independently, so one update can fire both handlers.
            if (args.Pointer.HasPrimaryClicked && Contains(args.Pointer.Position))
            {
                var newArgs = new ClickedEventArgs(args.Scene, args.Pointer);
                OnPrimaryClick(newArgs);
            }
            if (args.Pointer.HasSecondaryClicked && Contains(args.Pointer.Position))
            {
                var newArgs = new ClickedEventArgs(args.Scene, args.Pointer);
                OnSecondaryClick(newArgs);
            }
        }

        public bool Contains(Point point)
        {
            // Only sprite components currently in Components are tested, so a hidden entity whose
            // sprite was removed no longer receives clicks.
            return
                Components.Where(x => x is SpriteComponent)
                          .Cast<SpriteComponent>()
                          .Any(c => c.Contains(point));
        }

        public void EnableManipulation()
        {
            SpriteComponent.ManipulationEnabled = true;
        }

        protected virtual void OnVisibilityChanged(bool value)
        {
            if (value)
            {
                // The Contains checks keep repeated assignments of the same value from adding or
                // removing the sprite twice.
                if (!Components.Contains(SpriteComponent))
                    Components.Add(SpriteComponent);
            }
            else
            {
                if (Components.Contains(SpriteComponent))
                    Components.Remove(SpriteComponent);
            }
        }

        private void OnTransformationAdd(SpriteDrawHandler handler)
        {
            // Each added handler can rewrite the draw arguments before the sprite is drawn, such
            // as the offset applied by a camera.
            SpriteComponent.BeforeDraw += handler;
        }

        private void OnTransformationRemove(SpriteDrawHandler handler)
        {
            SpriteComponent.BeforeDraw -= handler;
        }

        public override void Dispose()
        {
            base.Dispose();

            Transformations.Clear();
        }
    }
}
