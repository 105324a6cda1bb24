/*
 * Parses a record holding an optional offset to a nested DatabaseStream, followed by a count and
 * that many PaneStream entries. The offset is relative to the start of this record. The nested
 * record is read out of line, and the stream position is restored afterwards so the count and
 * entries are read from where the header left off.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win;

internal class EmulatorSet : OtfTable
{
    private ushort lastContainer;

    private DatabaseStream lastWindow;

    private ushort messageList;

    private PaneStream[] pathCache;

    internal ushort ViewToolbar
    {
        get
        {
            return lastContainer;
        }
        set
        {
            lastContainer = value;
        }
    }

    internal DatabaseStream PublishIcon
    {
        get
        {
            return lastWindow;
        }
        set
        {
            lastWindow = value;
        }
    }

    internal ushort DisableProcess
    {
        get
        {
            return messageList;
        }
        set
        {
            messageList = value;
        }
    }

    internal PaneStream[] ChangeDevice
    {
        get
        {
            return pathCache;
        }
        set
        {
            pathCache = value;
        }
    }

    internal EmulatorSet()
    {
    }

    internal static EmulatorSet SearchAspect(Stream nextWrapper, int lockList)
    {
        long position = nextWrapper.Position;
        EmulatorSet emulatorSet = new EmulatorSet();
        if (lockList > 0)
        {
            emulatorSet.IsValid = position + lockList <= nextWrapper.Length;
        }
        emulatorSet.lastContainer = AllocateOutline(nextWrapper, ref emulatorSet.isValid);
        // An offset of zero means there is no nested record, and lastWindow stays null.
        if (emulatorSet.lastContainer != 0)
        {
            // The position is saved and restored because the count sits right after the offset,
            // not after the nested record. For example, with a record at 100 and an offset of 20,
            // the nested record is read at 120 and reading resumes at 102.
            long returnPosition = nextWrapper.Position;
            nextWrapper.Seek(position + emulatorSet.lastContainer, SeekOrigin.Begin);
            emulatorSet.lastWindow = DatabaseStream.SearchAspect(nextWrapper, 0);
            nextWrapper.Position = returnPosition;
        }
        emulatorSet.messageList = AllocateOutline(nextWrapper, ref emulatorSet.isValid);
        emulatorSet.pathCache = new PaneStream[emulatorSet.messageList];
        // There is no seek between iterations, so the entries are consumed one after another from
        // the current position, and each is passed the record start position.
        for (int i = 0; i < emulatorSet.messageList; i++)
        {
            emulatorSet.pathCache[i] = PaneStream.SearchAspect(nextWrapper, 0, position);
        }
        return emulatorSet;
    }
}
