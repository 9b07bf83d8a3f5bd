/*
 * Exercises the engine through the one shared game from GameThread: scenes, entities, input,
 * drawing, resources, animation, text and sound. Each test runs on the game thread and drives a
 * DrawingSurface with Step, one 10 ms update, then reads it back with Pixels. In sheet.png, frame
 * 0 draws red and frame 1 draws blue over the black TestScene background. Tests that touch the
 * root scene or static settings undo their changes, because later tests reuse the same game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Entities;
using MonoGame.FourEngine.Exceptions;
using MonoGame.FourEngine.Extensions;
using MonoGame.FourEngine.Math;
using MonoGame.FourEngine.Resources;
using MonoGame.FourEngine.Services;
using Xunit;
using static MonoGame.FourEngine.Tests.GameThread;

namespace MonoGame.FourEngine.Tests
{
    public class EngineTests
    {
        [Fact]
        public void GameShowsTheDefaultSceneAndAddsEntitiesOnTheNextFrame() => Run(game =>
        {
            // StartGame set Resolution to 64 by 48 and TargetFps to 30; the test expects these as
            // a 64-pixel back buffer and a 32 ms frame time.
            Assert.Equal(64, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(TimeSpan.FromMilliseconds(32), game.TargetElapsedTime);
            var scene = Assert.IsType<TestScene>(game.RootSurface.Scene);
            var box = scene.AddEntity(new Box());
            // AddEntity defers the addition: the box is listed only after a frame runs.
            game.RunOneFrame();
            Assert.Contains(box, scene.Entities);
            // Removing and running again leaves the shared root scene as the other tests expect
            // it.
            scene.RemoveEntity(box);
            game.RunOneFrame();
        });

        [Fact]
        public void ServicesAndTypesComeFromTheGameFirstAndPreferDefault() => Run(game =>
        {
            // GameKeyboard carries Default, and the locator is expected to return it.
            Assert.IsType<GameKeyboard>(ServiceLocator.KeyboardControl);
            Assert.IsType<BasicPointerControl>(ServiceLocator.PointerControl);
            // typeof(KeyState) binds to the test class in this namespace, so the lookup by simple
            // name must pick the game assembly's type over the engine's KeyState.
            Assert.Equal(typeof(KeyState), ServiceLocator.Types["KeyState"].AsType());
        });

        [Fact]
        public void SceneUpdatesEntitiesAndDrawsThemByLayer() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(8, 8);
            var scene = surface.Scene;
            var updates = 0;
            var top = (Box)scene.AddEntity(new Box { Frame = new Point(1, 0) });
            scene.AddEntity(new Box());
            var counter = scene.AddEntity(new ComponentWrapper<ActionComponent>(new ActionComponent(a => updates++)));
            top.SpriteComponent.Layer = 2;
            Assert.Empty(scene.Entities);
            // The first Step only adds the three entities and the second updates them, hence one
            // counted update.
            surface.Step();
            surface.Step();
            Assert.Equal(3, scene.Entities.Count);
            Assert.Equal(1, updates);
            // Both boxes cover (2, 2); the layer-2 box with frame 1 draws blue over the red
            // frame-0 box.
            Assert.Equal(Color.Blue, surface.Pixels()(2, 2));

            scene.RemoveEntity(top);
            // Removal is also deferred until the next Step.
            Assert.Equal(3, scene.Entities.Count);
            surface.Step();
            Assert.Equal(Color.Red, surface.Pixels()(2, 2));
            scene.RemoveAllEntities(e => e is Box);
            surface.Step();
            Assert.Same(counter, Assert.Single(scene.Entities));

            scene.Background = Color.Green;
            // Pixels redraws without a Step, so the new clear colour shows at once where no box
            // remains.
            Assert.Equal(Color.Green, surface.Pixels()(2, 2));
            scene.Background = Color.Yellow;
            scene.SkipClear = true;
            // With the clear cancelled, the yellow background is never painted.
            Assert.NotEqual(Color.Yellow, surface.Pixels()(2, 2));
        });

        [Fact]
        public void ClicksReachTheSceneInsideItsSurfaceAndTheEntityInsideItsSprite() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(16, 16);
            var box = (Box)surface.Scene.AddEntity(new Box { Position = new Point(4, 4) });
            surface.Step();
            // The box at (4, 4) spans 4 to 7, so (5, 5) hits it; (12, 12) misses it and reaches
            // only the scene; (20, 20) lies outside the 16-pixel surface and reaches nothing.
            surface.Step(Pointer(5, 5, primary: true));
            surface.Step(Pointer(12, 12, secondary: true));
            surface.Step(Pointer(20, 20, primary: true, secondary: true));
            Assert.Equal((1, 0), (box.Clicks, box.SecondaryClicks));
            // The scene logs both clicks, including the one the box also took.
            Assert.Equal(new[] { "primary {X:5 Y:5}", "secondary {X:12 Y:12}" }, surface.Scene.Clicks);

            var blocker = new ComponentWrapper<ActionComponent>(new ActionComponent(a => a.Pointer.PrimaryClickCancellable.Cancel()));
            surface.Scene.RemoveEntity(box);
            surface.Scene.AddEntity(blocker);
            // Re-adding the box after the blocker puts the blocker first, so its cancel runs
            // before the box sees the click.
            surface.Scene.AddEntity(box);
            surface.Step();
            surface.Step(Pointer(5, 5, primary: true));
            // The cancelled primary click reaches neither the box nor the scene.
            Assert.Equal(1, box.Clicks);
            Assert.Equal(2, surface.Scene.Clicks.Count);
        });

        [Fact]
        public void KeyClicksOnPressAndEveryHalfSecondHeld() => Run(game =>
        {
            var keyboard = new FedKeyboard();
            var key = keyboard.State[Keys.A];
            var clicks = "";
            keyboard.Down.Add(Keys.A);
            for (var i = 0; i < 10; i++)
            {
                keyboard.Update(TimeSpan.FromMilliseconds(100));
                clicks += key.HasClicked ? 1 : 0;
            }
            // Over ten 100 ms updates the key clicks on the press, at 500 ms of holding and at
            // 1000 ms.
            Assert.Equal("1000100001", clicks);

            keyboard.Down.Clear();
            keyboard.Update(TimeSpan.FromMilliseconds(100));
            Assert.False(key.IsPressed);
            // After release the key reports its previous state through WasPressed.
            Assert.True(key.WasPressed);
            keyboard.Down.Add(Keys.A);
            keyboard.Update(TimeSpan.FromMilliseconds(100));
            Assert.True(key.HasClicked);
            // Cancelling through ClickCancellable clears HasClicked for this update.
            key.ClickCancellable.Cancel();
            Assert.False(key.HasClicked);
        });

        [Fact]
        public void NavigateToDisposesTheSceneAndItsResources() => Run(game =>
        {
            // The non-generic surface gets the Default scene, TestScene.
            var surface = new DrawingSurface(8, 8);
            var first = Assert.IsType<TestScene>(surface.Scene);
            var box = (Box)first.AddEntity(new Box());
            var inner = (DrawingSurface)first.AddEntity(new DrawingSurface(2, 2));
            surface.Step();
            var other = surface.NavigateTo<OtherScene>();
            Assert.Same(other, surface.Scene);
            Assert.Same(surface, other.DrawingSurface);
            // Navigating disposes the old scene's entities, their textures and the render targets
            // of nested surfaces, and it empties the entity list.
            Assert.True(box.Disposed);
            Assert.True(box.SpriteComponent.Sprite.Texture.IsDisposed);
            Assert.True(inner.Target.IsDisposed);
            Assert.Empty(first.Entities);
        });

        [Fact]
        public void NestedSurfaceDrawsItsSceneAndMapsThePointer() => Run(game =>
        {
            var outer = new DrawingSurface<TestScene>(16, 16);
            var inner = (DrawingSurface<OtherScene>)outer.Scene.AddEntity(new DrawingSurface<OtherScene>(4, 4) { Position = new Point(8, 8) });
            outer.Step();
            var pixels = outer.Pixels();
            // The 4-pixel inner surface at (8, 8) covers 8 to 11 with OtherScene's blue clear; (7,
            // 7) keeps the outer black.
            Assert.Equal(Color.Blue, pixels(9, 9));
            Assert.Equal(Color.Black, pixels(7, 7));

            inner.Scene.EnableManipulation();
            outer.Step(Pointer(2, 2, primary: true));
            outer.Step(Pointer(9, 9, primary: true));
            // Only the click inside the inner surface arrives, shifted by its (8, 8) offset: (9,
            // 9) becomes (1, 1).
            Assert.Equal(new[] { "primary {X:1 Y:1}" }, inner.Scene.Clicks);

            // Translating by (-8, -8) draws the inner surface at 0 to 3 instead.
            inner.Transformations.Add(a => a.Translate(new Point(-8, -8)));
            pixels = outer.Pixels();
            Assert.Equal(Color.Blue, pixels(1, 1));
            Assert.Equal(Color.Black, pixels(9, 9));

            game.RootSurface.Scene.AddEntity(outer);
            game.RunOneFrame();
            // GetScenes lists the scenes from the root down through the nested surfaces.
            Assert.Equal(new Scene[] { game.RootSurface.Scene, outer.Scene, inner.Scene }, game.GetScenes());
            game.RootSurface.Scene.RemoveEntity(outer);
            game.RunOneFrame();
        });

        [Fact]
        public void PointerMathUndoesShiftScaleAndRotation()
        {
            PointerControlCopy Map(int x, int y, Rectangle destination, float rotation = 0f)
            {
                // SourceRectangle is 4 by 4, so the size of the destination sets the scale the
                // pointer offset is divided by.
                var args = new SpriteDrawEventArgs(null) { DestinationRectangle = destination, SourceRectangle = new Rectangle(0, 0, 4, 4) };
                if (rotation != 0f)
                    args.Rotate(rotation, new Vector2(0.5f));
                return Pointer(x, y).Apply(args);
            }

            // Unscaled: (11, 12) minus the (10, 10) corner is (1, 2).
            Assert.Equal(new Point(1, 2), Map(11, 12, new Rectangle(10, 10, 4, 4)).Position);
            // An 8-pixel destination for 4 source pixels halves the offset: (4, 6) becomes (2, 3).
            Assert.Equal(new Point(2, 3), Map(14, 16, new Rectangle(10, 10, 8, 8)).Position);
            // This case also undoes the PiOver4 rotation around the centre origin that Rotate
            // sets.
            Assert.Equal(new Point(4, 1), Map(14, 13, new Rectangle(10, 10, 4, 4), MathHelper.PiOver4).Position);
        }

        [Fact]
        public void ResourcesLoadOncePerFileAndType() => Run(game =>
        {
            var resources = ServiceLocator.ResourceManager;
            resources.Add(ResourceTypes.Sprite, Box.Sheet);
            var sprite = resources.Get<Sprite>("sheet.png");
            // Adding an already loaded definition again keeps the cached sprite.
            resources.Add(ResourceTypes.Sprite, Box.Sheet);
            resources.Add(nameof(PinnedSprite), Box.Sheet);
            Assert.Same(sprite, resources.Get(ResourceTypes.Sprite, "sheet.png"));
            // PinnedSprite is cached separately by type, so the same file gives another instance.
            Assert.NotSame(sprite, resources.Get<PinnedSprite>("sheet.png"));
            // The 11 pixels fit the Sheet layout: a 1-pixel margin, a 4-pixel frame, 1 pixel of
            // spacing, another frame and a 1-pixel margin.
            Assert.Equal(11, sprite.Texture.Width);
            var registry = ServiceLocator.ResourceRegistry;
            Assert.Equal(new[] { typeof(Sprite), typeof(Font), typeof(Music), typeof(Sfx) },
                new[] { ResourceTypes.Sprite, ResourceTypes.Font, ResourceTypes.Music, ResourceTypes.Sfx }.Select(n => registry.GetType(n).AsType()));
        });

        [Fact]
        public void ClearKeepsPermanentResourcesAndUnknownsRaise() => Run(game =>
        {
            var resources = ServiceLocator.ResourceManager;
            resources.Add(ResourceTypes.Sprite, Box.Sheet);
            resources.Add(nameof(PinnedSprite), Box.Sheet);
            var sprite = resources.Get<Sprite>("sheet.png");
            var pinned = resources.Get<PinnedSprite>("sheet.png");
            // Clear disposes cached resources except those marked Permanent, which stay cached.
            resources.Clear();
            Assert.True(sprite.Texture.IsDisposed);
            Assert.Same(pinned, resources.Get<PinnedSprite>("sheet.png"));
            Assert.False(pinned.Texture.IsDisposed);
            // After Clear the plain sprite name is no longer registered, so Get throws.
            Assert.Throws<UnknownResourceNameException>(() => resources.Get<Sprite>("sheet.png"));
            // Shader is not a registered resource type name.
            Assert.Throws<UnknownResourceTypeException>(() => resources.Add("Shader", Box.Sheet));
            Assert.Throws<FileNotFoundException>(() => ServiceLocator.ResourceLoader.GetStream("missing.png"));
        });

        [Fact]
        public void EntityDrawsItsSpriteFrame() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(12, 12);
            var box = (Box)surface.Scene.AddEntity(new Box { Position = new Point(2, 2), Frame = new Point(1, 0) });
            surface.Scene.AddEntity(new ComponentWrapper<SpriteComponent>(new SpriteComponent(Box.Sheet)) { Position = new Point(8, 8) });
            surface.Step();
            var pixels = surface.Pixels();
            Assert.Equal(Color.Blue, pixels(2, 2));
            // Frame 1 is blue and spans 2 to 5 from position (2, 2); (6, 6) is past its 4-pixel
            // size.
            Assert.Equal(Color.Blue, pixels(5, 5));
            Assert.Equal(Color.Black, pixels(6, 6));
            Assert.Equal(Color.Red, pixels(8, 8));
            Assert.True(box.Contains(new Point(4, 4)));
            Assert.False(box.Contains(new Point(7, 7)));
            // The centre is the position plus half the 4-pixel size: 2 + 2 = 4 on each axis.
            Assert.Equal(new Point(4, 4), box.GetCenter());

            box.Color = new Color(0, 0, 128);
            // Color tints the sprite: blue multiplied by (0, 0, 128) gives (0, 0, 128).
            Assert.Equal(new Color(0, 0, 128), surface.Pixels()(2, 2));
            box.Color = Color.White;
            box.Visibility = false;
            Assert.Equal(Color.Black, surface.Pixels()(2, 2));
        });

        [Fact]
        public void TransformationsMoveScaleFadeAndRotateTheDrawing() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(12, 12);
            var box = (Box)surface.Scene.AddEntity(new Box { Position = new Point(2, 2) });
            surface.Step();
            // Transformations apply while drawing, so Pixels shows them without a Step.
            box.Transformations.Add(a => a.Translate(new Point(4, 4)).Opacity(0.5f));
            var pixels = surface.Pixels();
            Assert.Equal(Color.Black, pixels(2, 2));
            // The red frame-0 box, moved by 4 pixels and half opaque over black, gives a red
            // channel near 128.
            Assert.InRange(pixels(6, 6).R, 120, 135);

            var args = new SpriteDrawEventArgs(null) { DestinationRectangle = new Rectangle(0, 0, 8, 8), SourceRectangle = new Rectangle(0, 0, 8, 8) };
            args.Scale(0.5f);
            // Scale keeps the centre: half of 8 is 4, inset by 2 on each side.
            Assert.Equal(new Rectangle(2, 2, 4, 4), args.DestinationRectangle);
            args.Rotate(1f, new Vector2(0.5f));
            // The 0.5 origin is relative to the 8-pixel source, which gives (4, 4), and the
            // destination corner moves by that origin from (2, 2) to (6, 6).
            Assert.Equal((new Vector2(4), new Rectangle(6, 6, 4, 4), 1f), (args.Origin, args.DestinationRectangle, args.Rotation));
        });

        [Fact]
        public void FramedAnimationKeepsEachFrameForItsDelay() => Run(game =>
        {
            var animation = new AnimationComponent.FramedAnimation(new[]
            {
                new AnimationComponent.AnimationFrame(0, 0, 50),
                new AnimationComponent.AnimationFrame(1, 0, 50),
                new AnimationComponent.AnimationFrame(2, 0, 50)
            }, false);
            var (box, frames, completed) = Animate(animation, 15);
            // Each 50 ms frame lasts five 10 ms steps, and the completion event fires once.
            Assert.Equal(("000001111122222", 1), (frames, completed));
            Assert.False(box.AnimationComponent.IsRunning);
            // Starting the same animation object again replays it from frame 0.
            Assert.Equal("000001111122222", Animate(animation, 15).frames);
        });

        [Fact]
        public void LoopedAndRuleAnimationsRepeatTheirFrames() => Run(game =>
        {
            var looped = Animate(AnimationComponent.FramedAnimation.GenerateRange(new Range(0, 2), 0, 20, true), 10);
            // Frames 0 and 1 alternate every two steps, and a looped animation never completes.
            Assert.Equal(("0011001100", 0), (looped.frames, looped.completed));
            var rule = new AnimationComponent.RuleAnimation(Point.Zero, (frame, time) => time.TotalMilliseconds >= 20 ? new Point(frame.X + 1, 0) : (Point?)null);
            // The rule returns the next frame once its time reaches 20 ms and null otherwise, so
            // each frame holds for two steps.
            Assert.Equal("001122", Animate(rule, 6).frames);
        });

        [Fact]
        public void TextEntityDrawsGlyphsWithTheirWidthsAndLineBreaks() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(8, 8);
            var label = (Label)surface.Scene.AddEntity(new Label { Text = "ab\rb", Position = new Point(1, 1) });
            surface.Step();
            var pixels = surface.Pixels();
            Assert.Equal(Color.Red, pixels(1, 1));
            Assert.Equal(Color.Black, pixels(3, 1));
            // Glyph a advances 3 pixels although it is drawn 2 wide, which leaves (3, 1) black; b
            // starts at 4.
            Assert.Equal(Color.Lime, pixels(4, 1));
            // The carriage return starts a new line one glyph height, 2 pixels, lower.
            Assert.Equal(Color.Lime, pixels(1, 3));
            Assert.Equal((7, 2), (label.Width, label.Height));
            Assert.Equal(8, label.Component.Font.MeasureText("a b"));
            Assert.Equal(8, label.Component.Font.MeasureText("a\r\n b"));

            surface.Scene.AddEntity(new SpacedLabel { Text = "abc", Position = new Point(0, 5) });
            surface.Step();
            pixels = surface.Pixels();
            Assert.Equal((Color.Red, Color.Blue, Color.Red), (pixels(0, 5), pixels(2, 5), pixels(4, 5)));
        });

        [Fact]
        public void MusicLoopsAndMuteReachesSoundsInEveryScene() => Run(game =>
        {
            var inner = new DrawingSurface<OtherScene>(4, 4);
            var music = (MusicEntity)inner.Scene.AddEntity(new MusicEntity());
            var sfx = (ComponentWrapper<SfxComponent>)inner.Scene.AddEntity(new ComponentWrapper<SfxComponent>(new SfxComponent("tone.wav")));
            game.RootSurface.Scene.AddEntity(inner);
            music.Play("tone.wav");
            sfx.Component.Play();
            game.RunOneFrame();
            game.RunOneFrame();
            var musicSound = Sound(music.Components.Single());
            Assert.True(musicSound.IsLooped);
            Assert.False(Sound(sfx.Component).IsLooped);
            // Mute is static, so the finally block resets it for the later tests that share this
            // game.
            try
            {
                MusicComponent.Mute = true;
                SfxComponent.Mute = true;
                // Muting reaches the sounds of a scene nested inside the root scene.
                Assert.Equal((0f, 0f), (musicSound.Volume, Sound(sfx.Component).Volume));
                MusicComponent.Mute = false;
                Assert.Equal(1f, musicSound.Volume);
            }
            finally
            {
                MusicComponent.Mute = SfxComponent.Mute = false;
                game.RootSurface.Scene.RemoveEntity(inner);
                game.RunOneFrame();
                music.Dispose();
            }
        });

        [Fact]
        public void SoundSettingsClampToTheirRanges() => Run(game =>
        {
            var music = new MusicEntity();
            music.Play("tone.wav");
            music.Pitch = 2f;
            music.Pan = -2f;
            music.Volume = -1f;
            // Pitch and pan are clamped to -1..1 and volume to 0..1.
            Assert.Equal((1f, -1f, 0f), (music.Pitch, music.Pan, music.Volume));
            // The clamped volume also reaches the underlying sound instance.
            Assert.Equal(0f, Sound(music.Components.Single()).Volume);
            var sfx = new SfxComponent("tone.wav") { Volume = 3f, Pitch = -3f, Pan = 3f };
            Assert.Equal((1f, -1f, 1f), (sfx.Volume, sfx.Pitch, sfx.Pan));
            music.Dispose();
        });

        [Fact]
        public void CameraShiftsTheAttachedEntity() => Run(game =>
        {
            var surface = new DrawingSurface<TestScene>(8, 8);
            var box = (Box)surface.Scene.AddEntity(new Box { Position = new Point(4, 4) });
            var camera = (CameraEntity)surface.Scene.AddEntity(new CameraEntity { Position = new Point(3, 2) });
            camera.AttachTo(box);
            surface.Step();
            var pixels = surface.Pixels();
            // The camera at (3, 2) shifts the box at (4, 4) so it draws from (1, 2); (5, 6) is
            // past its 4-pixel extent.
            Assert.Equal(Color.Red, pixels(1, 2));
            Assert.Equal(Color.Black, pixels(5, 6));
        });

        /// <summary>
        /// Drives an animation on a fresh box: one Step adds the box, each further 10 ms Step
        /// appends Frame.X, and completion events are counted.
        /// </summary>
        private static (Box box, string frames, int completed) Animate(AnimationComponent.Animation animation, int steps)
        {
            var surface = new DrawingSurface<TestScene>(4, 4);
            var box = (Box)surface.Scene.AddEntity(new Box());
            surface.Step();
            var count = 0;
            box.AnimationComponent.AnimationCompleted += (s, e) => count++;
            box.AnimationComponent.StartAnimation(animation);
            var frames = "";
            for (var i = 0; i < steps; i++)
            {
                surface.Step();
                frames += box.Frame.X;
            }
            return (box, frames, count);
        }

        private static SoundEffectInstance Sound(Component component)
            => (SoundEffectInstance)component.GetType().GetField("_instance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component);
    }
}
