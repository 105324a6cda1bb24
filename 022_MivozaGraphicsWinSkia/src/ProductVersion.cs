/*
 * Holds the assembly's file and assembly version strings as constants.
 */
using System;

namespace Mivoza.Graphics.Win.Skia
{
    class ProductVersion
    {
        internal const string FileVersion = "15.3.2";
        internal const string AssemblyVersion = "15.3.2.0";
        private const string Version = "15.3.2";
    }
}
