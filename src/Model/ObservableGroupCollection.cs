/*
 * Turns one LINQ grouping into an observable collection of its items and keeps the group's key
 * alongside.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace newDiary.Model
{
    public class ObservableGroupCollection<K, T> : ObservableCollection<T>
    {
        readonly K _key;
        public ObservableGroupCollection(IGrouping<K, T> group) : base(group)
        {
            _key = group.Key;
        }
        public K Key { get { return _key; } }
    }
}
