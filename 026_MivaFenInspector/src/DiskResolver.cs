/*
 * Holds two public string constants, "Speaker" and "Microphone"; the constructor does nothing.
 */
using DevExpress.XtraEditors;
using MivaFen.Core;

namespace MivaFen.Inspector
{
    public class DiskResolver
    {
        public const string lineAvailable = "Speaker";
        public const string managerInitialized = "Microphone";

        public DiskResolver()
        {
        }
    }
}
