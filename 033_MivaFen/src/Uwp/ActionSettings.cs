/*
 * Holds plain internal fields, mostly unsigned and signed 16-bit values plus one byte array, with
 * no behavior, so other code reads and assigns them directly.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    internal class ActionSettings 
    {
        internal UInt16 captionPosition;
        internal byte[] syncObject;
        internal UInt16 nextTimer;
        internal UInt16 wrapperCache;
        internal UInt16 filterCache;
        internal UInt16 uriList;

        internal Int16 activeQuery;
        internal Int16 currentOutput;
        internal Int16 versionInstance;
        internal Int16 lastHandler;
        internal Int16 urlID;
        internal Int16 currentVersion;
        internal Int16 windowPosition;
    }
}
