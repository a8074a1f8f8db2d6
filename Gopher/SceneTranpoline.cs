namespace Gopher
{
	using System;
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// The global, single-instance object to move from one scene to another
	/// using a loading scene in between. It reserves two additional scenes to
	/// do the loading. It implements a generic way of transitioning with a
	/// loader that takes pre and post load actions.
	/// </summary>
	public class SceneTranpoline : MonoBehaviour
	{
		#region Fields

		private ILoaderFactory loaderFactory;

		/// <summary>
		/// If LoadAsync has run at least once.
		/// </summary>
		private bool calledLoadOnce;

		/// <summary>
		/// If the transition routine is running.
		/// </summary>
		private bool isLoading;

		/// <summary>
		/// The loader implementation instance.
		/// </summary>
		private ILoader loader;
		#endregion

		#region Properties
		/// <summary>
		/// Returns true when LoadAsync has run at least once.
		/// </summary>
		public bool CalledLoadOnce
		{
			get
			{
				return this.calledLoadOnce;
			}
		}

		/// <summary>
		/// True while the SceneTranpoline instance is running the transition
		/// routine.
		/// </summary>
		public bool IsLoading
		{
			get
			{
				return this.isLoading;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the loader as the specified type.
		/// </summary>
		/// <returns>The loader as the specified type.</returns>
		public T GetLoader<T>() where T : class, ILoader
		{
			// Before the first LoadAsync this is null. A loader that is not a T throws
			// InvalidCastException.
			return (T)this.loader;
		}

		/// <summary>
		/// Initializes the SceneTranpoline component.
		/// </summary>
		private void Awake()
		{
			// The object must survive both scene loads, or its coroutines and OnLevelWasLoaded
			// would stop halfway through the transition.
			UnityEngine.Object.DontDestroyOnLoad( this.gameObject );

			// The factory is looked up by its unqualified name at runtime. The type needs a public
			// parameterless constructor and must implement ILoaderFactory. If the name is not
			// found, Type.GetType returns null and CreateInstance throws.
			Type loaderFactoryType = Type.GetType( "SceneTranpolineLoaderFactory" );
			this.loaderFactory = (ILoaderFactory)Activator.CreateInstance( loaderFactoryType );
		}

		/// <summary>
		/// Transits to the next scene. A loader component is instantiated.
		/// Calling this multiple times while it's transitioning will result in
		/// a no-op.
		/// </summary>
		/// <param name="nextScene">The next scene name to load at the end of
		/// the transition.</param>
		/// <param name="args">Optional arguments to instantiate the loader
		/// implementation instance with.</param>
		public void LoadAsync( string nextScene, params object[] args )
		{
			// A call made mid-transition is dropped, not queued, so its scene and args are lost.
			if ( this.isLoading )
				return;

			this.calledLoadOnce = true;
			this.isLoading = true;

			// The loader is replaced on every accepted call, so GetLoader returns the latest one.
			this.loader = this.loaderFactory.CreateLoader( nextScene, args );
			StartCoroutine( LoadLoadingScene() );
		}

		/// <summary>
		/// Loads the loading scene.
		/// </summary>
		private IEnumerator LoadLoadingScene()
		{
			this.loader.OnPreloadStart();

			AsyncOperation op = Application.LoadLevelAsync(
				this.loader.LoadingScene );
			// The scene loads in the background, but switching to it waits until the loader
			// reports that preloading is done.
			op.allowSceneActivation = false;

			while ( !this.loader.HasPreloaded() )
				yield return null;

			op.allowSceneActivation = true;

			// Waits until the loading scene is activated. The next stage starts from
			// OnLevelWasLoaded, not from here.
			yield return op;
		}

		/// <summary>
		/// Kicks off loading the next scene routine when the loading scene
		/// loads.
		/// </summary>
		/// <param name="level">The loaded level.</param>
		private void OnLevelWasLoaded( int level )
		{
			if ( !this.isLoading )
				return;

			// This callback fires for every level load, including the next scene. The name check
			// starts the second stage only for the loading scene.
			if ( this.loader.LoadingScene == Application.loadedLevelName )
				StartCoroutine( LoadNextScene() );
		}

		/// <summary>
		/// Loads the next scene.
		/// </summary>
		private IEnumerator LoadNextScene()
		{
			// Delays OnLoadStart by one frame after the loading scene has loaded.
			yield return null;
			this.loader.OnLoadStart();

			AsyncOperation op = Application.LoadLevelAsync(
				this.loader.NextScene );
			op.allowSceneActivation = false;

			while ( !this.loader.HasLoaded() )
				yield return null;

			op.allowSceneActivation = true;

			yield return op;

			// Post-loading starts only after the next scene is active.
			this.loader.OnPostloadStart();
			while ( !this.loader.HasPostloaded() )
				yield return null;

			// Cleared before OnFinished, so OnFinished can start another LoadAsync.
			this.isLoading = false;
			this.loader.OnFinished();
		}
		#endregion

		/// <summary>
		/// An interface for loaders.
		/// </summary>
		public interface ILoader
		{
			/// <summary>
			/// Gets the loading scene name.
			/// </summary>
			string LoadingScene { get; }

			/// <summary>
			/// Gets the next scene name.
			/// </summary>
			string NextScene { get; }

			/// <summary>
			/// A start point of the preloading process.
			/// </summary>
			void OnPreloadStart();

			/// <summary>
			/// Returns true when pre-loading is complete.
			/// </summary>
			/// <returns>True when pre-loading is complete.</returns>
			bool HasPreloaded();

			/// <summary>
			/// A start point of the loading process.
			/// </summary>
			void OnLoadStart();

			/// <summary>
			/// Returns true when loading is complete.
			/// </summary>
			/// <returns>True when loading is complete.</returns>
			bool HasLoaded();

			/// <summary>
			/// A start point of the post loading process.
			/// </summary>
			void OnPostloadStart();

			/// <summary>
			/// Returns true when post-loading is done.
			/// </summary>
			/// <returns>True when post-loading is done.</returns>
			bool HasPostloaded();

			/// <summary>
			/// Called when everything finished loading.
			/// </summary>
			void OnFinished();
		}

		/// <summary>
		/// An interface to implement concrete loader instance factory.
		/// </summary>
		public interface ILoaderFactory
		{
			/// <summary>
			/// Creates a loader instance.
			/// </summary>
			/// <param name="nextScene">A next scene name.</param>
			/// <param name="args">Optional arguments.</param>
			/// <returns>A loader instance.</returns>
			ILoader CreateLoader( string nextScene, params object[] args );
		}
	}
}
