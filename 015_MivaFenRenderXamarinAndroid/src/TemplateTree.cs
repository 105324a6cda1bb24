/*
 * Static tests on a path point flag word. Each first clears bit 0x80 (-129 is ~0x80), then checks
 * the command value (0 to 4, or 15 in the low nibble) or the 0x10, 0x20 and 0x40 bits.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class TemplateTree
	{
		internal const int lastManager = 0;

		internal const int fontAvailable = 1;

		internal const int captionMap = 2;

		internal const int rootCaption = 3;

		internal const int generatorLength = 4;

		internal const int captionEnabled = 15;

		internal const int previousData = 15;

		internal const int currentLine = 0;

		internal const int nextData = 16;

		internal const int propStoreMap = 32;

		internal const int activeLog = 64;

		internal const int handlerPosition = 128;

		internal const int previousKeywords = 240;

		internal static bool DeleteAssembly(int flags)
		{
			// For example, 0x81 becomes 1 and passes, but 0x11 stays 17 and fails because 0x10 is
			// not cleared.
			flags &= -129;
			if (flags >= 1)
			{
				return flags < 15;
			}
			return false;
		}

		internal static bool UncheckEmulator(int flags)
		{
			flags &= -129;
			if (flags >= 2)
			{
				return flags < 15;
			}
			return false;
		}

		internal static bool CleanTeltanex(int flags)
		{
			flags &= -129;
			return flags == 0;
		}

		internal static bool QuoteBuilder(int flags)
		{
			flags &= -129;
			return flags == 1;
		}

		internal static bool UpdateSelection(int flags)
		{
			flags &= -129;
			return flags == 2;
		}

		internal static bool JoinAction(int flags)
		{
			flags &= -129;
			if (flags != 3)
			{
				return flags == 4;
			}
			return true;
		}

		internal static bool ToggleDomain(int flags)
		{
			flags &= -129;
			return flags == 3;
		}

		internal static bool CloseNode(int flags)
		{
			flags &= -129;
			return flags == 4;
		}

		/// <summary>
		/// Only the low nibble counts, so 0x0F, 0x1F and 0x4F all match.
		/// </summary>
		internal static bool DisposeServer(int flags)
		{
			flags &= -129;
			return (flags & 0xF) == 15;
		}

		/// <summary>
		/// -49 is ~0x30, so 0x4F, 0x5F, 0x6F and 0x7F match, while 0x0F fails for lack of 0x40.
		/// </summary>
		internal static bool AttachSymbol(int flags)
		{
			flags &= -129;
			return (flags & -49) == 79;
		}

		internal static bool QuoteDialog(int flags)
		{
			flags &= -129;
			if (!CleanTeltanex(flags) && !QuoteBuilder(flags))
			{
				return DisposeServer(flags);
			}
			return true;
		}

		internal static bool ChangeComponent(int flags)
		{
			flags &= -129;
			return (flags & 0x20) != 0;
		}

		internal static bool FreeFile(int flags)
		{
			flags &= -129;
			return (flags & 0x10) != 0;
		}

		/// <summary>
		/// True if either 0x10 or 0x20 is set.
		/// </summary>
		internal static bool ChangeEditor(int flags)
		{
			flags &= -129;
			return (flags & 0x30) != 0;
		}

		internal static bool RegisterImage(int flags)
		{
			flags &= -129;
			return (flags & 0x40) != 0;
		}

		internal static int CopyClient(int flags)
		{
			flags &= -129;
			return flags & 0x40;
		}

		/// <summary>
		/// Strips 0x80 and 0x30, so 0x7F yields 0x4F.
		/// </summary>
		internal static int GeneratePackage(int flags)
		{
			flags &= -129;
			return flags & -49;
		}

		internal static int CloseAddin(int flags)
		{
			flags &= -129;
			return flags & 0x30;
		}

		/// <summary>
		/// Replaces the 0x30 bits with modifiers: flags 0x12 with modifiers 0x20 gives 0x22.
		/// </summary>
		internal static int DeleteControl(int flags, int modifiers)
		{
			flags &= -129;
			return GeneratePackage(flags) | modifiers;
		}
	}
}
