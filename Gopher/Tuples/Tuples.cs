/*
 * Value-type pairs with field-wise equality, so they can serve as dictionary keys or set elements.
 * The generic pair limits both parts to equatable structs; the string/float and uint/float pairs
 * cover those common combinations without the struct constraint, and the string pair tolerates a
 * null string. Each hashes with the same multiply-by-397-then-XOR mix.
 */
using System;

namespace Gopher.Tuples {
public struct ValuePair<T, U> : IEquatable<ValuePair<T, U>>
		where T : struct, IEquatable<T> where U : struct, IEquatable<U> {
	public T first;
	public U second;

	public ValuePair(T first, U second) {
		this.first = first;
		this.second = second;
	}

	#region General
	public bool Equals(ValuePair<T, U> obj) {
		// float.Equals treats NaN as equal to NaN, unlike ==, so pairs holding NaN still find
		// themselves in a hash table.
		return first.Equals(obj.first) && second.Equals(obj.second);
	}

	public override bool Equals(object obj) {
		if (!(obj is ValuePair<T, U>)) {
			return false;
		}

		return Equals((ValuePair<T, U>)obj);
	}

	public override int GetHashCode() {
		unchecked  // Overflow is fine, just wrap
		{
			int hash = first.GetHashCode();
			// For hashes 1 and 2: 1 * 397 = 397, then 397 ^ 2 = 399; multiplying first keeps
			// swapped pairs from usually colliding.
			hash = (hash * 397) ^ second.GetHashCode();
			return hash;
		}
	}

	public static bool operator ==(ValuePair<T, U> x, ValuePair<T, U> y) {
		return x.Equals(y);
	}

	public static bool operator !=(ValuePair<T, U> x, ValuePair<T, U> y) {
		return !x.Equals(y);
	}
	#endregion General
}

// More specialized ValuePair for frequently used cases.

// StringFloatPair

public struct StringFloatPair : IEquatable<StringFloatPair> {
	public string first;
	public float second;

	public StringFloatPair(string first, float second) {
		this.first = first;
		this.second = second;
	}

	#region General
	public bool Equals(StringFloatPair obj) {
		// object.Equals makes two null strings equal and a null unequal to any non-null string.
		return object.Equals(first, obj.first) && second.Equals(obj.second);
	}

	public override bool Equals(object obj) {
		if (!(obj is StringFloatPair)) {
			return false;
		}

		return Equals((StringFloatPair)obj);
	}

	public override int GetHashCode() {
		unchecked  // Overflow is fine, just wrap
		{
			// A null string hashes as 0, matching the null-equals-null rule above.
			int hash = first != null ? first.GetHashCode() : 0;
			hash = (hash * 397) ^ second.GetHashCode();
			return hash;
		}
	}

	public static bool operator ==(StringFloatPair x, StringFloatPair y) {
		return x.Equals(y);
	}

	public static bool operator !=(StringFloatPair x, StringFloatPair y) {
		return !x.Equals(y);
	}
	#endregion General
}

// UIntFloatPair

public struct UIntFloatPair : IEquatable<UIntFloatPair> {
	public uint first;
	public float second;

	public UIntFloatPair(uint first, float second) {
		this.first = first;
		this.second = second;
	}

	#region General
	public bool Equals(UIntFloatPair obj) {
		// uint and float Equals compare by value; float again counts NaN as equal to itself.
		return first.Equals(obj.first) && second.Equals(obj.second);
	}

	public override bool Equals(object obj) {
		if (!(obj is UIntFloatPair)) {
			return false;
		}

		return Equals((UIntFloatPair)obj);
	}

	public override int GetHashCode() {
		unchecked  // Overflow is fine, just wrap
		{
			int hash = first.GetHashCode();
			hash = (hash * 397) ^ second.GetHashCode();
			return hash;
		}
	}

	public static bool operator ==(UIntFloatPair x, UIntFloatPair y) {
		return x.Equals(y);
	}

	public static bool operator !=(UIntFloatPair x, UIntFloatPair y) {
		return !x.Equals(y);
	}
	#endregion General
}

}  // namespace Gopher.Tuples
