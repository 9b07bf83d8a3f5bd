/*
 * Caches loaded resources in two levels, first by type name and then by file name. Add looks up
 * the type in the registry and builds an instance through its one-argument constructor, which
 * receives the definition. Get returns the cached instance or throws UnknownResourceNameException.
 * Clear removes and disposes every non-permanent resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MonoGame.FourEngine.Resources;
using MonoGame.FourEngine.Exceptions;

namespace MonoGame.FourEngine.Services
{
    public class BasicResourceManager : IResourceManager
    {
        private Dictionary<string, Dictionary<string, IResource>> _dict = new Dictionary<string, Dictionary<string, IResource>>();

        /// <summary>
        /// Looks up under typeof(T).Name, so it finds only entries added under that same simple
        /// name.
        /// </summary>
        public T Get<T>(string fileName) where T : IResource => (T)Get(typeof(T).Name, fileName);

        public IResource Get(string typeName, string fileName)
        {
            var typeDict = GetTypeDict(typeName);
            // An unknown type name gets an empty table here, so it fails with a name exception,
            // not a type exception.
            if (!typeDict.ContainsKey(fileName))
                throw new UnknownResourceNameException(fileName);

            return typeDict[fileName];
        }

        public void Add(string typeName, IResourceDefinition arg)
        {
            var typeDict = GetTypeDict(typeName);
            // A file already loaded for this type is kept, and the new definition is ignored.
            if (typeDict.ContainsKey(arg.FileName))
                return;
            
            var type = ServiceLocator.ResourceRegistry.GetType(typeName);
            // The resource type needs a public constructor whose parameter accepts this
            // definition, such as Sprite with a SpriteDefinition; otherwise Activator throws
            // MissingMethodException.
            var inst = (IResource)Activator.CreateInstance(type.AsType(), arg);
            typeDict[arg.FileName] = inst;
        }
        
        public void Clear()
        {
            foreach (var typeDict in _dict.Values)
            {
                // Iterates over a snapshot because removing from a dictionary while enumerating it
                // throws.
                foreach (var pair in typeDict.ToDictionary(x => x.Key, x => x.Value))
                {
                    if (!pair.Value.Permanent)
                    {
                        typeDict.Remove(pair.Key);
                        pair.Value.Dispose();
                    }
                }
            }

            // Forces a blocking collection after the disposals.
            GC.Collect(int.MaxValue, GCCollectionMode.Forced, true);
        }

        private Dictionary<string, IResource> GetTypeDict(string type)
        {
            if (!_dict.ContainsKey(type))
                _dict.Add(type, new Dictionary<string, IResource>());

            return _dict[type];
        }
    }   
}
