/*
 * Holds the product, assembly and file version strings as constants and has no other logic.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Version information.
    /// </summary>
    internal class Options
    {
        private const string ProductVersion = "15.0.0";
        internal const string AssemblyVersion = "15.0.0.0";
        internal const string FileVersion = "15.0.0";

        /// <summary>
        /// Constructor.
        /// </summary>
        public Options()
        {
        }
    }
}
