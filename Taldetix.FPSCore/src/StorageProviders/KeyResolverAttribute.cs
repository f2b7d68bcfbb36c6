/*
 * Names the IStorageKeyResolver type that CacheKeyResolver registers for the provider class
 * carrying this attribute.
 */
using System;

namespace Taldetix.FPSCore.Classes.StorageProviders
{
    [AttributeUsage(AttributeTargets.Class)]
    public class KeyResolverAttribute : Attribute
    {
        public KeyResolverAttribute(Type resolverType)
        {
            ResolverType = resolverType;
        }

        public Type ResolverType { get; }
    }
}
