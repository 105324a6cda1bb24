/*
 * Compile-time version constants: AssemblyVersion appends a fourth ".0" part to 14.0.2, and
 * ProductVersion keeps the three-part form.
 */
using System.Reflection;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;
using MivaFen.Graphics;
using SkiaSharp;

namespace Mivoza.Graphics.Win.Skia
{
	/// <summary>
	/// Holds the version information of the assembly.
	/// </summary>
	class VersionInfo
	{
		#region Constants

		private const string BaseVersion = "14.0.2";
		internal const string AssemblyVersion = "14.0.2" + ".0";
		internal const string ProductVersion = "14." + "0.2";
		#endregion
	}
}
