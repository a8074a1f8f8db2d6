/*
 * Tests the shared ComponentLocator. GetOrNull finds a component and keeps returning it while its
 * object is only deactivated, then finds another one once that object is destroyed, and gives null
 * for an absent type. Get creates an object named after the type and returns the same component on
 * later calls.
 */
using Gopher;
using UnityEngine;
using Xunit;

public class ComponentLocatorTests
{
	class Player : MonoBehaviour { }
	class Enemy : MonoBehaviour { }
	class Audio : MonoBehaviour { }

	[Fact]
	public void FindsCachesAndSearchesAgainAfterDestroy()
	{
		var locator = ComponentLocator.Instance;
		var first = new GameObject( "First", typeof( Player ) ).GetComponent<Player>();
		Assert.Same( first, locator.GetOrNull<Player>() );
		first.gameObject.SetActive( false );
		Assert.Same( first, locator.GetOrNull<Player>() );

		var second = new GameObject( "Second", typeof( Player ) ).GetComponent<Player>();
		Object.Destroy( first.gameObject );
		Assert.Same( second, locator.GetOrNull<Player>() );
		Assert.Null( locator.GetOrNull<Enemy>() );
	}

	[Fact]
	public void GetCreatesAnObjectNamedAfterTheType()
	{
		Audio audio = ComponentLocator.Instance.Get<Audio>();
		Assert.Equal( "Audio", audio.gameObject.name );
		Assert.Same( audio, ComponentLocator.Instance.Get<Audio>() );
	}
}
