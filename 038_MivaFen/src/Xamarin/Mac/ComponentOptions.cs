/*
 * Parses a list of entries that are reached through offsets, reading the stream as an
 * OpenType-style table. The stream's position on entry is kept as the table base. The method then
 * reads a count and that many ushort offsets, and for each offset seeks to base plus offset and
 * parses one entry. It uses whichever of the two parser contexts is non-null. The validity flag is
 * set by the length check and is also passed by reference to each read helper.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac
{
	internal class ComponentOptions : OtfTable
	{
		/// <summary>
		/// The entry count read first, which sets the size of both arrays.
		/// </summary>
		private ushort firstLock;
		/// <summary>
		/// Offsets measured from the table's start position, not from the start of the stream.
		/// </summary>
		private ushort[] filterList;
		private ToolboxToken[] handlerToken;
		internal ComponentOptions()
		{
		}
		internal ushort HideMethod
		{
			get
			{
				return this.firstLock;
			}
			set
			{
				this.firstLock = value;
			}
		}
		internal ushort[] BuildActivator
		{
			get
			{
				return this.filterList;
			}
			set
			{
				this.filterList = value;
			}
		}
		internal ToolboxToken[] GenerateActivator
		{
			get
			{
				return this.handlerToken;
			}
			set
			{
				this.handlerToken = value;
			}
		}
		/// <summary>
		/// A childLog of zero or less skips the bounds check. When both childMessage and
		/// versionDisposed are non-null, only childMessage is used.
		/// </summary>
		internal static ComponentOptions FindToolbar(Stream nodePosition, int childLog, ServerSerializer childMessage, ActionOptions versionDisposed)
		{
			long num = nodePosition.Position;
			ComponentOptions componentOptions = new ComponentOptions();
			if (childLog > 0)
			{
				// For example, a start of 100, a childLog of 40 and a Length of 130 give 140 >
				// 130, so IsValid becomes false.
				componentOptions.IsValid = (num + (long)childLog <= nodePosition.Length);
			}
			componentOptions.firstLock = OtfTable.IncreasePartition(nodePosition, ref componentOptions.isValid);
			componentOptions.filterList = new ushort[(int)componentOptions.firstLock];
			OtfTable.DeleteWindow(nodePosition, componentOptions.filterList, ref componentOptions.isValid);
			componentOptions.handlerToken = new ToolboxToken[(int)componentOptions.firstLock];
			if (childMessage != null)
			{
				for (int i = 0; i < (int)componentOptions.firstLock; i++)
				{
					// The seek is absolute: a base of 100 and an offset of 8 position the stream
					// at 108. The stream is left after the last entry parsed.
					nodePosition.Seek(num + (long)((ulong)componentOptions.filterList[i]), SeekOrigin.Begin);
					componentOptions.handlerToken[i] = DomainTable.FindToolbar(nodePosition, 0, childMessage);
				}
			}
			else
			{
				// If both contexts are null, no entry is read and every slot in handlerToken stays
				// null.
				if (versionDisposed != null)
				{
					for (int j = 0; j < (int)componentOptions.firstLock; j++)
					{
						nodePosition.Seek(num + (long)((ulong)componentOptions.filterList[j]), SeekOrigin.Begin);
						componentOptions.handlerToken[j] = MemoryContext.FindToolbar(nodePosition, 0, versionDisposed);
					}
				}
			}
			return componentOptions;
		}
	}
}
