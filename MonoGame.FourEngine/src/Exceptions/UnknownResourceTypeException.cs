/*
 * Exception thrown when a resource type name is not in the registry's table.
 */
using System;

namespace MonoGame.FourEngine.Exceptions
{
    internal class UnknownResourceTypeException : Exception
    {
        public UnknownResourceTypeException(string typeName) : base($"Resource type [{typeName}] not found!")
        {
        }
    }
}
