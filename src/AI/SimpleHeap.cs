using System.Collections.Generic;

/// <summary>
/// Binary heap ordered by a comparer that returns true when a should come out before b. It keeps
/// its own copy of the items it is given.
/// </summary>
public class SimpleHeap<T>
{
	public delegate bool Before(T a, T b);

	List<T> items = new List<T>();
	Before before;

	public SimpleHeap(Before before)
	{
		this.before = before;
	}

	public SimpleHeap(List<T> list, Before before)
	{
		this.before = before;
		for (int i = 0; i < list.Count; i++)
		{
			Push(list[i]);
		}
	}

	public bool Empty()
	{
		return items.Count == 0;
	}

	public void Push(T item)
	{
		items.Add(item);
		int i = items.Count - 1;
		while (i > 0)
		{
			int parent = (i - 1) / 2;
			if (!before(items[i], items[parent]))
				break;
			Swap(i, parent);
			i = parent;
		}
	}

	public T Pop()
	{
		T top = items[0];
		int last = items.Count - 1;
		items[0] = items[last];
		items.RemoveAt(last);
		int i = 0;
		while (true)
		{
			int l = i * 2 + 1, r = l + 1, best = i;
			if (l < items.Count && before(items[l], items[best]))
				best = l;
			if (r < items.Count && before(items[r], items[best]))
				best = r;
			if (best == i)
				break;
			Swap(i, best);
			i = best;
		}
		return top;
	}

	void Swap(int a, int b)
	{
		T t = items[a];
		items[a] = items[b];
		items[b] = t;
	}
}
