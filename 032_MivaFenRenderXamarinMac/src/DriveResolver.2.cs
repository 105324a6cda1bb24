/*
 * Declares the blend entry points as virtual methods with empty bodies, each name in two forms:
 * seven arguments taking a source array with its offset plus a mask array with its offset, and six
 * arguments taking one packed int color plus a mask array with its offset.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    /// <summary>
    /// Not abstract, so it can be created directly; any overload a subclass leaves alone returns
    /// without touching the destination.
    /// </summary>
    public class DriveResolver
    {
        internal virtual void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance) { }
        internal virtual void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet) { }
        internal virtual void OrderNetwork(Byte[] activeOptions, int parentFilter, int messageCount, Byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance) { }
        internal virtual void OrderNetwork(Byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet) { }
        internal virtual void ClearVector(Byte[] activeOptions, int parentFilter, int messageCount, Byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance) { }
        internal virtual void ClearVector(Byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet) { }
        internal virtual void UpdateSelection(Byte[] activeOptions, int parentFilter, int messageCount, Byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance) { }
        internal virtual void UpdateSelection(Byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet) { }
        internal virtual void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance) { }
        internal virtual void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet) { }
    }
}
