/*
 * Event argument types shared by the engine: generic holders for a sender and one or two values, a
 * cancelable variant, click data passed to scenes, and sprite draw parameters with chainable
 * helpers that move, rotate, fade and scale the drawn sprite.
 */
using System;
using MonoGame.FourEngine.Services;

namespace MonoGame.FourEngine
{
    public class BasicEventArgs<T> : EventArgs
    {
        public virtual object Sender { get; protected set; }
        public virtual T Argument { get; protected set; }

        public BasicEventArgs(object sender, T argument)
        {
            Sender = sender;
            Argument = argument;
        }
    }

    public class BasicEventArgs<T1, T2> : EventArgs
    {
        public virtual object Sender { get; protected set; }
        public virtual T1 Argument1 { get; protected set; }
        public virtual T2 Argument2 { get; protected set; }

        public BasicEventArgs(object sender, T1 argument1, T2 argument2)
        {
            Sender = sender;
            Argument1 = argument1;
            Argument2 = argument2;
        }
    }

    public class CancelableEventArgs : BasicEventArgs<bool>
    {
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Argument is redirected to IsCanceled, so the base constructor's assignment of argument
        /// sets the initial cancel state, and Cancel and Reset show through Argument.
        /// </summary>
        public override bool Argument
        {
            get => IsCanceled;
            protected set => IsCanceled = value;
        }

        public CancelableEventArgs(object sender, bool argument = false)
            : base(sender, argument)
        {
        }

        public void Cancel()
            => IsCanceled = true;

        public void Reset()
            => IsCanceled = false;
    }

    public class ClickedEventArgs : EventArgs
    {
        public Scene Scene { get; set; }
        public IPointerControl Pointer { get; set; }

        public ClickedEventArgs(Scene scene, IPointerControl pointer)
        {
            Scene = scene;
            Pointer = pointer;
        }
    }

    public class SpriteDrawEventArgs : EventArgs
    {
        public object Sender { get; protected set; }

        public Microsoft.Xna.Framework.Rectangle DestinationRectangle { get; set; }
        public Microsoft.Xna.Framework.Rectangle SourceRectangle { get; set; }
        public Microsoft.Xna.Framework.Color Color { get; set; }
        public float Rotation { get; set; }
        public Microsoft.Xna.Framework.Vector2 Origin { get; set; }
        public Microsoft.Xna.Framework.Graphics.SpriteEffects SpriteEffects { get; set; }

        public SpriteDrawEventArgs(object sender)
        {
            Sender = sender;
        }

        /// <summary>
        /// center is a fraction of the source size; e.g. (0.5, 0.5) on a 32x16 source puts Origin
        /// at (16, 8), and the destination moves by the same amount so an unscaled sprite turns
        /// about that point without shifting.
        /// </summary>
        public SpriteDrawEventArgs Rotate(float value, Microsoft.Xna.Framework.Vector2 center)
        {
            Origin = new Microsoft.Xna.Framework.Vector2(SourceRectangle.Width, SourceRectangle.Height) * center;
            DestinationRectangle = new Microsoft.Xna.Framework.Rectangle(DestinationRectangle.Location + Origin.ToPoint(), DestinationRectangle.Size);
            Rotation = value;
            return this;
        }

        public SpriteDrawEventArgs Translate(Microsoft.Xna.Framework.Point value)
        {
            // Moves the destination without changing its size.
            DestinationRectangle = new Microsoft.Xna.Framework.Rectangle(DestinationRectangle.Location + value, DestinationRectangle.Size);
            return this;
        }

        public SpriteDrawEventArgs Opacity(float value)
        {
            // Multiplies all four channels, alpha included; e.g. 0.5 halves each.
            Color *= value;
            return this;
        }

        /// <summary>
        /// value is the scale factor, the center stays fixed, and the method returns nothing, so it
        /// ends a chain. Halves use integer division and Inflate truncates to whole pixels; e.g.
        /// 100x40 at 0.5 gives Inflate(-25, -10) and a 50x20 rectangle.
        /// </summary>
        public void Scale(float value)
        {
            var rect = DestinationRectangle;
            value = 1f - value;
            rect.Inflate(-(rect.Width / 2) * value, -(rect.Height / 2) * value);
            DestinationRectangle = rect;
        }
    }
}
