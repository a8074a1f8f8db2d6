namespace Gopher
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Loads resources with Resources.Load and keeps them by path.
	/// </summary>
	public class ResourcePrecacher
	{
		#region Fields
		/// <summary>
		/// The loaded resources, keyed by path.
		/// </summary>
		private Dictionary<string, UnityEngine.Object> resources
			= new Dictionary<string, UnityEngine.Object>();
		#endregion

		#region Methods
		/// <summary>
		/// Loads the resource at the given path and keeps it when one is found.
		/// </summary>
		/// <param name="path">A resource path.</param>
		public void Precache( string path )
		{
			UnityEngine.Object resource = Resources.Load( path );
			if ( resource != null )
				this.resources[path] = resource;
		}

		/// <summary>
		/// Returns true if a resource is kept for the given path.
		/// </summary>
		/// <param name="path">A resource path.</param>
		/// <returns>True if a resource is kept.</returns>
		public bool HasElement( string path )
		{
			return this.resources.ContainsKey( path );
		}

		/// <summary>
		/// Returns true if at least one resource is kept.
		/// </summary>
		/// <returns>True if at least one resource is kept.</returns>
		public bool HasCached()
		{
			return 0 < this.resources.Count;
		}

		/// <summary>
		/// Returns the kept resource, loading and keeping it first when it isn't kept yet.
		/// </summary>
		/// <param name="path">A resource path.</param>
		/// <returns>The resource, or null if there is none.</returns>
		public UnityEngine.Object GetResource( string path )
		{
			if ( !HasElement( path ) )
				Precache( path );

			UnityEngine.Object resource;
			this.resources.TryGetValue( path, out resource );
			return resource;
		}
		#endregion
	}

}
