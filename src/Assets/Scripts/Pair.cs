/*
 * Holds two values of possibly different types and compares pairs without regard to their order.
 */
using System;

/// <summary>
/// Pair.
/// Any Two objects in a pair. ex: Pair<string, int>( "tlaloc", (int) AspectType.ASPECT_Tlaloc );
/// </summary>
public class Pair<T, U> 
{
    private T m_first;
    private U m_second;

    public Pair()
    {
    }

    public Pair( T a_first, U a_second )
    {
		m_first = a_first;
		m_second = a_second;
    }

    public T First
    {
		get { return m_first; }
		set { m_first = value; }
    }
	
    public U Second
    {
		get { return m_second; }
		set { m_second = value; }
    }

	public override bool Equals( object obj )
	{
		if ( object.ReferenceEquals( obj, null ) )
		{
			return false;
		}

		Pair<T, U> pair = obj as Pair<T, U>;
		if ( object.ReferenceEquals( pair, null ) )
		{
			return false;
		}
		else
		{
			// Pairs are equal when the elements match in place or crosswise, so (a, b) equals (b,
			// a).
			return ( this.First.Equals( pair.First ) && this.Second.Equals( pair.Second ) ) ||
					( this.First.Equals( pair.Second ) && this.Second.Equals( pair.First ) );
		}
	}

    public override int GetHashCode()
    {
        // XOR gives the same result whichever way round the elements are, so swapped pairs that
        // compare equal also hash alike.
        return m_first.GetHashCode() ^ m_second.GetHashCode();
    }
}
