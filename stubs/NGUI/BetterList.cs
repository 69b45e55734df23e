// Stand-in for NGUI's BetterList: a growable list with a public buffer and size.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer = new T[0];
    public int size;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        Add(item);
        for (int i = size - 1; i > index; i--) buffer[i] = buffer[i - 1];
        buffer[index] = item;
    }

    public bool Contains(T item) { return IndexOf(item) >= 0; }

    public int IndexOf(T item)
    {
        for (int i = 0; i < size; i++)
            if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    /// <summary>
    /// An index at or past size drops the last item here, where NGUI's RemoveAt ignores an index
    /// out of range.
    /// </summary>
    public void RemoveAt(int index)
    {
        for (int i = index; i < size - 1; i++) buffer[i] = buffer[i + 1];
        buffer[--size] = default(T);
    }

    /// <summary>
    /// On an empty list this throws, where NGUI's Pop returns default(T).
    /// </summary>
    public T Pop() { T item = buffer[size - 1]; RemoveAt(size - 1); return item; }
    public void Clear() { size = 0; }
    public void Release() { size = 0; buffer = new T[0]; }

    public T[] ToArray()
    {
        T[] a = new T[size];
        System.Array.Copy(buffer, a, size);
        return a;
    }

    public void Sort(System.Comparison<T> comparer) { System.Array.Sort(buffer, 0, size, Comparer<T>.Create(comparer)); }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++) yield return buffer[i];
    }

    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
