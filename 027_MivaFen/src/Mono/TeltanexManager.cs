/*
 * Reads two ushorts, a uint byte count, and then that many raw bytes. The count is cut down when
 * the stream ends early. All four values are exposed through settable properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class TeltanexManager : OtfTable
	{
		private ushort previousQuery;

		private ushort addressMap;

		private uint valuesLength;

		private byte[] parentGenerator;

		internal ushort DisablePartition
		{
			get
			{
				return previousQuery;
			}
			set
			{
				previousQuery = value;
			}
		}

		internal ushort CloneControl
		{
			get
			{
				return addressMap;
			}
			set
			{
				addressMap = value;
			}
		}

		internal uint TogglePlugin
		{
			get
			{
				return valuesLength;
			}
			set
			{
				valuesLength = value;
			}
		}

		internal byte[] EditWindow
		{
			get
			{
				return parentGenerator;
			}
			set
			{
				parentGenerator = value;
			}
		}

		internal TeltanexManager()
		{
		}

		/// <summary>
		/// firstNode, when positive, only checks that this many bytes remain from the start of the
		/// block.
		/// </summary>
		internal static TeltanexManager AllocateMenu(Stream syncObjectHandle, int firstNode)
		{
			TeltanexManager teltanexManager = new TeltanexManager();
			if (firstNode > 0)
			{
				teltanexManager.IsValid = syncObjectHandle.Position + firstNode <= syncObjectHandle.Length;
			}
			teltanexManager.previousQuery = JoinImage(syncObjectHandle, ref teltanexManager.isValid);
			teltanexManager.addressMap = JoinImage(syncObjectHandle, ref teltanexManager.isValid);
			teltanexManager.valuesLength = DisableControl(syncObjectHandle, ref teltanexManager.isValid);
			long available = syncObjectHandle.Length - syncObjectHandle.Position;
			if (available < 0)
			{
				available = 0;
			}
			// A count larger than the remaining bytes is lowered to the remaining bytes, and the
			// block is marked invalid. Example: a count of 50 with 30 bytes left yields a 30-byte
			// array.
			if (teltanexManager.valuesLength > available)
			{
				teltanexManager.isValid = false;
				teltanexManager.valuesLength = (uint)available;
			}
			teltanexManager.parentGenerator = new byte[teltanexManager.valuesLength];
			// The array's size, already clamped, decides how many bytes are read here.
			SplitReference(syncObjectHandle, teltanexManager.parentGenerator, ref teltanexManager.isValid);
			return teltanexManager;
		}
	}
}
