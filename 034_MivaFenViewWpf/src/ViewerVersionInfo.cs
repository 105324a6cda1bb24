/*
 * Holds the viewer's file, product and assembly version strings as compile-time constants; the
 * class has no state, and its constructor does nothing.
 */
namespace MivaFen.View.Wpf
{
    internal class ViewerVersionInfo
    {
        #region Constructors (1) 

        public ViewerVersionInfo()
        {
        }

        #endregion Constructors 

        #region Fields (3) 

        internal const string FILE_VERSION = "15.0.0";
        private const string PRODUCT_VERSION = "15.0.0";
        internal const string ASSEMBLY_VERSION = "15.0.0.0";

        #endregion Fields 
    }
}
