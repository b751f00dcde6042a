using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JALBEREX.Common
{
    /// <summary>
    /// A keyed group of items for grouped lists.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }
    }
}
