using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brarivik.Model.DataModel.DaoWrapper
{
    /// <summary>
    /// Keyed collection in insertion order (the DAO/VB Collection the data model was ported from):
    /// items are reached by key or by zero-based position, and enumeration yields the values.
    /// </summary>
    public class IndexedDictionary<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<string> _keys = new List<string>();
        private readonly Dictionary<string, T> _items;

        public IndexedDictionary() : this(false) { }

        /// <summary>
        /// ignoreCase: keys are compared without regard to case (field names of a recordset).
        /// </summary>
        public IndexedDictionary(bool ignoreCase) {
            _items = new Dictionary<string, T>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
        }

        public int Count { get { return _keys.Count; } }

        public List<string> Keys { get { return new List<string>(_keys); } }

        public List<T> Values { get { return _keys.Select(k => _items[k]).ToList(); } }

        public IEnumerable<KeyValuePair<string, T>> Kvp {
            get { return _keys.Select(k => new KeyValuePair<string, T>(k, _items[k])).ToList(); }
        }

        public T this[string key] {
            get {
                T value;
                if (key == null || !_items.TryGetValue(key, out value)) throw new KeyNotFoundException($"Key '{key}' not found.");
                return value;
            }
            set {
                if (_items.ContainsKey(key)) {
                    _items[key] = value;
                } else {
                    Add(value, key);
                }
            }
        }

        public T this[int index] {
            get { return _items[_keys[index]]; }
            set { _items[_keys[index]] = value; }
        }

        /// <summary>
        /// Late-bound access: whole numbers are positions, anything else is a key.
        /// </summary>
        public T this[object id] {
            get {
                if (id is int || id is short || id is long || id is byte) return this[Convert.ToInt32(id)];
                return this[Convert.ToString(id)];
            }
            set {
                if (id is int || id is short || id is long || id is byte) this[Convert.ToInt32(id)] = value;
                else this[Convert.ToString(id)] = value;
            }
        }

        public void Add(T value, string key) {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (_items.ContainsKey(key)) throw new ArgumentException($"Key '{key}' already exists.");
            _items.Add(key, value);
            _keys.Add(key);
        }

        public bool Contains(string key) { return key != null && _items.ContainsKey(key); }

        public bool ContainsKey(string key) { return Contains(key); }

        public bool Remove(string key) {
            if (!Contains(key)) return false;
            int idx = _keys.FindIndex(k => _items.Comparer.Equals(k, key));
            _keys.RemoveAt(idx);
            return _items.Remove(key);
        }

        public void RemoveAt(int index) {
            string key = _keys[index];
            _keys.RemoveAt(index);
            _items.Remove(key);
        }

        public void Clear() {
            _keys.Clear();
            _items.Clear();
        }

        public string GetKeyByIndex(int index) { return _keys[index]; }

        public IEnumerator<T> GetEnumerator() {
            return Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose() { Clear(); }

        public static implicit operator Dictionary<string, T>(IndexedDictionary<T> source) {
            if (source == null) return null;
            var result = new Dictionary<string, T>(source._items.Comparer);
            foreach (string key in source._keys) result.Add(key, source._items[key]);
            return result;
        }
    }
}
