/*
 * Wraps a two-argument comparison function as an IComparer so it can be passed to sorting APIs; a
 * null function is rejected when the object is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class ComparisonComparer<T>: IComparer<T>
{
    private readonly Comparison<T> comparison;

    public ComparisonComparer(Func<T,T,int> compare)
    {
        if (compare == null)
        {
             throw new ArgumentNullException("comparison");
        }
        comparison = compare.Invoke;
    }

	public int Compare(T x, T y)
	{
		return comparison(x, y);
	}
}
