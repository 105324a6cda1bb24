/*
 * Reads three consecutive ushorts into a small record; ConfigList keys its dictionary by the first
 * one, FreeNode.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class MenuItemFactory : OtfTable
	{
		private ushort previousTimer;

		private ushort addressList;

		private ushort currentWrapper;

		internal ushort FreeNode
		{
			get
			{
				return this.previousTimer;
			}
		}

		internal ushort CleanSolution
		{
			get
			{
				return this.addressList;
			}
		}

		internal ushort PrintBitmap
		{
			get
			{
				return this.currentWrapper;
			}
		}

		internal MenuItemFactory()
		{
		}

		/// <summary>
		/// The reads run in the order FreeNode, CleanSolution, PrintBitmap and each takes isValid
		/// by reference, so any of them can clear it. A zero generatorHandle skips the up-front
		/// length check.
		/// </summary>
		internal static MenuItemFactory LoadGroup(Stream activeUserData, uint generatorHandle)
		{
			MenuItemFactory menuItemFactory = new MenuItemFactory();
			if (generatorHandle > 0u)
			{
				menuItemFactory.IsValid = (activeUserData.Position + (long)((ulong)generatorHandle) <= activeUserData.Length);
			}
			menuItemFactory.previousTimer = OtfTable.ExitBitmap(activeUserData, ref menuItemFactory.isValid);
			menuItemFactory.addressList = OtfTable.ExitBitmap(activeUserData, ref menuItemFactory.isValid);
			menuItemFactory.currentWrapper = OtfTable.ExitBitmap(activeUserData, ref menuItemFactory.isValid);
			return menuItemFactory;
		}
	}
}
