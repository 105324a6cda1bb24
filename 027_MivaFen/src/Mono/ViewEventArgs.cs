/*
 * Reads a ushort record count and then that many PartitionAttribute records laid out one after
 * another, each given this table's start position.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class ViewEventArgs : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private ushort recordCount;

		private PartitionAttribute[] records;

		internal ushort CleanAssistant
		{
			get
			{
				return this.recordCount;
			}
			set
			{
				this.recordCount = value;
			}
		}

		internal PartitionAttribute[] ShowView
		{
			get
			{
				return this.records;
			}
			set
			{
				this.records = value;
			}
		}

		internal ViewEventArgs()
		{
		}

		internal static ViewEventArgs AllocateMenu(Stream stream, int length)
		{
			long position = stream.Position;
			ViewEventArgs viewEventArgs = new ViewEventArgs();
			if (length > 0)
			{
				// This is the same fit check as the other readers: a positive length must not run
				// past the end of the stream.
				viewEventArgs.IsValid = (position + (long)length <= stream.Length);
			}
			viewEventArgs.recordCount = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref viewEventArgs.isValid);
			viewEventArgs.records = new PartitionAttribute[(int)viewEventArgs.recordCount];
			for (int i = 0; i < (int)viewEventArgs.recordCount; i++)
			{
				// Each record gets length 0 and the position saved on entry. A count of 0 leaves
				// an empty array.
				viewEventArgs.records[i] = PartitionAttribute.AllocateMenu(stream, 0, position);
			}
			return viewEventArgs;
		}
	}
}
