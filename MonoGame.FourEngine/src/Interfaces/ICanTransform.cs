/*
 * Exposes a changeable collection of sprite draw handlers used as transformations.
 */
using System.Collections.Generic;

namespace MonoGame.FourEngine.Interfaces
{
    public interface ICanTransform
    {
        ICollection<SpriteDrawHandler> Transformations { get; }
    }
}
