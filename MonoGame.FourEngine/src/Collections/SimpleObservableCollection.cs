/*
 * Wraps a List<T> as a writable ICollection<T> that runs a caller-supplied callback on each add
 * and remove. Add and Remove invoke their callback before touching the list, so the callback sees
 * the list as it was before the change. Clear runs the remove callback once per stored item, in
 * list order, and only then empties the list. Queries, copying and enumeration go straight to the
 * inner list.
 */
using System;
using System.Collections.Generic;
 
namespace MonoGame.FourEngine.Collections
{
    public class SimpleObservableCollection<T> : ICollection<T>
    {
        Action<T> _onAdd;

        Action<T> _onRemove;

        public int Count
        {
            get
            {
                return _impl.Count;
            }
        }
 
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
 
        List<T> _impl = new List<T>();
 
        /// <summary>
        /// Either callback may be null; the ?.Invoke calls then skip it.
        /// </summary>
        public SimpleObservableCollection(Action<T> onAdd, Action<T> onRemove)
        {
            _onAdd = onAdd;
            _onRemove = onRemove;
        }
 
        public void Add(T item)
        {
            _onAdd?.Invoke(item);
            _impl.Add(item);
        }
 
        public bool Remove(T item)
        {
            _onRemove?.Invoke(item);
            return _impl.Remove(item);
        }
 
        public void Clear()
        {
            foreach (var item in _impl)
                _onRemove?.Invoke(item);
 
            _impl.Clear();
        }
 
        public bool Contains(T item) => _impl.Contains(item);
 
        public void CopyTo(T[] array, int arrayIndex) => _impl.CopyTo(array, arrayIndex);
 
        public IEnumerator<T> GetEnumerator() => _impl.GetEnumerator();
 
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _impl.GetEnumerator();
    }
}
