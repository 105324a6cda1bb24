/*
 * Parses a multiplier, an ImageScope and a list of ushort values from a stream, then maps a value
 * to its list position times the multiplier.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class MenuItemCollection : NodeSerializer
	{
		private uint multiplier;

		private ImageScope scope;

		private ushort[] values;

		internal MenuItemCollection()
		{
		}

		internal static MenuItemCollection SelectProject(Stream stream)
		{
			MivaFen.Win.MenuItemCollection menuItemCollection = new MivaFen.Win.MenuItemCollection();
			menuItemCollection.multiplier = OtfTable.DetachMemory(stream, ref menuItemCollection.isValid);
			menuItemCollection.scope = ImageScope.SelectProject(stream, 0u);
			uint count = OtfTable.DetachMemory(stream, ref menuItemCollection.isValid);
			// If the count needs more bytes than remain, the table is marked invalid and the list
			// stays empty instead of being allocated at that size.
			long remaining = stream.Length - stream.Position;
			if ((long)count * 2L > remaining)
			{
				menuItemCollection.isValid = false;
				count = 0u;
			}
			menuItemCollection.values = new ushort[count];
			OtfTable.UnregisterTemplate(stream, menuItemCollection.values, ref menuItemCollection.isValid);
			return menuItemCollection;
		}

		/// <summary>
		/// Uses the first index of value. With values {5, 9} and multiplier 3, value 9 gives 3. A
		/// missing value and index 0 both give 0, and the long product is cast to uint.
		/// </summary>
		internal override uint ShowCondition(ushort value, ushort other)
		{
			int index = Array.IndexOf<ushort>(this.values, value);
			return (uint)((index != -1) ? ((long)index * (long)((ulong)this.multiplier)) : 0L);
		}
	}
}
