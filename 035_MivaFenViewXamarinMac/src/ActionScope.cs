/*
 * Holds version strings as compile-time constants for the assembly and its package.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class ActionScope
	{
		internal const string versionToken = "15.2.1.0";

        #region NUGET
        const string packageVersion = "15.2.1";
        internal const string activeWrapper = "15.2.1";
        #endregion
    }
}
