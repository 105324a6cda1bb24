/*
 * Holds the assembly and file version strings for this library as constants.
 */
using System;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class VersionInfo
	{
		const string Version = "15.3.3";
		internal const string AssemblyVersion = "15.3.3.0";
		internal const string FileVersion = "15.3.3";
	}
}
