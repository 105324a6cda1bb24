/*
 * Reads a table from the current stream position: two leading values, then an array whose length
 * is the second value, with each read sharing the validity flag.
 */
using System.IO;

namespace MivaFen.Uwp
{
	/// <summary>
	/// IndexInformationTable
	/// </summary>
	internal class SolutionStack : Pdf.Graphics.Fonts.Otf.OtfTable
	{
		#region Fields

		ushort lineList;
		ushort messageHandle;

		ushort[] previousNames;

		#endregion Fields

		#region Constructors

		internal SolutionStack()
		{

		}

		#endregion Constructors

		#region Properties

		internal ushort ReduceCommand
		{
			get
			{
				return lineList;
			}
			set
			{
				lineList = value;
			}
		}

		internal ushort UnregisterDisk
		{
			get
			{
				return messageHandle;
			}
			set
			{
				messageHandle = value;
			}
		}

		internal ushort[] DeleteView
		{
			get
			{
				return previousNames;
			}
			set
			{
				previousNames = value;
			}
		}
		#endregion Properties
		#region Methods
		internal static SolutionStack OrderDirectory(Stream stream, int tableLength)
		{
			long start = stream.Position;

			SolutionStack table = new SolutionStack();
			// With a positive length, the table is valid only if it ends within the stream; for
			// example, start 100 and length 20 on a 110-byte stream gives false.
			if (tableLength > 0)
			{
				table.IsValid = (start + tableLength <= stream.Length);
			}

			table.lineList = Pdf.Graphics.Fonts.Otf.OtfTable.QuoteFile(stream, ref table.isValid);
			table.messageHandle = Pdf.Graphics.Fonts.Otf.OtfTable.QuoteFile(stream, ref table.isValid);
			table.previousNames = new ushort[table.messageHandle];
			Pdf.Graphics.Fonts.Otf.OtfTable.DisconnectOptions(stream, table.previousNames, ref table.isValid);

			return table;
		}
		#endregion Methods
	}
}
