/*
 * Keeps items in a growable array and returns each item's slot index as its handle. Remove clears
 * a slot and queues its index, and Add reuses queued indices before it appends at count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public sealed class MemoryIndex<T>
{

    T[] memory;
    Queue<int> unUsedLocation;
    int count;



    public MemoryIndex()
    {
        memory = new T[2];
        unUsedLocation = new Queue<int>();
        count = 0;
    }

    public int Add(T item)
    {
        if(unUsedLocation.Count > 0)
        {
            int i = unUsedLocation.Dequeue();
            memory[i] = item;
            return i;
        }
        else
        {

            // When the array is full its capacity doubles. For example, the third Add finds count
            // 2 at length 2 and grows the array to 4.
            if(memory.Length <= count)
            {
                T[] newMemory = new T[memory.Length * 2];
                memory.CopyTo(newMemory, 0);
                memory = newMemory;
            }

            memory[count] = item;
            count++;
            return count - 1;
        }
    }

    public void Remove(int itemIndex)
    {
        // Clearing the slot drops the stored reference before the index is queued for reuse.
        memory[itemIndex] = default(T);
        unUsedLocation.Enqueue(itemIndex);
    }

    public void Clear()
    {
        for (int i = 0; i < memory.Length; i++)
        {
            memory[i] = default(T);
        }
        count = 0;
        unUsedLocation.Clear();
    }

    public T GetMemory(int itemIndex)
    {
        return memory[itemIndex];
    }
}
