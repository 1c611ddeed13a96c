// Stand-in for NGUI's BetterList<T>: a growable array whose backing buffer and size are public,
// as NGUI's callers read them directly.
using System.Collections.Generic;

public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public delegate int CompareFunc(T left, T right);

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i) yield return buffer[i];
    }

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    void Grow()
    {
        T[] next = new T[buffer == null ? 32 : buffer.Length * 2];
        if (buffer != null && size > 0) System.Array.Copy(buffer, next, size);
        buffer = next;
    }

    public void Clear() { size = 0; }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) Grow();
        buffer[size++] = item;
    }

    public bool Contains(T item) { return IndexOf(item) >= 0; }

    public int IndexOf(T item)
    {
        EqualityComparer<T> eq = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i) if (eq.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size) return;
        --size;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    /// <summary>
    /// Copies the first size items into a new array and leaves buffer as it is, unlike NGUI's
    /// ToArray, which trims buffer to size and returns that same array.
    /// </summary>
    public T[] ToArray()
    {
        T[] result = new T[size];
        if (size > 0) System.Array.Copy(buffer, result, size);
        return result;
    }

    // A stable sort (equal items keep their order), as NGUI's grid sorting relies on.
    public void Sort(CompareFunc comparer)
    {
        for (int i = 1; i < size; ++i)
        {
            T item = buffer[i];
            int j = i - 1;
            while (j >= 0 && comparer(buffer[j], item) > 0)
            {
                buffer[j + 1] = buffer[j];
                --j;
            }
            buffer[j + 1] = item;
        }
    }
}
