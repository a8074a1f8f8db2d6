namespace Gopher
{
	using System.Collections.Generic;
	using UnityEngine;

	public static class TransformUtils
	{
		#region Fields
		/// <summary>
		/// Reused across BreadthFirstSearch calls instead of allocating a new queue. It is empty
		/// between calls.
		/// </summary>
		private static Queue<Transform> q = new Queue<Transform>();
		#endregion

		#region Methods
		public static void SetChildrenActive( Transform t, bool value )
		{
			// Only the direct children change; their own children keep their active flags.
			for ( int i = 0; i < t.childCount; ++i )
				t.GetChild( i ).gameObject.SetActive( value );
		}

		/// <summary>
		/// Adds a child and places it at the origin (0, 0, 0).
		/// </summary>
		public static void AddChildNoT( Transform parent, Transform t )
		{
			// Setting parent keeps the world transform, so the local values must be reset after
			// reparenting, not before.
			t.parent = parent;
			t.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Adds a child and places it at the origin (0, 0, 0) and
		/// sets it to its identity rotation.
		/// </summary>
		public static void AddChildNoTR( Transform parent, Transform t )
		{
			AddChildNoT( parent, t );
			t.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// Adds a child and places it at the origin (0, 0, 0)
		/// and sets it to its identity rotation and uniform scale.
		/// </summary>
		public static void AddChildNoTRS( Transform parent, Transform t )
		{
			AddChildNoTR( parent, t );
			// Vector3.one resets any scale inherited from the old local values.
			t.localScale = Vector3.one;
		}

		/// <summary>
		/// Snap the transform to the position and rotation of the target.
		/// </summary>
		public static void Snap( Transform target, Transform t )
		{
			t.position = target.position;
			t.rotation = target.rotation;
		}

		/// <summary>
		/// Look at the world position but ignore the y-axis when setting the
		/// rotation, so that the object will not tilt.
		/// </summary>
		public static void LookAtIgnoreY( Transform t, Vector3 worldPosition )
		{
			// The target is raised or lowered to this object's height, so the look direction stays
			// horizontal.
			worldPosition.y = t.position.y;
			t.LookAt( worldPosition );
		}

		/// <summary>
		/// Look at the target's world position but ignore the y-axis when
		/// setting the rotation, so that the object will not tilt.
		/// </summary>
		public static void LookAtIgnoreY( Transform t, Transform target )
		{
			LookAtIgnoreY( t, target.position );
		}

		/// <summary>
		/// Traverse the transform's child hierarchy using a breadth-first
		/// search algorithm.
		/// </summary>
		/// <param name="root">The root tranform.</param>
		/// <returns>A list of child transforms.</returns>
		public static List<Transform> BreadthFirstSearch( Transform root )
		{
			List<Transform> arr = new List<Transform>();

			// The root comes first, then each level in child order, for example root, children,
			// grandchildren.
			q.Enqueue( root );
			while ( 0 < q.Count )
			{
				Transform cur = q.Dequeue();
				arr.Add( cur );

				for ( int i = 0; i < cur.childCount; ++i )
					q.Enqueue( cur.GetChild( i ) );
			}
			q.Clear();

			return arr;
		}
		#endregion
	}

}
