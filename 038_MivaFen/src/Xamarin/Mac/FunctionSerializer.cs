/*
 * Implements an incremental parser. GeneratePlugin creates the parse state, and JoinPlugin appends
 * each incoming chunk to that state's growable buffer, then advances a stage machine (header,
 * descriptors, payloads, end) as far as the buffered bytes allow. The state persists between
 * calls, so a caller keeps feeding chunks to the same TreeNodeTable until the end stage is
 * reached. DetachQueue and ExtractWindow read big-endian integers from byte arrays.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    internal class FunctionSerializer
    {
internal static TreeNodeTable GeneratePlugin(ActionLoader  flags, TreeNodeTable outputStream)
    {
        TreeNodeTable tree = new TreeNodeTable();

        tree.addressInstance = flags;
        tree.queryHeader = outputStream;

        // If the addressInstance flag bit is set, parsing skips the header stage and starts at the
        // descriptor stage; otherwise the header is read first.
        tree.logHandle = ((flags & ActionLoader.addressInstance) == ActionLoader.addressInstance)
            ? ServerSite.queryHeader
            : ServerSite.addressInstance;

        tree.currentCategory = null;

        tree.timerSet = 0;
        // Starts with room for 16 descriptors and 4 PluginInfo slots; the loop below fills all 4
        // slots with defaults.
        tree.nextWindow = 16;
        tree.variableCount = new List<FileDictionary>(tree.nextWindow);

        tree.queryList = 0;
        tree.uriToken = 0;

        tree.pathPosition = 4;
        tree.variableCollection = new List<PluginInfo>(tree.pathPosition);

        for (int i = 0; i < tree.pathPosition; i++)
        {
            tree.variableCollection.Add(new PluginInfo());
            tree.variableCollection[i].addressInstance = MethodList.addressInstance;
            tree.variableCollection[i].queryHeader = 0;
            tree.variableCollection[i].variableCount = null;
        }

        return tree;
    }

internal static int DetachQueue(byte[] data)
{
    return DetachQueue(data, 0);
}

/// <summary>
/// Reads 4 bytes big-endian. Near the end of the array the missing low bytes count as zero, e.g.
/// {0x01, 0x02} at offset 0 gives 0x01020000; an offset at or past the end gives 0.
/// </summary>
internal static int DetachQueue(byte[] data, int offset)
{
    if (offset + 4 < data.Length)
    {
        return ((data[offset + 0] << 24) |
        (data[offset + 1] << 16) |
        (data[offset + 2] << 8 ) |
        (data[offset + 3]));
    }

    if (offset >= data.Length)
    {
        return 0;
    }

    int sync = 0;

    for (int i = 0; i < data.Length - offset; i++)
    {
        sync |= data[offset + i] << ((3 - i) << 3);
    }

    return sync;
}

internal static int ExtractWindow(byte[] data)
{
    return ExtractWindow(data, 0);
}

/// <summary>
/// Reads 2 bytes big-endian without bounds checks, e.g. {0x12, 0x34} gives 0x1234; with fewer than
/// 2 bytes left it throws IndexOutOfRangeException.
/// </summary>
internal static int ExtractWindow(byte[] data, int offset)
{
    return (data[offset] << 8) | (data[offset + 1]);
}


/// <summary>
/// currentCategory holds the data, urlHandle is its capacity, lockHeader is the read position and
/// parentManager the write end, so parentManager - lockHeader is the count of unconsumed bytes.
/// Returns 0 when it needs more input or has finished, or a negative code from DisconnectPlugin.
/// </summary>
internal static int JoinPlugin(TreeNodeTable tree, byte[] incomingBuffer)
{
    //
    // load data into the buffer
    //
    int incomingBytes = incomingBuffer.Length;
    int blockSize = 1 << 10;

    if (tree.currentCategory == null)
    {
        // The first buffer is at least 2048 bytes because the size doubles before the test; 3000
        // incoming bytes go 1024 to 2048 to 4096.
        int newSize = blockSize;

        do
        {
            newSize <<= 1;
        }
        while (newSize < incomingBytes);

        tree.currentCategory = new byte[newSize];
        tree.urlHandle       = newSize;
        tree.lockHeader      = 0;
        tree.parentManager   = 0;
    }
    else if (tree.parentManager + incomingBytes > tree.urlHandle)
    {
        // Shifting is chosen only when the read position lies in the first half and pending plus
        // incoming bytes fit the current capacity; otherwise a larger buffer is allocated.
        if ((tree.lockHeader <= (tree.urlHandle >> 1))
            && (tree.parentManager - tree.lockHeader + incomingBytes <= tree.urlHandle))
        {
            //	We can achieve enough space by shifting back the data in the buffer.
            Buffer.BlockCopy(tree.currentCategory, (int)tree.lockHeader, tree.currentCategory, 0, (int)(tree.parentManager - tree.lockHeader));
        }
        else
        {
            //	We need a bigger buffer. Allocate a new one and copy the pending data into it.

            byte[] newBuffer = null;

            int newSize = blockSize;

            do
            {
                newSize <<= 1;
            }
            while (newSize < (tree.parentManager - tree.lockHeader) + incomingBytes);

            newBuffer = new byte[newSize];
            Buffer.BlockCopy(tree.currentCategory, (int)tree.lockHeader, newBuffer, 0, (int)(tree.parentManager - tree.lockHeader));
            tree.currentCategory = newBuffer;
            tree.urlHandle = newSize;
        }

        // Either way the pending bytes now start at index 0, so both positions are rebased.
        tree.parentManager -= tree.lockHeader;
        tree.lockHeader = 0;
    }

    Buffer.BlockCopy(incomingBuffer, 0, tree.currentCategory, (int)tree.parentManager, incomingBytes);
    tree.parentManager += (uint)incomingBytes;


    //
    // start processing of the buffer
    //
    while (true)
    {
        switch (tree.logHandle)
        {
            //
            //	Stage: Reading Header
            //
            case ServerSite.addressInstance:
                {
                    //	We need at least 9 bytes to read header.
                    if ((tree.parentManager - tree.lockHeader) < 9)
                    {
                        return 0;
                    }

                    // Byte 8 holds flags: bit 2 clear means a 4-byte value follows at offset 9,
                    // making a 13-byte header. Bit 1 chooses interleaving each descriptor with its
                    // payload over reading all descriptors first.
                    tree.activeUrl = tree.currentCategory[(int)tree.lockHeader + 8];

                    if ((tree.activeUrl & 2) == 0)
                    {
                        //	We need at least 13 bytes to read header.
                        if ((tree.parentManager - tree.lockHeader) < 13)
                        {
                            return 0;
                        }

                        tree.namesCount = DetachQueue(tree.currentCategory, (int)tree.lockHeader + 9);
                        tree.lockHeader += 13;
                    }
                    else
                    {
                        tree.namesCount = 0;
                        tree.lockHeader += 9;
                    }

                    if ((tree.activeUrl & 1) != 0)
                    {
                        tree.logHandle = ServerSite.queryHeader;
                    }
                    else
                    {
                        tree.logHandle = ServerSite.urlHandle;
                    }

                    break;
                }

            case ServerSite.queryHeader:
            case ServerSite.urlHandle:
                {
                    int bytesRead = 0;

                    // A null result means the buffered bytes do not yet hold a full descriptor;
                    // the read position stays put, so the next call retries from the same place.
                    FileDictionary sf = FileDictionary.ConnectActivity(tree, tree.currentCategory, (int)tree.lockHeader, (int)(tree.parentManager - tree.lockHeader), ref bytesRead);

                    if (sf == null)
                    {
                        return 0;
                    }

                    tree.lockHeader += (uint)bytesRead;

                    tree.variableCount.Add(sf);
                    tree.timerSet++;

                    if (tree.logHandle == ServerSite.urlHandle)
                    {
                        // In all-descriptors-first mode, a descriptor whose low 6 bits equal 51
                        // ends the descriptor list and switches to reading payloads.
                        if ((sf.queryHeader & 63) == 51)
                        {
                            tree.logHandle = ServerSite.lockHeader;
                        }
                    }
                    else
                    {
                        tree.logHandle = ServerSite.currentCategory;
                        continue;
                    }

                    break;
                }

            case ServerSite.currentCategory:
            case ServerSite.lockHeader:
                {
                    // Payloads are consumed in the order their descriptors were added, indexed by
                    // queryList; the descriptor's urlHandle is the payload length.
                    FileDictionary sf = tree.variableCount[tree.queryList];

                    if (sf.urlHandle > (tree.parentManager - tree.lockHeader))
                    {
                        return 0;
                    }

                    int ret = FileDictionary.DisconnectPlugin(tree, sf, tree.currentCategory, (int)tree.lockHeader);

                    // The payload is consumed and the stage advanced even when DisconnectPlugin
                    // failed; the check below then overrides the stage with the end state.
                    tree.lockHeader += sf.urlHandle;

                    tree.queryList++;

                    if (tree.logHandle == ServerSite.lockHeader)
                    {
                        // Once every collected descriptor has had its payload read, the end state
                        // is reached, and later calls only buffer their data and return 0.
                        if (tree.queryList == tree.timerSet)
                        {
                            tree.logHandle = ServerSite.parentManager;
                        }
                    }
                    else
                    {
                        tree.logHandle = ServerSite.queryHeader;
                    }

                    if (ret < 0)
                    {
                        tree.logHandle = ServerSite.parentManager;
                        return ret;
                    }

                    break;
                }

            case ServerSite.parentManager:
                return 0;
        }
    }
}

    }
}
