/*
 * Checks that LoadAsync goes through the Loading scene to Title and that the second LoadAsync,
 * made while loading, changes nothing. It also checks that the trampoline's object survives the
 * loads while other objects are destroyed, and that the factory made a SceneTranpolineLoader.
 * Frames run until IsLoading clears, with at most 100 frames.
 */
using System.Collections.Generic;
using Gopher;
using UnityEngine;
using Xunit;

public class SceneTranpolineTests
{
	class LevelLog : MonoBehaviour
	{
		public List<string> levels = new List<string>();

		void OnLevelWasLoaded( int level )
		{
			levels.Add( Application.loadedLevelName );
		}
	}

	[Fact]
	public void LoadAsyncGoesThroughTheLoadingSceneToTheNextScene()
	{
		var tranpolineObject = new GameObject( "Tranpoline", typeof( SceneTranpoline ), typeof( LevelLog ) );
		var tranpoline = tranpolineObject.GetComponent<SceneTranpoline>();
		var other = new GameObject( "Other" );

		tranpoline.LoadAsync( "Title" );
		tranpoline.LoadAsync( "Options" );
		for ( int frame = 0; tranpoline.IsLoading && frame < 100; frame++ )
			Engine.Frame( 0.1f );

		Assert.False( tranpoline.IsLoading );
		Assert.Equal( new[] { "Loading", "Title" }, tranpolineObject.GetComponent<LevelLog>().levels );
		Assert.True( tranpolineObject );
		Assert.False( other );
		Assert.Equal( "Title", tranpoline.GetLoader<SceneTranpolineLoader>().NextScene );
		Assert.True( tranpoline.CalledLoadOnce );
	}
}
