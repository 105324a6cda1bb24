/*
 * Version constants; the assembly version adds a fourth component to the file version.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class VersionInfo
	{
		const string Version = "15.4.1";
		internal const string AssemblyVersion = "15.4.1.0";
		internal const string FileVersion = "15.4.1";
	}
}
