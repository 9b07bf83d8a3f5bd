/*
 * Exception whose message names the type that has no implementation.
 */
using System;

namespace MonoGame.FourEngine.Exceptions
{
    internal class ImplementationNotFoundException : Exception
    {
        public ImplementationNotFoundException(Type type) : base($"Implementation type for [{type.Name}] not found!")
        {
        }
    }
}
