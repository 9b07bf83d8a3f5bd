/*
 * Base for a game scene: owns a list of entities and a sprite batch, and drives the components of
 * its entities each frame. Additions and removals are queued and applied only after OnUpdate
 * finishes, so Entities stays stable while components and handlers run. Drawing clears the current
 * render target, opens the batch, calls OnDraw, which draws components by ascending Layer, and
 * closes the batch. OnUpdate also passes pointer state to components, transformed for drawable
 * components with manipulation enabled, and raises click callbacks when the pointer lies inside
 * the surface bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Math;
using MonoGame.FourEngine.Services;

namespace MonoGame.FourEngine
{
    public abstract class Scene : IDisposable
    {
        private DrawingSurfaceBase _drawingSurface;
        private SpriteBatch _batch;

        /// <summary>
        /// Starts as an empty list separate from _entities; after the first Update or Dispose it
        /// wraps _entities, so from then on it reflects each change to that list.
        /// </summary>
        public IReadOnlyCollection<Entity> Entities { get; private set; }

        public DrawingSurfaceBase DrawingSurface
        {
            get => _drawingSurface;
            internal set
            {
                // Reassigning the surface detaches from the old one before attaching to the new
                // one.
                if (_drawingSurface != null) OnDetach(_drawingSurface);
                OnAttach(_drawingSurface = value);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply its own factory; it is read in the base constructor,
        /// before the subclass constructor body runs.
        /// </summary>
        protected virtual ISpriteBatchFactory SpriteBatchFactory => ServiceLocator.SpriteBatchFactory;

        private List<Entity> EntitiesToAdd { get; } = new List<Entity>();
        private List<Entity> EntitiesToRemove { get; } = new List<Entity>();
        private List<Entity> _entities = new List<Entity>();

        public Scene()
        {
            // Needs FourEngineGame.Current with a created graphics device, so scenes can be built
            // only after the game has initialized.
            _batch = SpriteBatchFactory.Create(FourEngineGame.Current.GraphicsDevice);
            Entities = new List<Entity>();
        }

        public void Update(GameTime time)
        {
            Update(new UpdateEventArgs(this, ServiceLocator.PointerControl, ServiceLocator.KeyboardControl, time.ElapsedGameTime));
        }

        /// <summary>
        /// OnUpdate runs first, then queued additions, then queued removals, so an entity both
        /// added and removed before the same update ends up removed.
        /// </summary>
        public void Update(UpdateEventArgs args)
        {
            OnUpdate(args);

            foreach (var entity in EntitiesToAdd)
            {
                _entities.Add(entity);
            }
            EntitiesToAdd.Clear();

            RefreshEntities();

            foreach (var entity in EntitiesToRemove)
            {
                _entities.Remove(entity);
            }
            EntitiesToRemove.Clear();

            RefreshEntities();
        }

        public void Draw(GameTime time)
        {
            Clear();

            SpriteBatchFactory.Begin(_batch);
            var args = new DrawEventArgs(this, _batch, time.ElapsedGameTime);
            OnDraw(args);
            SpriteBatchFactory.End(_batch);
        }

        /// <summary>
        /// Lets OnClear change the clear settings or cancel the clear before the device clears the
        /// current render target.
        /// </summary>
        private void Clear()
        {
            var args = new ClearEventArgs(this);
            OnClear(args);
            if (!args.IsCanceled)
                FourEngineGame.Current.GraphicsDevice.Clear(args.Options, args.Color, args.Depth, args.Stencil);
        }

        /// <summary>
        /// OnAttach fires at once, but the entity joins Entities only after the next Update's
        /// OnUpdate, so it is neither updated nor drawn before then.
        /// </summary>
        public Entity AddEntity(Entity entity)
        {
            entity.OnAttach(this);
            EntitiesToAdd.Add(entity);
            return entity;
        }

        /// <summary>
        /// OnDetach fires at once; the entity stays in Entities until the next Update applies the
        /// removal.
        /// </summary>
        public void RemoveEntity(Entity entity)
        {
            entity.OnDetach(this);
            EntitiesToRemove.Add(entity);
        }

        /// <summary>
        /// With no predicate every entity is queued; it walks the current snapshot, which queued
        /// removals leave unchanged until the next Update.
        /// </summary>
        public void RemoveAllEntities(Func<Entity, bool> predicate = null)
        {
            foreach (var item in Entities)
            {
                if (predicate?.Invoke(item) ?? true)
                    RemoveEntity(item);
            }
        }

        public virtual void OnUpdate(UpdateEventArgs args)
        {
            var components = Entities.SelectMany(x => x.Components).ToList();

            // Every component receives the same args object with only Pointer swapped: a drawable
            // component with manipulation enabled gets a fresh clone transformed by its DrawArgs,
            // the others share one untouched clone, so no transform carries over to the next
            // component or back to args.
            var mouseCopy = args.Pointer.Clone();
            var baseArgs = args.Clone();
            foreach (var component in components)
            {
                if (component is IDrawableComponent d && d.ManipulationEnabled)
                {
                    baseArgs.Pointer = PointerMath.Apply(mouseCopy.Clone(), d.DrawArgs);
                }
                else
                {
                    baseArgs.Pointer = mouseCopy;
                }
                component.OnUpdate(baseArgs);
            }

            // Clicks use the untransformed pointer and fire only inside the surface bounds from
            // 0,0; Rectangle.Contains excludes the right and bottom edges, so a width of 800
            // accepts x from 0 to 799.
            var rect = new Rectangle(0, 0, DrawingSurface.Width, DrawingSurface.Height);
            if (!rect.Contains(args.Pointer.Position))
                return;

            if (args.Pointer.HasPrimaryClicked)
            {
                var cArgs = new ClickedEventArgs(this, args.Pointer);
                OnPrimaryClick(cArgs);
            }

            if (args.Pointer.HasSecondaryClicked)
            {
                var cArgs = new ClickedEventArgs(this, args.Pointer);
                OnSecondaryClick(cArgs);
            }
        }

        public virtual void OnDraw(DrawEventArgs args)
        {
            // OrderBy is stable, so components with equal Layer draw in entity order and then in
            // component order.
            var components = Entities.SelectMany(x => x.Components).OrderBy(x => x.Layer);
            foreach (var item in components)
                item.OnDraw(args);
        }

        public virtual void OnAttach(DrawingSurfaceBase surface)
        {

        }

        public virtual void OnDetach(DrawingSurfaceBase surface)
        {

        }

        public virtual void OnClear(ClearEventArgs args)
        {

        }

        /// <summary>
        /// Disposes the current entities, empties the list and clears the resource manager, which
        /// is one cached instance shared by all scenes.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in Entities)
                item.Dispose();
            _entities.Clear();
            RefreshEntities();

            ServiceLocator.ResourceManager.Clear();
        }

        /// <summary>
        /// Turns on pointer transformation for the component of the surface showing this scene;
        /// DrawingSurface must already be set.
        /// </summary>
        public void EnableManipulation()
            => DrawingSurface.Component.ManipulationEnabled = true;

        public virtual void OnPrimaryClick(ClickedEventArgs args)
        {

        }

        public virtual void OnSecondaryClick(ClickedEventArgs args)
        {

        }

        /// <summary>
        /// Wraps _entities rather than copying it.
        /// </summary>
        private void RefreshEntities()
            => Entities = new ReadOnlyCollection<Entity>(_entities);
    }
}
