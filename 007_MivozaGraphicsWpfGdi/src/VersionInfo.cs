/*
 * Holds the product, assembly and file version strings as compile-time constants.
 */
using System;

using System.Drawing;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class VersionInfo
    {
        private const String productVersion = "15.2.0";
        internal const String AssemblyVersion = "15.2.0.0";
        internal const String FileVersion = "15.2.0";
    }
}
