/*
 * Mode codes packed into an int. The low four bits, MODE_MASK, hold a mode from NORMAL_MODE 0 to
 * DRAW_MODE 4, with 15 being MODES, and bits 16, 32 and 64 carry the touch, point and pick flags.
 * Every method first clears NOCON_MODE, 128, so that bit never affects a result.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Xfa;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class StubTable
    {
        internal const int NORMAL_MODE = 0;
        internal const int STAMP_MODE = 1;
        internal const int ERASE_MODE = 2;
        internal const int FIND_MODE = 3;
        internal const int DRAW_MODE = 4;
        internal const int MODES = 15;
        internal const int MODE_MASK = 15;
        internal const int NO_FLAGS = 0;
        internal const int TOUCH_MODE = 16;
        internal const int POINT_MODE = 32;
        internal const int PICK_MODE = 64;
        internal const int NOCON_MODE = 128;
        internal const int KEYBOARD_MODE = 240;

        internal static bool ResolveRegistry(int aType)
        {
            aType &= ~NOCON_MODE;

            // Flags are not masked off, so any flag pushes the value past 14. STAMP_MODE |
            // TOUCH_MODE, 17, returns false, while STAMP_MODE | NOCON_MODE, 129, returns true.
            return (aType >= STAMP_MODE && aType < MODES);
        }

        internal static bool ExitToolbar(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType >= ERASE_MODE && aType < MODES;
        }

        internal static bool DisposeDockingPane(int aType)
        {
            aType &= ~NOCON_MODE;

            // This and the other exact compares below return false if any touch, point or pick
            // flag is set.
            return aType == NORMAL_MODE;
        }

        internal static bool ResolveDirectory(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType == STAMP_MODE;
        }

        internal static bool UnregisterDeployment(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType == ERASE_MODE;
        }

        internal static bool TestPlugin(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType == FIND_MODE || aType == DRAW_MODE;
        }

        internal static bool EditActivator(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType == FIND_MODE;
        }

        internal static bool ViewPackage(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType == DRAW_MODE;
        }

        internal static bool JoinProcess(int aType)
        {
            aType &= ~NOCON_MODE;

            // Checks only the low four bits, so the flags are ignored.
            return (aType & MODE_MASK) == MODES;
        }

        internal static bool FormatDialog(int aType)
        {
            aType &= ~NOCON_MODE;
            // After touch and point are removed, the rest must equal PICK_MODE | MODES, which is
            // 79.
            return (aType & ~(TOUCH_MODE | POINT_MODE)) == (PICK_MODE | MODES);
        }

        internal static bool LoadCondition(int aType)
        {
            aType &= ~NOCON_MODE;

            // True for normal or stamp with no flags, or for low bits 15 with any flags.
            return DisposeDockingPane(aType) || ResolveDirectory(aType) || JoinProcess(aType);
        }

        internal static bool DeployMemory(int aType)
        {
            aType &= ~NOCON_MODE;

            return (aType & POINT_MODE) != NORMAL_MODE;
        }

        internal static bool ReplaceDockingPane(int aType)
        {
            aType &= ~NOCON_MODE;

            return (aType & TOUCH_MODE) != NORMAL_MODE;
        }

        internal static bool CleanMethod(int aType)
        {
            aType &= ~NOCON_MODE;

            return (aType & (TOUCH_MODE | POINT_MODE)) != NORMAL_MODE;
        }

        internal static bool QuoteView(int aType)
        {
            aType &= ~NOCON_MODE;

            return (aType & PICK_MODE) != NORMAL_MODE;
        }

        internal static int RegisterAssistant(int aType)
        {
            aType &= ~NOCON_MODE;

            // Yields 64 when the pick flag is set, otherwise 0.
            return aType & PICK_MODE;
        }

        internal static int CopyEmulator(int aType)
        {
            aType &= ~NOCON_MODE;

            return aType & ~(TOUCH_MODE | POINT_MODE);
        }

        internal static int EditTeltanex(int aType)
        {
            aType &= ~NOCON_MODE;

            return (aType & (TOUCH_MODE | POINT_MODE));
        }

        internal static int InsertDisk(int aType, int aFlag)
        {
            aType &= ~NOCON_MODE;

            // Replaces the touch and point flags with aFlag. STAMP_MODE | TOUCH_MODE | NOCON_MODE,
            // 145, with POINT_MODE gives 33.
            return CopyEmulator(aType) | aFlag;
        }
    }
}
