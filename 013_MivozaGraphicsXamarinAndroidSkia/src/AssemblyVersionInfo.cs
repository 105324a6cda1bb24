/*
 * Holds the file, assembly and product version strings as constants; the class has no behaviour.
 */
#region


#endregion

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class AssemblyVersionInfo
    {
        internal const string FileVersion = "15.3.0";
        internal const string AssemblyVersion = "15.3.0.0"; 
        private const string ProductVersion = "15.3.0";
        

        public AssemblyVersionInfo()
        {
        }
    }
}
