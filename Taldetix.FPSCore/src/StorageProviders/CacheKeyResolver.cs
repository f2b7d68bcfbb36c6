/*
 * Maps cache keys to storage names and cache policies through a list of key resolvers. On first
 * use the static constructor scans this assembly for concrete IStorageFileProvider types and
 * registers the resolver named in each one's KeyResolver attribute, creating one instance per
 * resolver type. A lookup picks the first registered resolver whose CanResolve accepts the key, so
 * registration order decides which resolver wins when several accept it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FPSBase.Interfaces;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    public class CacheKeyResolver
    {
        private static readonly List<IStorageKeyResolver> _resolvers;

        static CacheKeyResolver()
        {
            _resolvers = new List<IStorageKeyResolver>();
            Initialize();
        }

        public static void Initialize()
        {
            lock (_resolvers)
            {
                Type providerInterface = typeof(IStorageFileProvider);
                foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
                {
                    if (providerInterface.IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        RegisterResolverFor(type);
                    }
                }
            }
        }

        /// <summary>
        /// Throws for a provider class without the attribute, so during Initialize any such
        /// concrete provider makes initialization fail.
        /// </summary>
        public static void RegisterResolverFor(Type type)
        {
            KeyResolverAttribute attribute = type.GetCustomAttributes<KeyResolverAttribute>().FirstOrDefault();
            if (attribute == null)
            {
                throw new InvalidOperationException(string.Format("Type {0} has no StorageKeyResolver attribute specified.", type.Name));
            }
            RegisterResolver(attribute.ResolverType);
        }

        /// <summary>
        /// Skips a resolver type that is already registered, so several providers naming the same
        /// resolver share one instance. The type needs a public parameterless constructor for
        /// Activator.CreateInstance.
        /// </summary>
        public static void RegisterResolver(Type resolverType)
        {
            if (!_resolvers.Any(x => x.GetType() == resolverType))
            {
                _resolvers.Add((IStorageKeyResolver)Activator.CreateInstance(resolverType));
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no resolver accepts the key.
        /// </summary>
        public static string GetStorageKeyFor(string cacheKey)
        {
            return _resolvers.First(x => x.CanResolve(cacheKey)).ResolveStorage(cacheKey);
        }

        public static string GetCachePolicyFor(string cacheKey)
        {
            IStorageKeyResolver resolver = _resolvers.First(x => x.CanResolve(cacheKey));
            string storage = resolver.ResolveStorage(cacheKey);
            return resolver.FetchCachePolicy(storage);
        }
    }

    /// <summary>
    /// Accepts every key, but both lookups throw NotSupportedException.
    /// </summary>
    public class DefaultStorageKeyResolver : IStorageKeyResolver
    {
        public bool CanResolve(string key)
        {
            return true;
        }

        public string ResolveStorage(string key)
        {
            throw new NotSupportedException();
        }

        public string FetchCachePolicy(string storage)
        {
            throw new NotSupportedException();
        }
    }
}
