/*
 * Holds the library's version numbers as compile-time string constants.
 */
using System;

namespace MivaFen.View.Xamarin.Android 
{
	internal class VersionInfo
	{
		private const string Version = "14.0.5";

		internal const string AssemblyVersion = "14.0.5.0";

		internal const string FileVersion = "14.0.5";
	}
}
