/*
 * Renders one scene into a render target, or into the back buffer when the target is null, and
 * lets surfaces nest because a scene may hold other surfaces as entities. The constructor picks
 * the first scene type from the registered public Scene types, preferring one marked Default, and
 * the scene itself is created only on the first read of Scene. Draw renders child surfaces first,
 * each into its own target, then sets this surface's target and draws its own scene. Handlers put
 * into Transformations are hooked to the surface component's BeforeDraw event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MonoGame.FourEngine.Collections;
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Exceptions;
using MonoGame.FourEngine.Extensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.FourEngine
{
    public abstract class DrawingSurfaceBase : Entity
    {
        protected Type NextSceneType;
        protected Scene CurrentScene;

        /// <summary>
        /// The scene is built on first read from NextSceneType; setting CurrentScene to null makes
        /// the next read create a new instance.
        /// </summary>
        public Scene Scene => CurrentScene ?? (CurrentScene = CreateNewScene());
        /// <summary>
        /// With no render target, as on the root surface, the size falls back to the current
        /// viewport.
        /// </summary>
        public int Width => Target?.Width ?? FourEngineGame.Current.GraphicsDevice.Viewport.Width;
        public int Height => Target?.Height ?? FourEngineGame.Current.GraphicsDevice.Viewport.Height;
        internal RenderTarget2D Target { get; }

        public Point Position
        {
            get => Component.Position;
            set => Component.Position = value;
        }

        public ICollection<SpriteDrawHandler> Transformations { get; private set; }

        public DrawingSurfaceComponent Component { get; }

        public DrawingSurfaceBase(int width, int height)
            : this(new RenderTarget2D(FourEngineGame.Current.GraphicsDevice, width, height))
        {
        }

        public DrawingSurfaceBase(Point size)
            : this(size.X, size.Y)
        {
        }

        public DrawingSurfaceBase(RenderTarget2D target)
        {
            this.Target = target;

            // Candidates come from ServiceLocator.Types, which keeps one public type per simple
            // name, so ServiceLocator.Init must have run and only concrete Scene subclasses count.
            var scenes = ServiceLocator.Types.Values.Where(t => typeof(Scene).GetTypeInfo().IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface).ToList();
            var scene = scenes.FirstOrDefault(t => t.HasAttribute<Attributes.DefaultAttribute>()) ?? scenes.FirstOrDefault();
            // With no concrete scene type at all, construction throws.
            NextSceneType = scene?.AsType() ?? throw new ImplementationNotFoundException(typeof(Scene));
            Components.Add(Component = new DrawingSurfaceComponent(this));
            Transformations = new SimpleObservableCollection<SpriteDrawHandler>(OnTransformationAdd, OnTransformationRemove);
        }

        public void Update(UpdateEventArgs args)
        {
            Scene.Update(args);
        }

        public void Update(GameTime time)
        {
            Scene.Update(time);
        }

        public void Draw(GameTime time)
        {
            // Child surfaces draw first because each one sets its own render target; this
            // surface's target is set only afterwards, so its scene is drawn into the right place.
            var lowSurfaces = Scene.Entities.Where(x => x is DrawingSurfaceBase).Cast<DrawingSurfaceBase>();
            foreach (var surface in lowSurfaces)
            {
                surface.Draw(time);
            }

            FourEngineGame.Current.GraphicsDevice.SetRenderTarget(Target);
            Scene.Draw(time);
        }

        private void OnTransformationAdd(SpriteDrawHandler handler)
        {
            Component.BeforeDraw += handler;
        }

        private void OnTransformationRemove(SpriteDrawHandler handler)
        {
            Component.BeforeDraw -= handler;
        }

        /// <summary>
        /// Created by reflection, so the scene type needs a public parameterless constructor;
        /// assigning DrawingSurface triggers the scene's OnAttach.
        /// </summary>
        private Scene CreateNewScene()
        {
            var scene = (Scene)Activator.CreateInstance(NextSceneType);
            scene.DrawingSurface = this;
            return scene;
        }

        /// <summary>
        /// Disposes the render target when one exists; the current scene is not disposed here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Transformations.Clear();
            Target?.Dispose();
        }
    }
}
