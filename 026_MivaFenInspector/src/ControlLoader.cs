/*
 * Void callback type that takes a PartitionInfo and a DirectoryLoader.
 */
namespace MivaFen.Inspector
{
    internal delegate void ControlLoader ( PartitionInfo img, DirectoryLoader gs );
}
