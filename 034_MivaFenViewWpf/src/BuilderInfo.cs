/*
 * Holds version string constants, and only wrapperID and addressList can be reached from other
 * types.
 */
namespace MivaFen.View.Wpf
{
    #region BuilderInfo
    internal class BuilderInfo
    {
        internal const string wrapperID = "14.0.0.0";
        private const string productVersion = "14.0.0";
        internal const string addressList = "14.0.0";

    }
    #endregion BuilderInfo
}
