/*
 * Keyboard service that is updated with the elapsed time and exposes a map from each key to its
 * state.
 */
using MonoGame.FourEngine.Attributes;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using System;
 
namespace MonoGame.FourEngine.Services
{
    [Service]
    public interface IKeyboardControl
    {
        void Update(TimeSpan deltaTime);
 
        IReadOnlyDictionary<Keys, KeyState> State { get; }
    }
}
