/*
 * Holds three version strings as compile-time constants, one private and two internal.
 */
namespace   MivaFen.        View.Win
{
    
    internal class Selection 
    {
        private const   string  ShortVersion   = "15.3.2";

        internal const  string  FullVersion  = "15.3.2.0";

        internal const  string  BuildVersion = "15.3.2";
    }
}
