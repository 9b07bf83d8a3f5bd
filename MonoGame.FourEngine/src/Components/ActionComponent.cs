/*
 * Runs a caller-supplied delegate on every update tick after the base update, so an entity can
 * hook per-frame logic without writing its own component.
 */
using System;

namespace MonoGame.FourEngine.Components
{
    public class ActionComponent : Component
    {
        private readonly Action<UpdateEventArgs> _action;

        public ActionComponent(Action<UpdateEventArgs> action)
        {
            _action = action;
        }

        public override void OnUpdate(UpdateEventArgs args)
        {
            base.OnUpdate(args);
            _action?.Invoke(args);
        }
    }
}
