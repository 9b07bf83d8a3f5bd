/*
 * Declares a marker attribute that carries no data and takes no arguments.
 */
using System;

namespace MonoGame.FourEngine.Attributes
{
    public class DefaultAttribute : Attribute { }
}
