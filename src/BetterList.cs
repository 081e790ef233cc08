/*
 * A growable array list that exposes its backing array and count directly; only the first size
 * slots of buffer hold live items. Add and Insert grow the array through AllocateMore. Removals
 * shift later items down and clear the freed slot to default. Clear resets only size and keeps the
 * array, Release drops both, and ToArray trims the array to size and returns it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    [DebuggerHidden]
    [DebuggerStepThrough]
    public IEnumerator<T> GetEnumerator()
    {
        if (buffer != null)
            for (int i = 0; i < size; ++i)
                yield return buffer[i];
    }

    [DebuggerHidden]
    public T this[int i]
    {
        get
        {
            return buffer[i];
        }
        set
        {
            buffer[i] = value;
        }
    }

    private void AllocateMore()
    {
        // Capacity doubles with a floor of 32: an 80-slot buffer becomes 160, a 10-slot one
        // becomes 32, and a missing buffer starts at 32.
        T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
        if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
        buffer = newList;
    }

    /// <summary>
    /// Trim leaves buffer exactly size long, or null when empty, so ToArray returns the list's own
    /// array rather than a copy.
    /// </summary>
    private void Trim()
	{
        if (size > 0)
        {
            if (size < buffer.Length)
            {
                T[] newList = new T[size];
                for (int i = 0; i < size; ++i) newList[i] = buffer[i];
                buffer = newList;
            }
        }
        else buffer = null;
    }

    /// <summary>
    /// The old references stay in the array until overwritten; Release drops them.
    /// </summary>
    public void Clear() { size = 0; }

    public void Release()
    {
        size = 0;
        buffer = null;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();

        // An index outside 0 to size-1, including one equal to size, appends at the end. With size
        // 3 and index 1, slots 3 and 2 take the items from 2 and 1 before slot 1 gets the new
        // item.
        if (index > -1 && index < size)
        {
            for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
            buffer[index] = item;
            ++size;
        }
        else Add(item);
    }

    public delegate int CompareFunc(T left, T right);

    public bool Contains(T item)
    {
        if (buffer == null) return false;

        // Contains and IndexOf call Equals on the stored item, while Remove goes through
        // EqualityComparer default.
        for (int i = 0; i < size; ++i)
            if (buffer[i].Equals(item))
                return true;
        return false;
    }

    public int IndexOf(T item)
    {
        if (buffer == null) return -1;

        for (int i = 0; i < size; ++i)
            if (buffer[i].Equals(item))
                return i;
        return -1;
    }

    public bool Remove(T item)
    {
        if (buffer != null)
        {
            EqualityComparer<T> comp = EqualityComparer<T>.Default;

            for (int i = 0; i < size; ++i)
            {
                if (comp.Equals(buffer[i], item))
                {
                    --size;
                    buffer[i] = default(T);
                    for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
                    // Clearing the vacated last slot lets the array drop the moved reference.
                    buffer[size] = default(T);
                    return true;
                }
            }
        }
        return false;
    }

    public void RemoveAt(int index)
    {
        if (buffer != null && index > -1 && index < size)
        {
            --size;
            buffer[index] = default(T);
            for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
            buffer[size] = default(T);
        }
    }

    public T Pop()
    {
        if (buffer != null && size != 0)
        {
            T val = buffer[--size];
            buffer[size] = default(T);
            return val;
        }
        return default(T);
    }

    /// <summary>
    /// An empty list gives null here, not an empty array.
    /// </summary>
    public T[] ToArray() { Trim(); return buffer; }

    /// <summary>
    /// An in-place bubble sort that repeats passes until one makes no swap, ordering items so that
    /// comparer(left, right) is never positive. Only a strictly positive result swaps, so equal
    /// items keep their order. The next pass starts one slot before the first swap of the previous
    /// pass.
    /// </summary>
    [DebuggerHidden]
    [DebuggerStepThrough]
    public void Sort(CompareFunc comparer)
    {
        int start = 0;
        int max = size - 1;
        bool changed = true;

        while (changed)
        {
            changed = false;

            for (int i = start; i < max; ++i)
            {
                // Compare the two values
                if (comparer(buffer[i], buffer[i + 1]) > 0)
                {
                    T temp = buffer[i];
                    buffer[i] = buffer[i + 1];
                    buffer[i + 1] = temp;
                    changed = true;
                }
                else if (!changed)
                {
                    start = (i == 0) ? 0 : i - 1;
                }
            }
        }
    }
}
