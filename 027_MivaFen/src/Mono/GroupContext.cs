/*
 * Holds a lookup from ushort key to ushort value, read as a list of consecutive key/value pairs.
 * It answers 0 for keys that are not present.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class GroupContext : ViewType
	{
		private Dictionary<ushort, ushort> optionsInstance;

		internal GroupContext()
		{
		}

		internal static GroupContext AllocateMenu(Stream syncObjectHandle)
		{
			GroupContext groupContext = new GroupContext();
			// The stored count is one less than the number of pairs. Widening to long before
			// adding 1 keeps uint.MaxValue from wrapping to 0.
			long pairs = (long)OtfTable.DisableControl(syncObjectHandle, ref groupContext.isValid) + 1;
			long available = syncObjectHandle.Length - syncObjectHandle.Position;
			if (available < 0)
			{
				available = 0;
			}
			// Each pair takes 4 bytes. Example: a stored 2 means 3 pairs and 12 bytes; with only 8
			// bytes left, it drops to 2 pairs and the table is marked invalid.
			if (pairs * 4 > available)
			{
				groupContext.isValid = false;
				pairs = available / 4;
			}
			ushort[] array = new ushort[pairs * 2];
			OtfTable.RegisterBitmap(syncObjectHandle, array, ref groupContext.isValid);
			groupContext.optionsInstance = new Dictionary<ushort, ushort>();
			for (int i = 0; i < array.Length; i += 2)
			{
				// If a key appears twice, the later pair overwrites the earlier one.
				groupContext.optionsInstance[array[i]] = array[i + 1];
			}
			return groupContext;
		}

		/// <summary>
		/// The second argument is not used; the lookup is by key alone.
		/// </summary>
		internal override uint EnableIcon(ushort syncObjectHandle, ushort firstNode)
		{
			if (!optionsInstance.ContainsKey(syncObjectHandle))
			{
				return 0u;
			}
			return optionsInstance[syncObjectHandle];
		}
	}
}
