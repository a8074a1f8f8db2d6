/*
 * Writes Resources/Levels/Forest.txt in the working directory, where the Resources.Load stub
 * looks. The dictionary is expected to keep only paths that load and to return null for Desert.
 * The assembly attribute stops tests running in parallel, because they share static scene and
 * clock state.
 */
using System.IO;
using Gopher;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class ResourceDictionaryTests
{
	[Fact]
	public void PrecachesFindsAndGetsFilesUnderResources()
	{
		Directory.CreateDirectory( "Resources/Levels" );
		File.WriteAllText( "Resources/Levels/Forest.txt", "" );
		var dictionary = new GameObject( "Dictionary", typeof( ResourceDictionary ) ).GetComponent<ResourceDictionary>();

		Assert.False( dictionary.HasCached() );
		dictionary.Precache( "Levels/Forest" );
		dictionary.Precache( "Levels/Desert" );
		Assert.True( dictionary.HasCached() );
		Assert.True( dictionary.HasElement( "Levels/Forest" ) );
		Assert.False( dictionary.HasElement( "Levels/Desert" ) );
		Assert.Equal( "Forest", dictionary.GetResource( "Levels/Forest" ).name );
		Assert.Null( dictionary.GetResource( "Levels/Desert" ) );
	}
}
