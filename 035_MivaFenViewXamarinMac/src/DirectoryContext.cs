/*
 * Holds the component's version strings as compile-time constants; the first one is private to the
 * class.
 */
using System;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Holds version information.
	/// </summary>
	internal class DirectoryContext
	{
		const string Version = "15.3.3";

		internal const string BuildVersion = "15.3.3.0";

		internal const String ReleaseDate = "15.3.3";
	}
}
