/*
 * Holds unsigned and signed 16-bit fields plus a byte array, with no methods, so it does no
 * checking of its own.
 */
using System;

namespace MivaFen.Inspector{
internal class ImageLayout
{
internal ushort lineAvailable;
/// <summary>
/// Starts null until something assigns it, and no length is enforced here.
/// </summary>
internal Byte[] managerInitialized;
internal UInt16 activeMessage;
internal UInt16 lastPropStore;
internal UInt16 childVariable;
internal UInt16 messageCollection;
internal short activeManager;
internal short addressAvailable;
internal short lockMap;
internal short rootUri;
internal short currentName;
internal short categoryEnabled;
internal short childAddress;
}
}
