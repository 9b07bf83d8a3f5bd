/*
 * Declares a marker attribute with no data; every service interface in this document carries it.
 */
using System;

namespace MonoGame.FourEngine.Attributes
{
    public class ServiceAttribute : Attribute { }
}
