/*
 * Service that maps a resource type name to reflection type information.
 */
using MonoGame.FourEngine.Attributes;
using System.Reflection;

namespace MonoGame.FourEngine.Services
{
    [Service]
    public interface IResourceRegistry
    {
        TypeInfo GetType(string type);
    }
}
