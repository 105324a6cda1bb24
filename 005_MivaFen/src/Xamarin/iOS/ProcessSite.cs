/*
 * Mutable holder for an int, a ClientService reference and a flag, all left at their defaults by
 * the constructor.
 */
using UIKit;

namespace MivaFen.Xamarin.iOS
{
    internal class ProcessSite
	{
        internal int CopyPackage { get; set; }

        public ProcessSite()
        {
        }

        internal ClientService DisconnectWindow { get; set; }

        internal bool TestIcon { get; set; }
    }
}
