// Stand-in for the engine (UnityEngine): its frame loop, time, randomness, log, application and
// resources, written from the game's calls. Engine.Frame is the stand-in's own call for the host.
namespace UnityEngine
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	public static class Engine
	{
		/// <summary>
		/// Runs one frame: moves time on, sends Start and Update, resumes the coroutines, then loads
		/// the levels whose activation is allowed.
		/// </summary>
		public static void Frame( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			Time.unscaledTime += deltaTime;
			MonoBehaviour[] live = GameObject.LiveBehaviours();
			foreach ( MonoBehaviour behaviour in live )
				if ( behaviour.Running )
					behaviour.Begin();
			foreach ( MonoBehaviour behaviour in live )
				if ( behaviour.Running )
					behaviour.Send( "Update" );
			foreach ( MonoBehaviour behaviour in live )
				behaviour.RunCoroutines();
			foreach ( AsyncOperation op in Application.pending.ToArray() )
				if ( op.allowSceneActivation )
					Application.LoadLevel( op );
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public static class Random
	{
		public static float value
		{
			get { return (float)System.Random.Shared.NextDouble(); }
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
	}

	public enum SystemLanguage
	{
		English,
		Japanese,
	}

	public class AsyncOperation
	{
		internal string level;

		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
		private static readonly List<string> levels = new List<string>();

		/// <summary>
		/// Read from the system's locale: Japanese when LANG starts with "ja", else English.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable( "LANG" ) ?? "";
				return lang.StartsWith( "ja" ) ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		public static string loadedLevelName { get; private set; }

		public static AsyncOperation LoadLevelAsync( string name )
		{
			var op = new AsyncOperation { level = name };
			pending.Add( op );
			return op;
		}

		/// <summary>
		/// Destroys what DontDestroyOnLoad did not keep (a loaded level adds nothing), then sends
		/// OnLevelWasLoaded with the level's index, numbered in the order names are first loaded.
		/// </summary>
		internal static void LoadLevel( AsyncOperation op )
		{
			pending.Remove( op );
			foreach ( GameObject go in GameObject.all.ToArray() )
				if ( go.transform.parent == null && !go.keptOnLoad )
					Object.Destroy( go );
			loadedLevelName = op.level;
			op.isDone = true;
			if ( !levels.Contains( op.level ) )
				levels.Add( op.level );
			foreach ( MonoBehaviour behaviour in GameObject.LiveBehaviours() )
				behaviour.Send( "OnLevelWasLoaded", levels.IndexOf( op.level ) );
		}
	}

	public class Sprite : Object
	{
	}

	public static class Resources
	{
		/// <summary>
		/// The file under Resources/ of the working directory whose path without its extension is
		/// path, as an object named after the file; null when there is none.
		/// </summary>
		public static Object Load( string path )
		{
			string dir = Path.Combine( "Resources", Path.GetDirectoryName( path ) );
			string file = Directory.Exists( dir ) ? Directory.GetFiles( dir )
				.FirstOrDefault( f => Path.GetFileNameWithoutExtension( f ) == Path.GetFileName( path ) ) : null;
			return file == null ? null : new Object { name = Path.GetFileNameWithoutExtension( file ) };
		}
	}
}
