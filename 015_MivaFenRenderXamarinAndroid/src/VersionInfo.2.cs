/*
 * Holds the assembly's version strings as compile-time constants, with no runtime logic.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.Resources;

    #region Internal Types

    /// <summary>
    /// Version information of the rendering assembly.
    /// </summary>
    internal class VersionInfo
    {
		#region Constant Fields

        private const string ProductVersion = "15.2.1";
        /// <summary>
        /// This is the four-part form; the other two constants use three parts.
        /// </summary>
        internal const string AssemblyVersion = "15.2.1.0";
		internal const string InformationalVersion = "15.2.1";

        #endregion
    }
    #endregion
}
