/*
 * An untagged union: every numeric field shares the first eight bytes, and string and object share
 * one reference slot at offset 8. Nothing records which field was written, so a reader must know
 * what it stored. Equality uses all eight bytes as one long plus the reference slot, while hashing
 * uses only the long.
 */
using System.Runtime.InteropServices;

namespace Gopher {

[StructLayout(LayoutKind.Explicit)]
public struct Variant : System.IEquatable<Variant> {
	/// <summary>
	/// Writing a narrow field changes only its own bytes, so bytes left from earlier writes still
	/// count in Equals.
	/// </summary>
	[FieldOffset(0)]
	public bool @bool;
	[FieldOffset(0)]
	public byte @byte;
	[FieldOffset(0)]
	public sbyte @sbyte;
	[FieldOffset(0)]
	public char @char;
	[FieldOffset(0)]
	public double @double;
	[FieldOffset(0)]
	public float @float;
	/// <summary>
	/// The paired fields at offsets 2, 4 and 6 let two floats or ints, or four shorts, fit side by
	/// side in the eight bytes.
	/// </summary>
	[FieldOffset(4)]
	public float float2;
	[FieldOffset(0)]
	public int @int;
	[FieldOffset(4)]
	public int int2;
	[FieldOffset(0)]
	public uint @uint;
	[FieldOffset(4)]
	public uint uint2;
	[FieldOffset(0)]
	public long @long;
	[FieldOffset(0)]
	public ulong @ulong;
	[FieldOffset(0)]
	public short @short;
	[FieldOffset(2)]
	public short short2;
	[FieldOffset(4)]
	public short short3;
	[FieldOffset(6)]
	public short short4;
	[FieldOffset(0)]
	public ushort @ushort;
	[FieldOffset(2)]
	public ushort ushort2;
	[FieldOffset(4)]
	public ushort ushort3;
	[FieldOffset(6)]
	public ushort ushort4;
	/// <summary>
	/// The reference starts at offset 8, clear of the value bytes, since a reference may not
	/// overlap value fields.
	/// </summary>
	[FieldOffset(8)]
	public string @string;
	[FieldOffset(8)]
	public object @object;

	public bool Equals(Variant obj) {
		// Comparing @long covers all eight value bytes at once; object.Equals uses the stored
		// object's own Equals, so equal strings match.
		return @long.Equals(obj.@long) && object.Equals(@object, obj.@object);
	}

	public override bool Equals(object obj) {
		if (!(obj is Variant)) {
			return false;
		}

		return Equals((Variant)obj);
	}

	public override int GetHashCode() {
		// Two Variants differing only in their reference slot hash alike but compare unequal.
		return @long.GetHashCode();
	}

	public static bool operator ==(Variant x, Variant y) {
		return x.Equals(y);
	}

	public static bool operator !=(Variant x, Variant y) {
		return !x.Equals(y);
	}
}

}  // namespace Gopher
