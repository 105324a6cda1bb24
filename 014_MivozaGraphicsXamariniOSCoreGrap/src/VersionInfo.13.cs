/*
 * Holds version strings as compile-time constants; C# copies const values into any code that reads
 * them, so other assemblies keep the values they were built with.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
	using global::CoreGraphics;

	using MivaFen.PdfFunctions;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.RenderingSurfaces; 
	
    internal class VersionInfo
    {
        private const string ProductVersion = "14.0.1";
        internal const string AssemblyVersion = "14.0.1.0";
        internal const string FileVersion = "14.0.1";
    }
}
