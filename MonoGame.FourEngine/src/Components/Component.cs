/*
 * Base unit of per-frame behavior: a scene calls OnUpdate on every update and OnDraw in ascending
 * Layer order.
 */
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine
{
    public class Component
    {
        public Point Position { get; set; }

        public int Layer { get; set; }

        public virtual void OnUpdate(UpdateEventArgs args)
        {
        }

        public virtual void OnDraw(DrawEventArgs args)
        {
        }
    }
}
