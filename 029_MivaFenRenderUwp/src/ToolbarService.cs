namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Vertex command codes: 0 stops, 1 starts a contour, 2–14 draw, and a low nibble of 15 ends a
    /// contour; bits 0x10, 0x20 and 0x40 are flags.
    /// </summary>
    class ToolbarService
    {
        internal const int versionID = 0;
        internal const int lastData = 1;
        internal const int colorInitialized = 2;
        internal const int reasonHeader = 3;
        internal const int currentData = 4;
        internal const int pathInstance = 15;
        internal const int firstOptions = 15;
        internal const int userDataAvailable = 0;
        internal const int childContainer = 0x10;
        internal const int variable = 0x20;
        internal const int addressInitialized = 0x40;
        internal const int categoryCollection = 128;
        internal const int nextVersion = 240;

        internal static bool BatchBuildDrive(int command)
        {
            // Every test first clears bit 0x80, so a command with that bit set is classified as if
            // it were clear.
            command &= ~0x80;

            return (command >= lastData) && (command < firstOptions);
        }

        internal static bool UnregisterStub(int command)
        {
            command &= ~0x80;

            return (command >= colorInitialized) && (command < firstOptions);
        }


        internal static bool ReduceComponent(int command)
        {
            command &= ~0x80;

            return command == versionID;
        }

        internal static bool SortImage(int command)
        {
            command &= ~0x80;

            return command == lastData;
        }

        internal static bool UncheckAssembly(int command)
        {
            command &= ~0x80;

            return command == colorInitialized;
        }

        internal static bool RebuildAssembly(int command)
        {
            command &= ~0x80;

            return (command == reasonHeader) || (command == currentData);
        }

        internal static bool ShowPlugin(int command)
        {
            command &= ~0x80;

            return command == reasonHeader;
        }

        internal static bool CleanServer(int command)
        {
            command &= ~0x80;

            return command == currentData;
        }

        internal static bool BuildAction(int command)
        {
            command &= ~0x80;

            // Only the low four bits count, so 0x4F and 0x1F both qualify.
            return (command & firstOptions) == firstOptions;
        }


        internal static bool GenerateServer(int command)
        {
            command &= ~0x80;

            // Ignores flags 0x10 and 0x20: 0xDF becomes 0x5F, then 0x4F, so it matches.
            return (command & ~0x30) == 0x4f;
        }

        internal static bool EnableXmlFile(int command)
        {
            command &= ~0x80;

            return ReduceComponent(command) || SortImage(command) || BuildAction(command);
        }

        internal static bool EditToolbar(int command)
        {
            command &= ~0x80;

            return (command & 0x20) != 0;
        }

        internal static bool DisconnectBookmark(int command)
        {
            command &= ~0x80;

            return (command & 0x10) != 0;
        }

        internal static bool PublishReference(int command)
        {
            command &= ~0x80;

            return (command & 0x30) != 0;
        }

        internal static bool CloneProcess(int command)
        {
            command &= ~0x80;

            return (command & 0x40) != 0;
        }


        internal static int Deploy(int command)
        {
            command &= ~0x80;

            return command & 0x40;
        }

        internal static int ClearPlugin(int command)
        {
            command &= ~0x80;

            // Keeps 0x40 and the low bits: 0x7F gives 0x4F.
            return command & ~0x30;
        }


        internal static int SplitAssistant(int command)
        {
            command &= ~0x80;

            return command & 0x30;
        }

        internal static int SortWindow(int command, int flags)
        {
            command &= ~0x80;

            // Bits of flags outside 0x30 are not masked, so they can change the rest of the
            // command as well; SortWindow(0x4F, 0x20) gives 0x6F.
            return (command & ~0x30) | flags;
        }
    }
}
