// Stand-in for EnhancedScroller's EnhancedUI.SmallList<T> (asset not available here).
using System;

namespace EnhancedUI
{
    public class SmallList<T>
    {
        private T[] _data = new T[0];
        public int Count;

        public T this[int i]
        {
            get { return _data[i]; }
            set { _data[i] = value; }
        }

        public void Add(T item)
        {
            if (Count == _data.Length)
            {
                Array.Resize(ref _data, Math.Max(4, _data.Length * 2));
            }
            _data[Count++] = item;
        }

        public void Clear()
        {
            Count = 0;
        }
    }
}
