/*
 * Registry that maps each public type marked with the Service attribute to a concrete
 * implementation found by scanning the given assemblies, and creates instances by reflection. Init
 * must run before any lookup; FourEngineGame's constructor calls it. Resolve and its overloads
 * create a new instance on every call, while the named properties cache one instance per service
 * type through LazyResolver. Types also exposes public types by simple name, which drawing
 * surfaces use to find scenes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using MonoGame.FourEngine.Attributes;
using MonoGame.FourEngine.Extensions;
using MonoGame.FourEngine.Services;

namespace MonoGame.FourEngine
{
    public static class ServiceLocator
    {
        /// <summary>
        /// Keyed by simple type name, so two services with the same name in different namespaces
        /// collide and Add throws.
        /// </summary>
        private static Dictionary<string, TypeInfo> _reg;

        public static IReadOnlyCollection<Assembly> Assemblies { get; private set; }
        public static IReadOnlyDictionary<string, TypeInfo> Types { get; private set; }


        public static IKeyboardControl KeyboardControl => LazyResolver<IKeyboardControl>.Resolve();
        public static IPointerControl PointerControl => LazyResolver<IPointerControl>.Resolve();
        public static IResourceLoader ResourceLoader => LazyResolver<IResourceLoader>.Resolve();
        public static IResourceManager ResourceManager => LazyResolver<IResourceManager>.Resolve();
        public static IResourceRegistry ResourceRegistry => LazyResolver<IResourceRegistry>.Resolve();
        public static ISpriteBatchFactory SpriteBatchFactory => LazyResolver<ISpriteBatchFactory>.Resolve();

        public static void Init(params Assembly[] assemblies)
        {
            Assemblies = new ReadOnlyCollection<Assembly>(assemblies);
            var types = assemblies.Select(a => a.DefinedTypes).ToList();
            // Only public types can be services or appear in Types, but implementations are
            // searched among all defined types, non-public ones included.
            var publicTypes = types.SelectMany(a => a).Where(t => t.IsPublic).ToList();
            var services = publicTypes.Where(t => t.HasAttribute<Attributes.ServiceAttribute>()).ToList();
            var serviceToType = new Dictionary<string, TypeInfo>();

            foreach (var service in services)
            {
                TypeInfo impl = null;
                // Assemblies are searched in the order given; the first one holding any concrete
                // implementation wins, and inside it a type marked Default comes first because
                // true sorts before false in descending order.
                foreach (var assemblyTypes in types)
                {
                    impl = assemblyTypes.Where(t => service.IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                        .OrderByDescending(t => t.HasAttribute<DefaultAttribute>())
                        .FirstOrDefault();
                    if (impl != null) break;
                }

                if (impl != null)
                {
                    serviceToType.Add(service.Name, impl);
                }
                else
                {
                    // A service with no concrete implementation in any assembly stops Init with an
                    // exception, and the registry stays as it was before.
                    throw new NotImplementedException($"Service [{service.Name}] has no implementation.");
                }
            }

            _reg = serviceToType;
            // When several public types share a simple name, the first in assembly order is kept.
            Types = new ReadOnlyDictionary<string, TypeInfo>(publicTypes.GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First()));
        }

        /// <summary>
        /// Looks up by the simple name of T and needs a public parameterless constructor on the
        /// implementation; a name that is not registered throws KeyNotFoundException.
        /// </summary>
        public static T Resolve<T>()
        {
            return (T)Activator.CreateInstance(_reg[typeof(T).Name].AsType());
        }

        public static object Resolve(string typeName)
        {
            return Activator.CreateInstance(_reg[typeName].AsType());
        }

        public static object Resolve(Type type)
        {
            return Resolve(type.Name);
        }

        /// <summary>
        /// Each closed generic type has its own static field, giving one cached instance per
        /// service type for the whole process; calling Init again does not reset these caches.
        /// </summary>
        private static class LazyResolver<T> where T : class
        {
            private static T _impl;

            public static T Resolve()
            {
                return _impl ?? (_impl = ServiceLocator.Resolve<T>());
            }
        }
    }
}
