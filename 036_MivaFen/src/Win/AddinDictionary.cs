/*
 * Holds five settable values of different types and has no behaviour of its own.
 */
namespace MivaFen.Win
{
    internal class AddinDictionary
    {
        internal DiskAttribute DisconnectMemory { get; set; }

        internal FunctionManager GenerateToolbar { get; set; }

        internal uint FindTemplate { get; set; }

        internal double SelectDisk { get; set; }

        internal int FindComponent { get; set; }
    }
}
