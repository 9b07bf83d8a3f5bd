/*
 * Runs a game whose default scene holds a tiled map, an animated hero that counts its clicks, a
 * counter showing that count, a camera attached to the hero, a nested surface and music. Each
 * update copies the click count into the counter, pans the camera with the arrow keys and, on an
 * Enter click, moves the root surface to the inner scene.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using MonoGame.FourEngine;
using MonoGame.FourEngine.Attributes;
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Entities;
using MonoGame.FourEngine.Resources;
using MonoGame.FourEngine.Tiled;

namespace Example
{
    public static class Program
    {
        public static void Main()
            => EntryPoint.Run<ExampleScene, Map>(g =>
            {
                g.Resolution = new Point(320, 240);
                g.TargetFps = 60;
            });
    }

    /// <summary>
    /// Default marks this as the scene the game shows first, as the tests expect of their own
    /// Default scene.
    /// </summary>
    [Default]
    public class ExampleScene : Scene
    {
        private readonly Hero _hero = new Hero { Position = new Point(96, 96) };
        private readonly Counter _counter = new Counter { Position = new Point(8, 8), Text = "0" };
        private readonly CameraEntity _camera = new CameraEntity();

        public ExampleScene()
        {
            this.AddMap(new Map("map.tmx"));
            AddEntity(_hero);
            AddEntity(_counter);
            // Layer 1 draws the hero and the counter above the map tiles, which stay on layer 0
            // when AddMap is given no layer.
            _hero.SpriteComponent.Layer = _counter.Component.Layer = 1;
            AddEntity(_camera);
            _camera.AttachTo(_hero);
            AddEntity(new DrawingSurface<InnerScene>(64, 48) { Position = new Point(248, 8) });
            ((MusicEntity)AddEntity(new MusicEntity())).Play("tone.wav");
        }

        public override void OnUpdate(UpdateEventArgs args)
        {
            base.OnUpdate(args);
            _counter.Text = _hero.Clicks.ToString();
            var keys = args.Keyboard.State;
            // Each axis is 1, 0 or -1: Left alone gives X = 1, Right alone gives -1, and both held
            // cancel to 0; Up and Down do the same for Y.
            var step = new Point((keys[Keys.Left].IsPressed ? 1 : 0) - (keys[Keys.Right].IsPressed ? 1 : 0),
                                 (keys[Keys.Up].IsPressed ? 1 : 0) - (keys[Keys.Down].IsPressed ? 1 : 0));
            _camera.Position += step;
            if (keys[Keys.Enter].HasClicked)
                FourEngineGame.Current.RootSurface.NavigateTo<InnerScene>();
        }
    }

    public class InnerScene : Scene
    {
        public override void OnClear(ClearEventArgs args) => args.Color = Color.CornflowerBlue;
    }

    public class Hero : BasicEntity
    {
        private readonly SfxComponent _sfx = new SfxComponent("tone.wav");

        public Hero()
        {
            Components.Add(_sfx);
            // Range(0, 2) yields frames 0 and 1 on row 0, 300 ms each, looping.
            AnimationComponent.StartAnimation(AnimationComponent.FramedAnimation.GenerateRange(new Range(0, 2), 0, 300, true));
        }

        public int Clicks { get; private set; }

        protected override SpriteDefinition SpriteDefinition => new SpriteDefinition { FileName = "hero.png", Size = new Point(32, 32) };

        public override void OnPrimaryClick(ClickedEventArgs args)
        {
            Clicks++;
            _sfx.Play();
        }
    }

    public class Coin : BasicEntity
    {
        public int Value
        {
            get => Frame.X;
            // Value selects the column on row 0, so Value = 2 shows frame (2, 0); reading it
            // returns Frame.X.
            set => Frame = new Point(value, 0);
        }

        protected override SpriteDefinition SpriteDefinition => new SpriteDefinition { FileName = "coin.png", Size = new Point(16, 16) };
    }

    public class Counter : TextEntity
    {
        /// <summary>
        /// Glyphs are 8 by 8 but each advances 9 pixels, because the WidthMap key is the advance
        /// width for every character in its string.
        /// </summary>
        protected override FontDefinition FontDefinition => new FontDefinition
        {
            FileName = "font.png",
            Size = new Point(8, 8),
            Alphabet = "0123456789_",
            WidthMap = new Dictionary<int, string> { [9] = "0123456789_" }
        };
    }
}
