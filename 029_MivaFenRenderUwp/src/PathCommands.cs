namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Vertex command codes: 0 stops, 1 starts a contour, 2–14 draw, and a low nibble of 15 ends a
    /// contour; bits 0x10, 0x20 and 0x40 are flags.
    /// </summary>
    class PathCommands
    {
        internal const int Stop = 0;
        internal const int MoveTo = 1;
        internal const int LineTo = 2;
        internal const int Curve3 = 3;
        internal const int Curve4 = 4;
        internal const int EndPoly = 15;
        internal const int CommandMask = 15;
        internal const int FlagsNone = 0;
        internal const int FlagCcw = 0x10;
        internal const int FlagCw = 0x20;
        internal const int FlagClose = 0x40;
        internal const int categoryCollection = 128;
        internal const int FlagsMask = 240;

        internal static bool IsVertex(int command)
        {
            // Every test first clears bit 0x80, so a command with that bit set is classified as if
            // it were clear.
            command &= ~0x80;

            return (command >= MoveTo) && (command < CommandMask);
        }

        internal static bool IsDrawing(int command)
        {
            command &= ~0x80;

            return (command >= LineTo) && (command < CommandMask);
        }


        internal static bool IsStop(int command)
        {
            command &= ~0x80;

            return command == Stop;
        }

        internal static bool IsMoveTo(int command)
        {
            command &= ~0x80;

            return command == MoveTo;
        }

        internal static bool IsLineTo(int command)
        {
            command &= ~0x80;

            return command == LineTo;
        }

        internal static bool IsCurve(int command)
        {
            command &= ~0x80;

            return (command == Curve3) || (command == Curve4);
        }

        internal static bool IsCurve3(int command)
        {
            command &= ~0x80;

            return command == Curve3;
        }

        internal static bool IsCurve4(int command)
        {
            command &= ~0x80;

            return command == Curve4;
        }

        internal static bool IsEndPoly(int command)
        {
            command &= ~0x80;

            // Only the low four bits count, so 0x4F and 0x1F both qualify.
            return (command & CommandMask) == CommandMask;
        }


        internal static bool IsClose(int command)
        {
            command &= ~0x80;

            // Ignores flags 0x10 and 0x20: 0xDF becomes 0x5F, then 0x4F, so it matches.
            return (command & ~0x30) == 0x4f;
        }

        internal static bool IsNextPoly(int command)
        {
            command &= ~0x80;

            return IsStop(command) || IsMoveTo(command) || IsEndPoly(command);
        }

        internal static bool IsCw(int command)
        {
            command &= ~0x80;

            return (command & FlagCw) != 0;
        }

        internal static bool IsCcw(int command)
        {
            command &= ~0x80;

            return (command & FlagCcw) != 0;
        }

        internal static bool IsOriented(int command)
        {
            command &= ~0x80;

            return (command & 0x30) != 0;
        }

        internal static bool IsClosed(int command)
        {
            command &= ~0x80;

            return (command & FlagClose) != 0;
        }


        internal static int GetCloseFlag(int command)
        {
            command &= ~0x80;

            return command & FlagClose;
        }

        internal static int ClearOrientation(int command)
        {
            command &= ~0x80;

            // Keeps 0x40 and the low bits: 0x7F gives 0x4F.
            return command & ~0x30;
        }


        internal static int GetOrientation(int command)
        {
            command &= ~0x80;

            return command & 0x30;
        }

        internal static int SetOrientation(int command, int flags)
        {
            command &= ~0x80;

            // Bits of flags outside 0x30 are not masked, so they can change the rest of the
            // command as well; SetOrientation(0x4F, 0x20) gives 0x6F.
            return (command & ~0x30) | flags;
        }
    }
}
