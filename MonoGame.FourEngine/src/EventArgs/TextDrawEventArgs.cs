/*
 * Holds the text, position and color for one text draw, together with the object that raised it.
 */
using System;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine
{
    public class TextDrawEventArgs : EventArgs
    {
        public object Sender { get; protected set; }
        public string Text { get; set; }
        public Point Position { get; set; }
        public Color Color { get; set; }

        public TextDrawEventArgs(object sender)
        {
            this.Sender = sender;
        }
    }
}
