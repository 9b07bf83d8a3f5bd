/*
 * Exception thrown when a file name is missing from its resource type's table.
 */
using System;

namespace MonoGame.FourEngine.Exceptions
{
    internal class UnknownResourceNameException : Exception
    {
        public UnknownResourceNameException(string typeName) : base($"Resource name [{typeName}] not found!")
        {
        }
    }
}
