/*
 * Holds version strings as compile-time constants, visible only within this assembly.
 */
namespace MivaFen.Render.Mono
{
    internal class VersionInfo
    {

        /// <summary>
        /// Private, unlike the other two, so only this class can read it.
        /// </summary>
        private const string ShortVersion = "15.2.1";
        
        internal const string FullVersion = "15.2.1.0";
        
        internal const string ProductVersion = "15.2.1";
        
    }
}
