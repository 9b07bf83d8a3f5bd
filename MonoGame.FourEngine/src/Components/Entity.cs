/*
 * Holds components for a scene, which calls OnAttach when the entity is queued for adding and
 * OnDetach when it is queued for removal; the finalizer calls Dispose only if it has not already
 * run.
 */
using System;
using System.Collections.Generic;

namespace MonoGame.FourEngine
{
    public class Entity : IDisposable
    {
        private IList<Component> _components;
        private bool _disposed;

        public virtual IList<Component> Components => _components ?? (_components = new List<Component>());

        public virtual void OnAttach(Scene scene)
        {

        }

        public virtual void OnDetach(Scene scene)
        {

        }

        public virtual void Dispose()
        {
            _disposed = true;
        }

        ~Entity()
        {
            if (!_disposed)
                Dispose();
        }
    }
}
