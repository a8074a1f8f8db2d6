namespace Gopher
{
	using System;
	using UnityEngine;

	/// <summary>
	/// Forwards every call to a ResourcePrecacher. That instance is created in Awake, so calls made
	/// before Awake run against a null precacher.
	/// </summary>
	public class ResourceDictionary : MonoBehaviour
	{
		#region Fields
		/// <summary>
		/// A ResourcePrecacher component.
		/// </summary>
		private ResourcePrecacher precacher;
		#endregion

		#region Methods
		/// <summary>
		/// Intitialize the ResourcePrecacher component.
		/// </summary>
		private void Awake()
		{
			this.precacher = new ResourcePrecacher();
		}

		/// <summary>
		/// Cache a resource from the given path.
		/// </summary>
		/// <param name="path">A resource path.</param>
		public void Precache( string path )
		{
			this.precacher.Precache( path );
		}

		/// <summary>
		/// Returns true if a resource is found at the given path.
		/// </summary>
		/// <param name="path">A resource path.</param>
		/// <returns>True if a resource was found.</returns>
		public bool HasElement( string path )
		{
			// Unlike GetResource, this only reports whether a resource exists at the path.
			return this.precacher.HasElement( path );
		}

		/// <summary>
		/// Returns true if at least one resource is cached.
		/// </summary>
		/// <returns>True if at least one resource is cached.</returns>
		public bool HasCached()
		{
			return this.precacher.HasCached();
		}

		/// <summary>
		/// Returns the resource at the given path.
		/// </summary>
		/// <param name="path">A resource path.</param>
		/// <returns>The resource.</returns>
		public UnityEngine.Object GetResource( string path )
		{
			return this.precacher.GetResource( path );
		}
		#endregion
	}

}
