/*
 * Holds the version strings as constants; AssemblyVersion adds a fourth part to the three-part
 * FileVersion.
 */
using System;
using System.IO.Compression;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class VersionInfo
    {
        private const String Version = "14.1.0";
        internal const String AssemblyVersion = "14.1.0.0";
        internal const String FileVersion = "14.1.0";
    }
}
