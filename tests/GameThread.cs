/*
 * Runs every test on one background thread that owns a single lazily created game, and gives tests
 * helpers to step a surface, fake a pointer and read pixels. Run queues a closure, blocks until it
 * finishes, then rethrows any failure on the caller's thread. The game is created on the first Run
 * and kept, so tests share its root scene, resources and static settings. Step and Pixels call a
 * surface's Update and Draw directly rather than running the game loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MonoGame.FourEngine.Attributes;
using MonoGame.FourEngine.Entities;
using MonoGame.FourEngine.Resources;
using MonoGame.FourEngine.Services;
using MonoGame.FourEngine.Tiled;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonoGame.FourEngine.Tests
{
    // One game lives in the process; every test runs on the thread that owns its window and GL context.
    public static class GameThread
    {
        private static readonly BlockingCollection<Action> Work = StartThread();
        private static FourEngineGame _game;

        public static void Run(Action<FourEngineGame> test)
        {
            ExceptionDispatchInfo failure = null;
            using (var done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        // Created inside the queued action, so construction happens on the worker
                        // thread.
                        test(_game ?? (_game = StartGame()));
                    }
                    catch (Exception e)
                    {
                        // Capture keeps the original stack trace for rethrowing on the caller's
                        // thread.
                        failure = ExceptionDispatchInfo.Capture(e);
                    }
                    // Reached for passing and failing tests alike, since every exception is caught
                    // above; without it, Wait would block forever.
                    done.Set();
                });
                done.Wait();
            }
            failure?.Throw();
        }

        /// <summary>
        /// Each Step is one 10 ms update; when no pointer is given, it uses a pointer at (-1, -1)
        /// with no clicks.
        /// </summary>
        public static void Step(this DrawingSurfaceBase surface, IPointerControl pointer = null)
            => surface.Update(new UpdateEventArgs(surface.Scene, pointer ?? Pointer(-1, -1), ServiceLocator.KeyboardControl, TimeSpan.FromMilliseconds(10)));

        /// <summary>
        /// Each call makes fresh cancellables, so a Cancel in one step never carries into the next.
        /// </summary>
        public static PointerControlCopy Pointer(int x, int y, bool primary = false, bool secondary = false) => new PointerControlCopy
        {
            Position = new Point(x, y),
            HasPrimaryClicked = primary,
            HasSecondaryClicked = secondary,
            PrimaryClickCancellable = new CancelableEventArgs(null),
            SecondaryClickCancellable = new CancelableEventArgs(null)
        };

        public static Func<int, int, Color> Pixels(this DrawingSurfaceBase surface)
        {
            surface.Draw(new GameTime());
            // Sets the back buffer as the render target before the surface's target is read back
            // with GetData.
            FourEngineGame.Current.GraphicsDevice.SetRenderTarget(null);
            var data = new Color[surface.Width * surface.Height];
            surface.Target.GetData(data);
            // Row-major lookup: on an 8-wide surface, (2, 1) reads index 1 * 8 + 2 = 10.
            return (x, y) => data[y * surface.Width + x];
        }

        private static BlockingCollection<Action> StartThread()
        {
            var work = new BlockingCollection<Action>();
            new Thread(() =>
            {
                foreach (var action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true }.Start();
            return work;
        }

        private static FourEngineGame StartGame()
        {
            // Set before the game is built; the test assembly comes first, so its Default types
            // and duplicate names are found before those of the Map assembly.
            FourEngineGame.DefaultAssemblies = new[] { typeof(GameThread).Assembly, typeof(Map).Assembly };
            var game = new FourEngineGame { Resolution = new Point(64, 48), TargetFps = 30 };
            game.RunOneFrame();
            return game;
        }
    }

    public class OtherScene : TestScene
    {
        public OtherScene() => Background = Color.Blue;
    }

    [Default]
    public class TestScene : Scene
    {
        public Color Background = Color.Black;
        public bool SkipClear;
        public List<string> Clicks = new List<string>();

        public override void OnClear(ClearEventArgs args)
        {
            // Cancel keeps the surface from being cleared, so the SkipClear check sees no yellow
            // even though Color is set.
            if (SkipClear)
                args.Cancel();
            args.Color = Background;
        }

        public override void OnPrimaryClick(ClickedEventArgs args) => Clicks.Add("primary " + args.Pointer.Position);

        public override void OnSecondaryClick(ClickedEventArgs args) => Clicks.Add("secondary " + args.Pointer.Position);
    }

    public class Box : BasicEntity
    {
        public int Clicks, SecondaryClicks;
        public bool Disposed;

        /// <summary>
        /// Frames are 4 pixels with a 1-pixel margin and gap; each read builds a new definition,
        /// yet the resource manager caches sprites by file name.
        /// </summary>
        public static SpriteDefinition Sheet => new SpriteDefinition { FileName = "sheet.png", Size = new Point(4), Spacing = new Point(1), Margin = new Point(1) };

        /// <summary>
        /// Filled from map object properties in TiledTests, where one box gets 7.
        /// </summary>
        public int Speed { get; set; }

        protected override SpriteDefinition SpriteDefinition => Sheet;

        public override void OnPrimaryClick(ClickedEventArgs args) => Clicks++;

        public override void OnSecondaryClick(ClickedEventArgs args) => SecondaryClicks++;

        public override void Dispose()
        {
            base.Dispose();
            Disposed = true;
        }
    }

    public class Label : TextEntity
    {
        /// <summary>
        /// WidthMap keys are advance widths: a and _ move 3 pixels and b moves 2, all drawn from
        /// 2-pixel glyphs.
        /// </summary>
        protected override FontDefinition FontDefinition => new FontDefinition
        {
            FileName = "font.png",
            Size = new Point(2),
            Alphabet = "ab_",
            WidthMap = new Dictionary<int, string> { [3] = "a_", [2] = "b" }
        };
    }

    public class SpacedLabel : TextEntity
    {
        protected override FontDefinition FontDefinition => new FontDefinition
        {
            FileName = "sheet.png",
            Size = new Point(2),
            Spacing = new Point(3, 0),
            Margin = new Point(1),
            Alphabet = "abc",
            WidthMap = new Dictionary<int, string> { [2] = "abc" }
        };
    }

    // shares its simple name with the engine's KeyState
    public class KeyState
    {
    }

    public class FedKeyboard : BasicKeyboardControl
    {
        public HashSet<Keys> Down { get; } = new HashSet<Keys>();

        protected override IEnumerable<Keys> RetrievePressedKeys() => Down;
    }

    /// <summary>
    /// Default makes the service locator pick this keyboard.
    /// </summary>
    [Default]
    public class GameKeyboard : FedKeyboard
    {
    }

    public class PinnedSprite : Sprite
    {
        public PinnedSprite(SpriteDefinition def) : base(def) => Permanent = true;
    }
}
