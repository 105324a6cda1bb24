/*
 * Buffers bytes bound for a stream in a fixed 65536-byte array. fontHeader counts the bytes held,
 * and RemoveVector writes them out and resets the counters.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    internal class ActionTree
    {
        internal Byte[] handlerID;

        internal Int32 wrapperHandle;

        internal Int32 previousReason;

        internal Int32 fontHeader;

        Stream pathCount;

        internal ActionTree(Stream handlerID)
        {
            this.pathCount = handlerID;
            wrapperHandle = 65536;
            this.handlerID = new Byte[wrapperHandle];
            previousReason = 0;
            fontHeader = 0;
        }

        /// <summary>
        /// Writes only the first fontHeader bytes, skips the write when the buffer is empty, and
        /// always returns true.
        /// </summary>
        internal Boolean RemoveVector()
        {
            if (fontHeader > 0)
            {
                pathCount.Write(handlerID, 0, fontHeader);
                fontHeader = 0;
                previousReason = 0;
            }

            return true;
        }

    }
}
