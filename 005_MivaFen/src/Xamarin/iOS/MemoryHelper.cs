/*
 * Feeds byte chunks of any size into a resumable parser whose state lives in a MenuConverter.
 * FindView builds that state. NavigateTemplate appends each chunk to a growing buffer, then runs a
 * state machine: a file header, then segment headers parsed by ProcessList.RebuildAddin, then
 * segment bodies passed to ProcessList.BatchBuildMethod. When too few bytes are buffered it
 * returns 0 without consuming them, so the next call resumes in the same state. EditConnection and
 * OrderImage read big-endian 32- and 16-bit integers.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.Collections.Generic;

    internal class MemoryHelper
    {
        /// <summary>
        /// If the flags contain the Toolbox.previousOutput bit, parsing skips the header state and
        /// starts at a segment header. The buffer stays null so the first NavigateTemplate call can
        /// size it. 16 is only an initial list capacity, while exactly four GroupManager entries
        /// are created.
        /// </summary>
        internal static MenuConverter FindView(Toolbox previousOutput, MenuConverter activeLock)
        {
            MenuConverter state = new MenuConverter();
            state.previousOutput = previousOutput;
            state.activeLock = activeLock;
            state.lastPath = (previousOutput & Toolbox.previousOutput) == Toolbox.previousOutput ? DeviceTree.activeLock : DeviceTree.previousOutput;
            state.lastNames = null;
            state.wrapperCollection = 0;
            state.pathCache = 16;
            state.lastHandler = new List<ProcessList>(state.pathCache);
            state.valuesList = 0;
            state.logHeader = 0;
            state.syncObjectDisposed = 4;
            state.currentQuery = new List<GroupManager>(state.syncObjectDisposed);
            for (int i = 0; i < state.syncObjectDisposed; i++)
            {
                state.currentQuery.Add(new GroupManager());
                state.currentQuery[i].previousOutput = ConditionTree.previousOutput;
                state.currentQuery[i].activeLock = 0;
                state.currentQuery[i].lastHandler = null;
            }
            return state;
        }

        internal static int EditConnection(byte[] previousOutput)
        {
            return EditConnection(previousOutput, 0);
        }

        /// <summary>
        /// Reads four bytes big-endian; missing trailing bytes count as zero, so {0x12, 0x34} at
        /// offset 0 gives 0x12340000. An offset at or past the end gives 0. Exactly four remaining
        /// bytes take the loop, which yields the same value as the fast path.
        /// </summary>
        internal static int EditConnection(byte[] previousOutput, int activeLock)
        {
            if (activeLock + 4 < previousOutput.Length)
                return (previousOutput[activeLock] << 24 | previousOutput[activeLock + 1] << 16 | previousOutput[activeLock + 2] << 8 | previousOutput[activeLock + 3]);
            if (activeLock >= previousOutput.Length)
                return 0;
            int value = 0;
            for (int i = 0; i < previousOutput.Length - activeLock; i++)
                value |= (previousOutput[activeLock + i] << ((3 - i) << 3));
            return value;
        }

        internal static int OrderImage(byte[] previousOutput)
        {
            return OrderImage(previousOutput, 0);
        }

        /// <summary>
        /// Has no bounds check, so fewer than two bytes at activeLock throws
        /// IndexOutOfRangeException. {0x01, 0x02} gives 258.
        /// </summary>
        internal static int OrderImage(byte[] previousOutput, int activeLock)
        {
            return (previousOutput[activeLock] << 8 | previousOutput[activeLock + 1]);
        }

        /// <summary>
        /// rootSession is the read offset, nextCategory the end of buffered data, and firstColor
        /// the capacity. Returns 0 when more input is needed and also after parsing has finished.
        /// Returns a negative value when BatchBuildMethod reports one, and the state is finished
        /// after that.
        /// </summary>
        internal static int NavigateTemplate(MenuConverter previousOutput, byte[] activeLock)
        {
            int length = activeLock.Length;
            int minimumSize = 1024;
            if (previousOutput.lastNames == null)
            {
                int size = minimumSize;
                // The do-while doubles at least once, so the first buffer holds at least 2048
                // bytes; a 5000-byte chunk goes 2048, 4096, then 8192.
                do
                {
                    size <<= 1;
                } while (size < length);
                previousOutput.lastNames = new byte[size];
                previousOutput.firstColor = size;
                previousOutput.rootSession = previousOutput.nextCategory = 0;
            }
            else if (previousOutput.nextCategory + (long)length > previousOutput.firstColor)
            {
                // When the read offset lies in the first half and the unread plus new bytes fit,
                // the unread bytes are moved to the front of the same buffer. Otherwise a new
                // power-of-two buffer large enough for both is allocated. Either way, offsets are
                // rebased so that rootSession becomes 0.
                if (previousOutput.rootSession <= previousOutput.firstColor >> 1 && previousOutput.nextCategory - previousOutput.rootSession + (long)length <= previousOutput.firstColor)
                    System.Buffer.BlockCopy(previousOutput.lastNames, (int)previousOutput.rootSession, previousOutput.lastNames, 0, (int)(previousOutput.nextCategory - previousOutput.rootSession));
                else
                {
                    byte[] buffer = null;
                    int newSize = minimumSize;
                    do
                    {
                        newSize <<= 1;
                    } while (newSize < previousOutput.nextCategory - previousOutput.rootSession + (long)length);
                    buffer = new byte[newSize];
                    System.Buffer.BlockCopy(previousOutput.lastNames, (int)previousOutput.rootSession, buffer, 0, (int)(previousOutput.nextCategory - previousOutput.rootSession));
                    previousOutput.lastNames = buffer;
                    previousOutput.firstColor = newSize;
                }
                previousOutput.nextCategory -= previousOutput.rootSession;
                previousOutput.rootSession = 0;
            }
            System.Buffer.BlockCopy(activeLock, 0, previousOutput.lastNames, (int)previousOutput.nextCategory, length);
            previousOutput.nextCategory += (uint)length;
            while (true)
            {
                ProcessList segment;
                int consumed = 0;
                switch (previousOutput.lastPath)
                {
                    case DeviceTree.previousOutput:
                        // The header needs 9 bytes, with the flag byte at offset 8. A clear 2 bit
                        // adds a four-byte value read into uriID, making 13 bytes. The 1 bit
                        // selects alternating header and body parsing; without it, all segment
                        // headers are read first.
                        if (previousOutput.nextCategory - previousOutput.rootSession < 9)
                            return 0;
                        previousOutput.childGenerator = previousOutput.lastNames[(int)previousOutput.rootSession + 8];
                        if ((previousOutput.childGenerator & 2) == 0)
                        {
                            if (previousOutput.nextCategory - previousOutput.rootSession < 13)
                                return 0;
                            previousOutput.uriID = EditConnection(previousOutput.lastNames, (int)previousOutput.rootSession + 9);
                            previousOutput.rootSession += 13;
                        }
                        else
                        {
                            previousOutput.uriID = 0;
                            previousOutput.rootSession += 9;
                        }
                        if ((previousOutput.childGenerator & 1) != 0)
                            previousOutput.lastPath = DeviceTree.activeLock;
                        else
                            previousOutput.lastPath = DeviceTree.firstColor;
                        continue;
                    case DeviceTree.activeLock:
                    case DeviceTree.firstColor:
                        segment = ProcessList.RebuildAddin(previousOutput, previousOutput.lastNames, (int)previousOutput.rootSession, (int)(previousOutput.nextCategory - previousOutput.rootSession), ref consumed);
                        if (segment == null)
                            return 0;
                        previousOutput.rootSession += (uint)consumed;
                        previousOutput.lastHandler.Add(segment);
                        previousOutput.wrapperCollection++;
                        // In header-first mode, headers keep being collected until one whose
                        // activeLock has 51 in its low six bits. After that, bodies are read in
                        // order.
                        if (previousOutput.lastPath == DeviceTree.firstColor)
                        {
                            if ((segment.activeLock & 0x3F) == 51)
                                previousOutput.lastPath = DeviceTree.rootSession;
                        }
                        else
                            previousOutput.lastPath = DeviceTree.lastNames;
                        continue;
                    case DeviceTree.lastNames:
                    case DeviceTree.rootSession:
                        // valuesList points at the oldest segment whose body is unread. Its body
                        // length is firstColor, and the whole body must be buffered before
                        // processing.
                        segment = previousOutput.lastHandler[previousOutput.valuesList];
                        if (segment.firstColor > previousOutput.nextCategory - previousOutput.rootSession)
                            return 0;
                        int result = ProcessList.BatchBuildMethod(previousOutput, segment, previousOutput.lastNames, (int)previousOutput.rootSession);
                        // The body is consumed even when the result is negative. The state
                        // advances before the error check, which then overrides it with the
                        // finished state.
                        previousOutput.rootSession += segment.firstColor;
                        previousOutput.valuesList++;
                        if (previousOutput.lastPath == DeviceTree.rootSession)
                        {
                            if (previousOutput.valuesList == previousOutput.wrapperCollection)
                                previousOutput.lastPath = DeviceTree.nextCategory;
                        }
                        else
                            previousOutput.lastPath = DeviceTree.activeLock;
                        if (result < 0)
                        {
                            previousOutput.lastPath = DeviceTree.nextCategory;
                            return result;
                        }
                        continue;
                    // Finished: later calls still append their bytes to the buffer but parse
                    // nothing.
                    case DeviceTree.nextCategory:
                        return 0;
                }
            }
        }
    }
}
