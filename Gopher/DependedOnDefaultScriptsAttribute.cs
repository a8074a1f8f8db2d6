namespace Gopher
{
	using System;

	/// <summary>
	/// Marks a class that depends on the default scripts. Nothing reads it.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class )]
	public class DependedOnDefaultScriptsAttribute : Attribute
	{
	}

}
