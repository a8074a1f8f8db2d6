/*
 * Tests TransformUtils on small hierarchies built with the Transform stub and compares vectors to
 * three decimal places. MovedAndTurned gives a transform placed away from the origin and turned
 * off every axis, so resets and snaps have something to undo.
 */
using System.Linq;
using Gopher;
using UnityEngine;
using Xunit;

public class TransformUtilsTests
{
	static Transform Make( string name, Transform parent = null )
	{
		Transform t = new GameObject( name ).transform;
		t.parent = parent;
		return t;
	}

	static void Near( Vector3 expected, Vector3 actual )
	{
		Assert.Equal( expected.x, actual.x, 3 );
		Assert.Equal( expected.y, actual.y, 3 );
		Assert.Equal( expected.z, actual.z, 3 );
	}

	static Transform MovedAndTurned()
	{
		Transform t = Make( "Moved" );
		t.position = new Vector3( 5, 1, -2 );
		t.LookAt( new Vector3( 8, 4, 2 ) );
		return t;
	}

	[Fact]
	public void SetChildrenActiveChangesOnlyTheDirectChildren()
	{
		Transform root = Make( "Root" );
		Transform child = Make( "Child", root );
		Transform grandchild = Make( "Grandchild", child );
		// The grandchild is turned off first, so the test shows that re-enabling the root's
		// children leaves it off.
		grandchild.gameObject.SetActive( false );

		TransformUtils.SetChildrenActive( root, false );
		Assert.False( child.gameObject.activeSelf );
		TransformUtils.SetChildrenActive( root, true );
		Assert.True( child.gameObject.activeSelf );
		Assert.False( grandchild.gameObject.activeSelf );
	}

	[Fact]
	public void AddChildResetsTheLocalValues()
	{
		Transform parent = MovedAndTurned();
		Transform t = MovedAndTurned();
		t.localScale = new Vector3( 2, 2, 2 );

		// The three AddChild variants are applied to the same child in turn. Each is checked on
		// the value it is expected to reset: position, then rotation, then scale from 2 back to 1.
		TransformUtils.AddChildNoT( parent, t );
		Assert.Same( parent, t.parent );
		Near( parent.position, t.position );
		TransformUtils.AddChildNoTR( parent, t );
		Assert.Equal( Quaternion.identity, t.localRotation );
		TransformUtils.AddChildNoTRS( parent, t );
		Near( Vector3.one, t.localScale );
	}

	[Fact]
	public void SnapTakesTheTargetsWorldPositionAndRotation()
	{
		Transform target = MovedAndTurned();
		Transform t = Make( "Child", MovedAndTurned() );

		TransformUtils.Snap( target, t );
		Near( target.position, t.position );
		Near( target.rotation * Vector3.forward, t.rotation * Vector3.forward );
	}

	[Fact]
	public void LookAtIgnoreYLooksLevelTowardsTheTarget()
	{
		Transform t = MovedAndTurned();
		Transform target = Make( "Target" );
		target.position = new Vector3( 5, 10, 6 );

		// Ignoring height, the target lies straight along +z from (5, 1, -2), so the level forward
		// is (0, 0, 1). Towards (1, -3, -2) the flat direction is (-4, 0, 0), which normalises to
		// (-1, 0, 0).
		TransformUtils.LookAtIgnoreY( t, target );
		Near( Vector3.forward, t.rotation * Vector3.forward );
		TransformUtils.LookAtIgnoreY( t, new Vector3( 1, -3, -2 ) );
		Near( new Vector3( -1, 0, 0 ), t.rotation * Vector3.forward );
	}

	[Fact]
	public void BreadthFirstSearchVisitsLevelByLevel()
	{
		Transform root = Make( "Root" );
		Transform a = Make( "A", root );
		Make( "A1", a );
		Make( "B", root );

		// Siblings A and B come before A's child A1.
		Assert.Equal( new[] { "Root", "A", "B", "A1" },
			TransformUtils.BreadthFirstSearch( root ).Select( t => t.gameObject.name ) );
	}
}
