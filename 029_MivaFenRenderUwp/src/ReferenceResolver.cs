using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Base routine set. Every operation throws NotSupportedException unless a subclass overrides
    /// it, except the solid-fill 3-byte ToggleView, which silently does nothing.
    /// </summary>
    internal class ReferenceResolver
    {

        internal virtual void ConnectDatabase(int[] versionID, int lastData, int colorInitialized, int[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectDatabase(int[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectDatabase(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            throw new NotSupportedException();
        }

        internal virtual void ConnectDatabase(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void UnregisterClient(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            throw new NotSupportedException();
        }

        internal virtual void UnregisterClient(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void EnableClient(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            throw new NotSupportedException();
        }

        internal virtual void EnableClient(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            throw new NotSupportedException();
        }

        internal virtual void ToggleView(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This overload is a no-op in the base class rather than throwing, so callers of an
        /// unsupported mode draw nothing here.
        /// </summary>
        internal virtual void ToggleView(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
        }
    }
}
