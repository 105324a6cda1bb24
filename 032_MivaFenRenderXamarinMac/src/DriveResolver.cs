/*
 * Declares the pixel-span operations as virtual methods with default bodies, so a subclass such as
 * Network does the real work in the overloads it overrides. Calling any overload on a bare
 * DriveResolver throws NotSupportedException, except the six-argument IncreaseDevice, which
 * returns without touching its arguments.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// As Network fills them in, each operation comes in two shapes. The seven-argument one takes
    /// destination array and start, pixel count, source array and start, and mask bytes and start.
    /// The six-argument one replaces the source span with a single packed int colour.
    /// </summary>
    internal class DriveResolver
    {
        public DriveResolver()
        {
        }

        internal virtual void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            throw new NotSupportedException();
        }

        internal virtual void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            throw new NotSupportedException();
        }

        internal virtual void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            throw new NotSupportedException();
        }

        internal virtual void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other defaults, this body is empty, so calling it on a base instance leaves
        /// the destination unchanged instead of throwing.
        /// </summary>
        internal virtual void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
        }
    }
}
