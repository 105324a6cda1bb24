/*
 * Reads a count and then that many PartitionSite records, which lie back to back in the stream.
 * There are no offsets and no seeking, so each record is read from wherever the previous read left
 * the stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.Mac
{
	internal class ControlSerializer : OtfTable
	{
		private ushort currentSyncObject;
		private PartitionSite[] handlerDisposed;
		internal ControlSerializer()
		{
		}
		internal ushort OrderConfig
		{
			get
			{
				return this.currentSyncObject;
			}
			set
			{
				this.currentSyncObject = value;
			}
		}
		internal PartitionSite[] OpenOptions
		{
			get
			{
				return this.handlerDisposed;
			}
			set
			{
				this.handlerDisposed = value;
			}
		}
		/// <summary>
		/// When childLog is positive, it only checks that the table fits in the stream.
		/// </summary>
		internal static ControlSerializer FindToolbar(Stream nodePosition, int childLog)
		{
			ControlSerializer controlSerializer = new ControlSerializer();
			if (childLog > 0)
			{
				controlSerializer.IsValid = (nodePosition.Position + (long)childLog <= nodePosition.Length);
			}
			controlSerializer.currentSyncObject = OtfTable.IncreasePartition(nodePosition, ref controlSerializer.isValid);
			controlSerializer.handlerDisposed = new PartitionSite[(int)controlSerializer.currentSyncObject];
			// A count of zero yields an empty array and reads nothing more.
			for (int i = 0; i < controlSerializer.currentSyncObject; i++)
			{
				controlSerializer.handlerDisposed[i] = PartitionSite.FindToolbar(nodePosition, 0);
			}
			return controlSerializer;
		}
	}
}
