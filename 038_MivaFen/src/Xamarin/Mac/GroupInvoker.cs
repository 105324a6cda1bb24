/*
 * Parses a record of twelve byte values from a stream into ten one-byte fields, and the
 * constructor fixes the tag.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class GroupInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		sbyte activePath;
		sbyte uriHeader;
		byte activeFilter;
		sbyte previousHandler;
		sbyte nameSet;
		sbyte pathCount;
		sbyte filterHeader;
		sbyte nodeSet;
		sbyte windowInstance;
		sbyte uri;

		internal GroupInvoker()
		{
			tag = 0x43424C43;
		}

		/// <summary>
		/// Values are read in a fixed order, so the field order here must match the stored layout.
		/// Every call shares the isValid flag by reference.
		/// </summary>
		internal static GroupInvoker FreeComponent(Stream activeContainer, uint versionToken)
		{
			long activeWrapper = activeContainer.Position;

			GroupInvoker keywordsLength = new GroupInvoker();
			if (versionToken > 0)
			{
				// The bounds check runs only for a positive versionToken: a start of 100 and a
				// length of 12 in a 112-byte stream is valid.
				keywordsLength.IsValid = activeWrapper + versionToken <= activeContainer.Length;
			}

			// Every value except activeFilter is cast to sbyte, turning stored values 128 to 255
			// into -128 to -1. activeFilter keeps the 0 to 255 range.
			keywordsLength.activePath = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.uriHeader = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.activeFilter = ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.previousHandler = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.nameSet = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.pathCount = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.filterHeader = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.nodeSet = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.windowInstance = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			keywordsLength.uri = (sbyte)ResolveAddin(activeContainer, ref keywordsLength.isValid);
			ResolveAddin(activeContainer, ref keywordsLength.isValid);

			byte colorHandle = ResolveAddin(activeContainer, ref keywordsLength.isValid);
					
			return keywordsLength;
		}
	}
}
