namespace Gopher.Tuples
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Implements a UIntFloatPair equality comparer that uses the pair's
	/// own equality.
	/// </summary>
	public class UIntFloatPairComparer : IEqualityComparer<UIntFloatPair>
	{
		/// <summary>
		/// The the only instance.
		/// </summary>
		public static readonly UIntFloatPairComparer Instance
			= new UIntFloatPairComparer();

		/// <summary>
		/// Defers to UIntFloatPair's own equality. GetHashCode must agree with Equals for every
		/// pair.
		/// </summary>
		public bool Equals( UIntFloatPair x, UIntFloatPair y )
		{
			return x.Equals( y );
		}

		public int GetHashCode( UIntFloatPair obj )
		{
			return obj.GetHashCode();
		}
	}

}
