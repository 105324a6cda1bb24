/*
 * Reads two ushorts followed by a uint, in that order, from the current position. No seeking is
 * done, and the three values are exposed through read-only properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class MenuItemSet : OtfTable
	{
		private ushort rootGenerator;

		private ushort keywordsInstance;

		private uint previousVersion;

		internal ushort CloneEditor => rootGenerator;

		internal ushort AllocateTeltanex => keywordsInstance;

		internal uint RemoveSelection => previousVersion;

		internal MenuItemSet()
		{
		}

		/// <summary>
		/// A non-zero firstNode only checks that this many bytes remain; it does not limit or
		/// change what is read.
		/// </summary>
		internal static MenuItemSet AllocateMenu(Stream syncObjectHandle, uint firstNode)
		{
			long position = syncObjectHandle.Position;
			MenuItemSet menuItemSet = new MenuItemSet();
			if (firstNode > 0)
			{
				menuItemSet.IsValid = position + firstNode <= syncObjectHandle.Length;
			}
			menuItemSet.rootGenerator = JoinImage(syncObjectHandle, ref menuItemSet.isValid);
			menuItemSet.keywordsInstance = JoinImage(syncObjectHandle, ref menuItemSet.isValid);
			menuItemSet.previousVersion = DisableControl(syncObjectHandle, ref menuItemSet.isValid);
			return menuItemSet;
		}
	}
}
