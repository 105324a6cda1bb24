/*
 * Parses a small record at the stream's current position: two 16-bit header values, then a count
 * and that many 16-bit entries, all read with the inherited OtfTable readers that share the
 * instance's isValid flag. EmulatorSet calls it at an offset it computes itself and passes a
 * length of zero.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class DatabaseStream : OtfTable
{
    private ushort firstLine;

    private ushort lockHeader;

    private ushort[] nodeToken;

    internal ushort UpdateDatabase
    {
        get
        {
            return firstLine;
        }
        set
        {
            firstLine = value;
        }
    }

    internal ushort LoadDialog
    {
        get
        {
            return lockHeader;
        }
        set
        {
            lockHeader = value;
        }
    }

    internal ushort[] QuoteDatabase
    {
        get
        {
            return nodeToken;
        }
        set
        {
            nodeToken = value;
        }
    }

    internal DatabaseStream()
    {
        // Defaults the second header value to ushort.MaxValue, so an instance created without
        // parsing holds that value rather than zero.
        lockHeader = ushort.MaxValue;
    }

    internal static DatabaseStream SearchAspect(Stream nextWrapper, int lockList)
    {
        long position = nextWrapper.Position;
        DatabaseStream databaseStream = new DatabaseStream();
        // Only a positive length triggers the end-of-stream check; zero or a negative value keeps
        // whatever IsValid already holds.
        if (lockList > 0)
        {
            databaseStream.IsValid = position + lockList <= nextWrapper.Length;
        }
        databaseStream.firstLine = AllocateOutline(nextWrapper, ref databaseStream.isValid);
        databaseStream.lockHeader = AllocateOutline(nextWrapper, ref databaseStream.isValid);
        // The array length comes from the stream, e.g. a count of 3 reads three more ushorts
        // directly after the three header values.
        var indexCount = AllocateOutline(nextWrapper, ref databaseStream.isValid);
        databaseStream.nodeToken = new ushort[indexCount];
        DeployDisk(nextWrapper, databaseStream.nodeToken, ref databaseStream.isValid);
        return databaseStream;
    }
}
