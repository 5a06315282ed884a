/*
 * Adapts a dictionary to the IProvider interface. Provide looks the key up, and a missing key
 * falls back to the value given at construction (default(TValue) unless given).
 */
using System;
using System.Collections.Generic;

namespace Terminus.Utility
{
    public sealed class DictionaryProvider<TKey, TValue> : IProvider<TValue, TKey>
    {
        private readonly TValue _defaultValue;
        private readonly IDictionary<TKey, TValue> _dictionary;

        public DictionaryProvider(IDictionary<TKey, TValue> dictionary, TValue defaultValue = default(TValue))
        {
            if (dictionary == null)
                throw new ArgumentNullException(nameof(dictionary));

            _dictionary = dictionary;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Explicit implementation: Provide is reachable only through the IProvider interface.
        /// </summary>
        TValue IProvider<TValue, TKey>.Provide(TKey arg)
        {
            TValue value;
            if (!_dictionary.TryGetValue(arg, out value))
            {
                value = _defaultValue;
            }

            return value;
        }
    }
}
