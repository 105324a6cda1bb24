/*
 * Decodes an int whose low four bits hold a kind value, with bits 16, 32 and 64 used as flags;
 * every method clears bit 128 before testing. Some predicates compare the whole cleared value, so
 * any set flag makes them false. Others test only the nibble or a single flag. The int-returning
 * helpers extract the 16/32 bits or the 64 bit, or strip or replace the 16/32 bits.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class ActivityContext
{
    internal const int captionAvailable = 0;

    internal const int handlerInitialized = 1;

    internal const int activeKeywords = 2;

    internal const int previousNames = 3;

    internal const int currentLock = 4;

    internal const int pathLength = 15;

    internal const int childContainer = 15;

    internal const int managerCount = 0;

    internal const int linePosition = 16;

    internal const int idCache = 32;

    internal const int firstCaption = 64;

    internal const int colorEnabled = 128;

    internal const int pathCollection = 240;

    /// <summary>
    /// True for values 1 to 14 once bit 128 is cleared; a value carrying a flag, such as 17 (16 |
    /// 1), lies above the range and yields false.
    /// </summary>
    internal static bool ListLine(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable is >= 1 and < 15;
    }

    internal static bool FindBuilder(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable is >= 2 and < 15;
    }

    internal static bool ConnectLine(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable == 0;
    }

    internal static bool JoinOptions(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable == 1;
    }

    internal static bool FindDockingPane(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable == 2;
    }

    internal static bool DisposePartition(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable is 3 or 4;
    }

    internal static bool ViewMenuItem(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable == 3;
    }

    internal static bool IncreasePackage(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable == 4;
    }

    /// <summary>
    /// Tests only the low nibble, so flags are ignored: 0x5F (95) gives true, 0x0E gives false.
    /// </summary>
    internal static bool ShowDrive(int captionAvailable)
    {
        captionAvailable &= -129;
        return (captionAvailable & 15) == 15;
    }

    /// <summary>
    /// Clearing bits 16 and 32 and then comparing with 79 (64 | 15) requires nibble 15, bit 64 set
    /// and no bit above 64: 0x7F and 0xCF pass, 0x10F does not.
    /// </summary>
    internal static bool ResolveDialog(int captionAvailable)
    {
        captionAvailable &= -129;
        return (captionAvailable & -49) == 79;
    }

    /// <summary>
    /// True for a whole value of 0 or 1, or for any value whose nibble is 15 whatever its flags.
    /// </summary>
    internal static bool ConnectDomain(int captionAvailable)
    {
        captionAvailable &= -129;
        if (!ConnectLine(captionAvailable))
        {
            if (!JoinOptions(captionAvailable))
            {
                return ShowDrive(captionAvailable);
            }
            return true;
        }
        return true;
    }

    internal static bool OpenStream(int captionAvailable)
    {
        captionAvailable &= -129;
        return (captionAvailable & 32) != 0;
    }

    internal static bool BuildActivity(int captionAvailable)
    {
        captionAvailable &= -129;
        return (captionAvailable & 16) != 0;
    }

    internal static bool UnregisterSymbol(int captionAvailable)
    {
        captionAvailable &= -129;
        return (captionAvailable & 48) != 0;
    }

    internal static bool UpdateComponent(int captionAvailable)
    {
        captionAvailable &= -129;
        return (captionAvailable & 64) != 0;
    }

    internal static int BuildDomain(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable & 64;
    }

    /// <summary>
    /// Removes bits 16 and 32 and keeps everything else, including the nibble and bit 64.
    /// </summary>
    internal static int AllocateActivity(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable & -49;
    }

    internal static int DisconnectMemory(int captionAvailable)
    {
        captionAvailable &= -129;
        return captionAvailable & 0x30;
    }

    /// <summary>
    /// Replaces the 16/32 bits with handlerInitialized, which is ORed in without masking. For
    /// example, 0x9F with 0x20 becomes 0x1F after clearing 128, then 0x0F after clearing 16/32, and
    /// finally 0x2F.
    /// </summary>
    internal static int OpenSolution(int captionAvailable, int handlerInitialized)
    {
        captionAvailable &= -129;
        return AllocateActivity(captionAvailable) | handlerInitialized;
    }
}
