/*
 * Checks value semantics of the random helper, the typed pairs and Variant, covering the equality
 * operators, object Equals, hash codes and the shared comparers used for dictionary keys.
 */
using System.Collections.Generic;
using Gopher;
using Gopher.Tuples;
using Xunit;

public class ValueTests
{
	[Fact]
	public void ChanceOfOneAlwaysHoldsAndOfZeroNever()
	{
		// Repeated draws check that both bounds hold on every call, not just once.
		for ( int i = 0; i < 1000; i++ )
		{
			Assert.True( RandomUtils.Chance( 1 ) );
			Assert.False( RandomUtils.Chance( 0 ) );
		}
	}

	[Fact]
	public void PairsCompareByBothValues()
	{
		var pair = new ValuePair<int, float>( 1, 2f );
		Assert.True( pair == new ValuePair<int, float>( 1, 2f ) );
		Assert.True( pair != new ValuePair<int, float>( 1, 3f ) );
		Assert.Equal( pair.GetHashCode(), new ValuePair<int, float>( 1, 2f ).GetHashCode() );

		var named = new StringFloatPair( "a", 2f );
		// new string builds a separate instance, so equality must compare the text, not the
		// reference.
		Assert.True( named == new StringFloatPair( new string( 'a', 1 ), 2f ) );
		Assert.True( named != new StringFloatPair( "b", 2f ) );
		// Null names must still compare equal through object Equals.
		Assert.True( new StringFloatPair( null, 2f ).Equals( (object)new StringFloatPair( null, 2f ) ) );
		Assert.True( new UIntFloatPair( 1, 2f ) == new UIntFloatPair( 1, 2f ) );
		Assert.True( new UIntFloatPair( 1, 2f ) != new UIntFloatPair( 2, 2f ) );

		var byName = new Dictionary<StringFloatPair, int>( StringFloatPairComparer.Instance ) { { named, 1 } };
		var byId = new Dictionary<UIntFloatPair, int>( UIntFloatPairComparer.Instance ) { { new UIntFloatPair( 1, 2f ), 1 } };
		Assert.True( byName.ContainsKey( new StringFloatPair( new string( 'a', 1 ), 2f ) ) );
		Assert.True( byId.ContainsKey( new UIntFloatPair( 1, 2f ) ) );
		// The same id with a different float is a miss, so the comparer uses both fields.
		Assert.False( byId.ContainsKey( new UIntFloatPair( 1, 3f ) ) );
	}

	[Fact]
	public void VariantsCompareByValue()
	{
		Assert.True( new Variant { @int = 7 } == new Variant { @int = 7 } );
		Assert.True( new Variant { @int = 7 } != new Variant { @int = 8 } );
		var text = new Variant { @string = "a" };
		Assert.True( text.Equals( (object)new Variant { @string = new string( 'a', 1 ) } ) );
		Assert.True( text != new Variant { @string = "b" } );
		Assert.Equal( text.GetHashCode(), new Variant { @string = new string( 'a', 1 ) }.GetHashCode() );

		// The dictionary takes the comparer's Instance, and a lookup with a freshly built Variant
		// must match on content.
		var values = new Dictionary<Variant, int>( VariantComparer.Instance ) { { text, 1 } };
		Assert.True( values.ContainsKey( new Variant { @string = "a" } ) );
		Assert.False( values.ContainsKey( new Variant { @string = "b" } ) );
	}
}
