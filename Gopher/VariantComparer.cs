namespace Gopher
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Implements a Variant equality comparer.
	/// </summary>
	public class VariantComparer : IEqualityComparer<Variant>
	{
		/// <summary>
		/// The only instance.
		/// </summary>
		public static readonly VariantComparer Instance
			= new VariantComparer();

		/// <summary>
		/// Uses Variant's own Equals. Any two Variants that compare equal must return equal hash
		/// codes.
		/// </summary>
		public bool Equals( Variant x, Variant y )
		{
			return x.Equals( y );
		}

		public int GetHashCode( Variant obj )
		{
			return obj.GetHashCode();
		}
	}

}
