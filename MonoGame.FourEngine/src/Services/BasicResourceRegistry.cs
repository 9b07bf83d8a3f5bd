/*
 * Maps resource type names to their types. On the first GetType call it builds, and then reuses, a
 * filtered copy of ServiceLocator.Types that holds only IResource implementations. Later changes
 * to ServiceLocator.Types are not seen, and unknown names throw UnknownResourceTypeException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MonoGame.FourEngine.Resources;
using MonoGame.FourEngine.Exceptions;

namespace MonoGame.FourEngine.Services
{
    public class BasicResourceRegistry : IResourceRegistry
    {
        private Dictionary<string, TypeInfo> _dict;

        public TypeInfo GetType(string type)
        {
            var d = _dict ?? (_dict = CreateDict());
            if (!d.ContainsKey(type))
                throw new UnknownResourceTypeException(type);
            
            return d[type];
        }

        private Dictionary<string, TypeInfo> CreateDict() => ServiceLocator.Types.Where(p => typeof(IResource).GetTypeInfo().IsAssignableFrom(p.Value))
                                                                                .ToDictionary(p => p.Key, p => p.Value);
    }
}
