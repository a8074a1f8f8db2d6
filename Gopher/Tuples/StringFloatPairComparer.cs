namespace Gopher.Tuples
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Implements a StringFloatPair equality comparer that uses the pair's
	/// own equality.
	/// </summary>
	public class StringFloatPairComparer : IEqualityComparer<StringFloatPair>
	{
		/// <summary>
		/// The the only instance.
		/// </summary>
		public static readonly StringFloatPairComparer Instance
			= new StringFloatPairComparer();

		/// <summary>
		/// Defers to StringFloatPair's own Equals and GetHashCode. Pairs that compare equal must
		/// hash equally.
		/// </summary>
		public bool Equals( StringFloatPair x, StringFloatPair y )
		{
			return x.Equals( y );
		}

		public int GetHashCode( StringFloatPair obj )
		{
			return obj.GetHashCode();
		}
	}

}
