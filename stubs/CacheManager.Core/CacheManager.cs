// Stand-in for the NuGet package CacheManager.Core (not served here): the in-memory cache
// (ICacheManager<T>, CacheFactory.Build with WithDictionaryHandle) as the project calls it.
// The namespaces CacheManager.Core.Logging/.Internal/.Configuration are not provided: no type from them is used.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;

namespace CacheManager.Core
{
    /// <summary>A cache of values keyed by key within a region.</summary>
    public interface ICacheManager<TCacheValue> : IDisposable
    {
        TCacheValue Get(string key, string region);
        T Get<T>(string key, string region);
        /// <summary>Stores the value, replacing any under the same key and region; true when the key was new.</summary>
        bool Put(string key, TCacheValue value, string region);
        /// <summary>Removes every item of the region; true when the region held items.</summary>
        bool ClearRegion(string region);
    }

    /// <summary>Cache kept in thread-safe dictionaries, one per region.</summary>
    public class BaseCacheManager<TCacheValue> : ICacheManager<TCacheValue>
    {
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, TCacheValue>> regions =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, TCacheValue>>();

        public TCacheValue Get(string key, string region)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            return regions.TryGetValue(region, out var items) && items.TryGetValue(key, out var value) ? value : default(TCacheValue);
        }

        public T Get<T>(string key, string region)
        {
            object value = Get(key, region);
            if (value == null) return default(T);
            if (value is T typed) return typed;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public bool Put(string key, TCacheValue value, string region)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            var items = regions.GetOrAdd(region, r => new ConcurrentDictionary<string, TCacheValue>());
            if (items.TryAdd(key, value)) return true;
            items[key] = value;
            return false;
        }

        public bool ClearRegion(string region) => regions.TryRemove(region, out var items) && !items.IsEmpty;

        public void Dispose() => regions.Clear();
    }

    /// <summary>Builds a cache from its configuration.</summary>
    public static class CacheFactory
    {
        public static ICacheManager<object> Build(Action<ConfigurationBuilderCachePart> settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            var part = new ConfigurationBuilderCachePart();
            settings(part);
            if (part.HandleNames.Count == 0) throw new InvalidOperationException("There is no cache handle defined.");
            return new BaseCacheManager<object>();
        }
    }

    /// <summary>The settings given to CacheFactory.Build.</summary>
    public class ConfigurationBuilderCachePart
    {
        internal List<string> HandleNames { get; } = new List<string>();

        /// <summary>Adds an in-memory dictionary cache handle.</summary>
        public ConfigurationBuilderCachePart WithDictionaryHandle(string handleName)
        {
            HandleNames.Add(handleName ?? throw new ArgumentNullException(nameof(handleName)));
            return this;
        }
    }
}
