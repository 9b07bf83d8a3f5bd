/*
 * A disposable resource with a flag that marks it as permanent.
 */
using System;

namespace MonoGame.FourEngine.Resources
{
    public interface IResource : IDisposable
    {
        bool Permanent { get; }
    }
}
