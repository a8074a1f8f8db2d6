// Stand-in for the engine (UnityEngine): Vector3 and Quaternion, with the members the game calls.
namespace UnityEngine
{
	using System;

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }

		internal static Vector3 Cross( Vector3 a, Vector3 b )
		{
			return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );
		}

		internal Vector3 Normalized()
		{
			return this * ( 1f / (float)Math.Sqrt( x * x + y * y + z * z ) );
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion( float x, float y, float z, float w )
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

		public static Quaternion operator *( Quaternion a, Quaternion b )
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
		}

		/// <summary>
		/// Rotates the vector: v + 2w(q x v) + 2q x (q x v).
		/// </summary>
		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			var u = new Vector3( q.x, q.y, q.z );
			Vector3 t = Vector3.Cross( u, v ) * 2f;
			return v + t * q.w + Vector3.Cross( u, t );
		}

		public static Quaternion Inverse( Quaternion q )
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
		}

		/// <summary>
		/// The rotation whose forward axis points along forward, its up axis towards the world's up.
		/// </summary>
		public static Quaternion LookRotation( Vector3 forward )
		{
			// When forward is zero, or points straight up or down, the cross product below is zero
			// and this stub's result holds NaN; Unity's LookRotation handles both cases and gives
			// identity for a zero vector.
			Vector3 f = forward.Normalized();
			Vector3 r = Vector3.Cross( Vector3.up, f ).Normalized();
			Vector3 u = Vector3.Cross( f, r );
			float trace = r.x + u.y + f.z;
			if ( trace > 0 )
			{
				float s = (float)Math.Sqrt( trace + 1 ) * 2;
				return new Quaternion( ( u.z - f.y ) / s, ( f.x - r.z ) / s, ( r.y - u.x ) / s, s / 4 );
			}
			if ( r.x > u.y && r.x > f.z )
			{
				float s = (float)Math.Sqrt( 1 + r.x - u.y - f.z ) * 2;
				return new Quaternion( s / 4, ( u.x + r.y ) / s, ( f.x + r.z ) / s, ( u.z - f.y ) / s );
			}
			if ( u.y > f.z )
			{
				float s = (float)Math.Sqrt( 1 + u.y - r.x - f.z ) * 2;
				return new Quaternion( ( u.x + r.y ) / s, s / 4, ( f.y + u.z ) / s, ( f.x - r.z ) / s );
			}
			float s2 = (float)Math.Sqrt( 1 + f.z - r.x - u.y ) * 2;
			return new Quaternion( ( f.x + r.z ) / s2, ( f.y + u.z ) / s2, s2 / 4, ( r.y - u.x ) / s2 );
		}
	}
}
