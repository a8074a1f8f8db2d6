namespace Gopher
{
	using System;
	using UnityEngine;

	public static class RandomUtils
	{
		#region Methods
		/// <summary>
		/// Returns true with the given probability.
		/// </summary>
		public static bool Chance( float probability )
		{
			// Random.value can return 1.0, so this first test makes a probability of 1 always
			// succeed. A probability of 0 or below always fails.
			return 1.0f <= probability
				|| UnityEngine.Random.value < probability;
		}
		#endregion
	}

}
