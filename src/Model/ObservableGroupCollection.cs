using System.Collections.ObjectModel;

namespace newDiary.Model
{
    public class ObservableGroupCollection<K, T> : ObservableCollection<T>
    {
        readonly K _key;
        public K Key { get { return _key; } }
    }
}
