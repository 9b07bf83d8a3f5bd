/*
 * MonoGame game that registers services from the configured assemblies, creates a root drawing
 * surface once the device exists, and on each frame updates keyboard and pointer services, then
 * the root surface's scene tree, before drawing it. Current holds the most recently constructed
 * instance, which scenes and surfaces use to reach the graphics device. Setting TargetFps,
 * Resolution or FullScreen applies the change at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MonoGame.FourEngine
{
    public sealed class FourEngineGame : Game, IFourEngineGame
    {
        private GraphicsDeviceManager _graphics;
        private int _targetFps;
        private Point _resolution;
        private bool _fullscreen;

        public static FourEngineGame Current { get; private set; }
        public static Assembly[] DefaultAssemblies { get; set; }
        
        public DrawingSurface RootSurface { get; private set; }

        public int TargetFps
        {
            get => _targetFps;
            set
            {
                _targetFps = value;
                OnTargetFpsChanged();
            }
        }

        public Point Resolution
        {
            get => _resolution;
            set
            {
                _resolution = value;
                OnResolutionChanged();
            }
        }

        public bool FullScreen
        {
            get => _fullscreen;
            set
            {
                _fullscreen = value;
                OnFullScreenChanged();
            }
        }

        public FourEngineGame()
            : this(null)
        {
        }

        internal FourEngineGame(params Assembly[] additionalAssemblies)
        {
            // Set first so that code reaching FourEngineGame.Current during construction sees this
            // instance.
            Current = this;
            _graphics = new GraphicsDeviceManager(this)
            {
                SynchronizeWithVerticalRetrace = true,
            };

            var assemblies = new List<Assembly>();
            if (DefaultAssemblies != null)
                assemblies.AddRange(DefaultAssemblies);
            if (additionalAssemblies != null)
                assemblies.AddRange(additionalAssemblies);
            // The engine's own assembly goes last; ServiceLocator.Init searches in the given
            // order, so an implementation in DefaultAssemblies or the caller's assemblies is
            // chosen over the engine's.
            assemblies.Add(typeof(FourEngineGame).GetTypeInfo().Assembly);
            ServiceLocator.Init(assemblies.ToArray());
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Created after base.Initialize so the graphics device exists; the null target makes
            // the root draw to the back buffer and take its size from the viewport.
            RootSurface = new DrawingSurface((RenderTarget2D)null);
        }

        /// <summary>
        /// Returns root followed by every scene reachable through nested surfaces, or an empty list
        /// before the root surface exists; reading Scene on a surface may create its scene.
        /// Example: root R holds surfaces A and B, and A holds C, so the list grows to [A, B, A, C,
        /// B], R is inserted first, and Distinct gives [R, A, B, C].
        /// </summary>
        public List<Scene> GetScenes(Scene root = null)
        {
            if (RootSurface == null) return new List<Scene>();
            if (root == null)
                root = RootSurface.Scene;

            var scenes = root.Entities
                .Where(x => x is DrawingSurfaceBase)
                .Cast<DrawingSurfaceBase>()
                .Select(x => x.Scene)
                .ToList();

            // Iterates a snapshot because scenes grows inside the loop; each recursive call also
            // returns its own root, and Distinct drops those repeats.
            foreach (var scene in scenes.ToList())
            {
                scenes.AddRange(GetScenes(scene));
            }

            scenes.Insert(0, root);
            return scenes.Distinct().ToList();
        }

        protected override void Update(GameTime time)
        {
            base.Update(time);

            // Input services are updated before the scene tree, so every component sees this
            // frame's state.
            var keyboard = ServiceLocator.KeyboardControl;
            keyboard.Update(time.ElapsedGameTime);

            var mouse = ServiceLocator.PointerControl;
            mouse.Update(time.ElapsedGameTime);

            RootSurface?.Update(time);
        }

        protected override void Draw(GameTime time)
        {
            base.Draw(time);
            RootSurface?.Draw(time);
        }

        /// <summary>
        /// Frame time is floor(1000 / (fps + 1)) ms; e.g. TargetFps 60 gives floor(16.39) = 16 ms,
        /// about 62.5 frames per second, and TargetFps 0 gives 1000 ms.
        /// </summary>
        private void OnTargetFpsChanged()
            => TargetElapsedTime = TimeSpan.FromMilliseconds(System.Math.Floor(1000d / (TargetFps + 1)));

        private void OnResolutionChanged()
        {
            _graphics.PreferredBackBufferWidth = Resolution.X;
            _graphics.PreferredBackBufferHeight = Resolution.Y;
            // ApplyChanges pushes the new back buffer size to the device right away.
            _graphics.ApplyChanges();
        }

        private void OnFullScreenChanged()
        {
            _graphics.IsFullScreen = FullScreen;
            _graphics.ApplyChanges();
        }
    }
}
