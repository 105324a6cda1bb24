/*
 * Keeps the version strings as compile-time constants; only AssemblyVersion and FileVersion are
 * visible outside the class.
 */
using Android.Graphics;
using SkiaSharp;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;
using MivaFen.PdfFunctions;
using System.Reflection;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class VersionInfo
	{
        private const string Version = "14.0.1";

        internal const string AssemblyVersion = "14.0.1.0";

        internal const string FileVersion = "14.0.1";
    }
}
