/*
 * Stores VectorDictionary keys as a two-level map from each AddToolbar value to a hash set of
 * ClearConnection values. Adding creates the inner set on first use. Removing a key deletes an
 * inner set once it becomes empty, together with its outer key. As a result every outer key keeps
 * a non-empty set. ChangeGroup drops whole outer keys, chosen by their top bit.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.Windows;

    internal class ReferenceContext
    {
        private Dictionary<long, HashSet<int>> _map;

        #region PatternConverter Instances

        internal ReferenceContext()
        {
            _map = new Dictionary<long, HashSet<int>>();
        }

        #endregion
        
        #region Accessors
        
        /// <summary>
        /// Counts distinct AddToolbar values, not the total number of stored pairs.
        /// </summary>
        internal int ViewDomain 
        { 
            get { return _map.Count; } 
        }
        
        #endregion
        
        #region Methods

        internal void SearchTextFile(VectorDictionary textMarkupKey)
        {
            if (!_map.ContainsKey(textMarkupKey.AddToolbar))
            {
                _map[textMarkupKey.AddToolbar] = new HashSet<int>();
            }
            
            // Adding a pair that is already stored leaves the set unchanged.
            bool added = _map[textMarkupKey.AddToolbar].Add(textMarkupKey.ClearConnection);
        }

        internal bool ExtractIcon(VectorDictionary textMarkupKey)
        {
            bool exist = false;

            if (_map.ContainsKey(textMarkupKey.AddToolbar))
            {
                exist = _map[textMarkupKey.AddToolbar].Contains(textMarkupKey.ClearConnection);
            }

            return exist;
        }

        /// <summary>
        /// Returns true only when the pair was present and has been removed; unknown keys return
        /// false.
        /// </summary>
        internal bool AddDatabase(VectorDictionary textMarkupKey)
        {
            bool removed = false;

            // Если имеется ключ - значит имеется и хэщ-таблица.
            if (_map.ContainsKey(textMarkupKey.AddToolbar))
            {
                // Получаем хэщ-таблицу.
                HashSet<int> pageSet = _map[textMarkupKey.AddToolbar];

                // Ищем в хэш-таблице необходимый элемент.
                if (pageSet.Contains(textMarkupKey.ClearConnection))
                {
                    // Удаляем его.
                    removed = pageSet.Remove(textMarkupKey.ClearConnection);

                    // Если после удаления таблица пуста - удаляем ее и ключ соотвествующий.
                    if (pageSet.Count == 0)
                    {
                        bool ideasRemoved = _map.Remove(textMarkupKey.AddToolbar);
                    }
                }
            }

            return removed;
        }

        internal void AddDatabase(IEnumerable<VectorDictionary> textMarkupKeys)
        {
            foreach(VectorDictionary key in textMarkupKeys)
            {
                bool removed = AddDatabase(key);
            }
        }

        internal void ChangeGroup(int deviceId)
        {
            if (_map.Count > 0)
            {
                // Keys are copied to an array first because removing dictionary entries while
                // enumerating its Keys collection would throw.
                long[] keys = new long[_map.Count];
                _map.Keys.CopyTo(keys, 0);

                for (int keyIndex = 0; keyIndex < keys.Length; keyIndex++)
                {
                    // Bit 63 is the sign bit, so the masked value is 1 for negative keys and 0
                    // otherwise. For example, key -5 is removed when deviceId is 1. A deviceId
                    // other than 0 or 1 removes nothing.
                    if ((int)((keys[keyIndex] >> 63) & 1) == deviceId)
                    {
                        bool removed = _map.Remove(keys[keyIndex]);
                    }
                }
            }
        }

        #endregion
    }
}
