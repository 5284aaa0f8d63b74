/*
 * A binary min-heap stored in a list: the item lowest by CompareTo sits at index 0, and a parent
 * at i has children at 2i+1 and 2i+2. Enqueue sifts a new item up and Dequeue sifts the moved last
 * item down.
 */
using System.Collections.Generic;

public class PriorityQueue<T> where T : System.IComparable<T>
{
	private List<T> data;

	public PriorityQueue()
	{
        data = new List<T>();
	}

	public void Enqueue(T item)
	{
		data.Add(item);
		int ci = data.Count - 1; // child index; start at end
		while (ci > 0)
		{
			int pi = (ci - 1) / 2; // parent index
			// For example, adding 2 to [1,5,3]: index 3 swaps with parent 5 at index 1, then stops
			// under 1, giving [1,2,3,5].
			if (data[ci].CompareTo(data[pi]) >= 0)
				break; // child item is larger than (or equal) parent so we're done
			T tmp = data[ci]; data[ci] = data[pi]; data[pi] = tmp;
			ci = pi;
		}
	}

	public T Dequeue()
	{
		// An empty queue makes data[0] throw, so callers must check Count first; Peek has the same
		// rule.
		int li = data.Count - 1;
		T frontItem = data[0];
		data[0] = data[li];
		data.RemoveAt(li);

		--li;
		int pi = 0;
		while (true)
		{
			int ci = pi * 2 + 1;
			if (ci > li)
				break;
			int rc = ci + 1;
			// Swapping with the smaller child keeps the heap order on both sides.
			if (rc <= li && data[rc].CompareTo(data[ci]) < 0)
				ci = rc;
			if (data[pi].CompareTo(data[ci]) <= 0)
				break;
			T tmp = data[pi];
			data[pi] = data[ci];
			data[ci] = tmp;
			pi = ci;
		}
		return frontItem;
	}

	public T Peek()
	{
		T frontItem = data[0];
		return frontItem;
	}

	public int Count
	{
		get { return data.Count; }
	}

	public override string ToString()
	{
		string s = "";
		for (int i = 0; i < data.Count; ++i)
			s += data[i].ToString() + " ";
		s += "数 = " + data.Count;
		return s;
	}

	/// <summary>
	/// Returns false if any parent compares greater than either of its children.
	/// </summary>
	public bool IsConsistent()
	{
		if (data.Count == 0)
			return true;
		int li = data.Count - 1;
		for (int pi = 0; pi < data.Count; ++pi)
		{
			int lci = 2 * pi + 1;
			int rci = 2 * pi + 2;
			if (lci <= li && data[pi].CompareTo(data[lci]) > 0) return false;
			if (rci <= li && data[pi].CompareTo(data[rci]) > 0) return false;
		}
		return true;
	}
}
