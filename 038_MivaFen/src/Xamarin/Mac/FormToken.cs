/*
 * Parses a header of four ushort fields followed by a count of ViewResolver records read back to
 * back. It exposes all of them through read-write properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class FormToken : OtfTable
	{
		private ushort majorVersion;
		private ushort minorVersion;
		private ushort reserved;
		private ushort recordCount;
		private ViewResolver[] records;

		internal FormToken()
		{
			tag = 0x61766172; // 'avar'
		}

		internal ushort ClearProcess
		{
			get
			{
				return majorVersion;
			}
			set
			{
				majorVersion = value;
			}
		}

		internal ushort CheckDeployment
		{
			get
			{
				return minorVersion;
			}
			set
			{
				minorVersion = value;
			}
		}

		internal ushort EditDirectory
		{
			get
			{
				return reserved;
			}
			set
			{
				reserved = value;
			}
		}

		internal ushort ListToolbox
		{
			get
			{
				return recordCount;
			}
			set
			{
				recordCount = value;
			}
		}

		internal ViewResolver[] FindDatabase
		{
			get
			{
				return records;
			}
			set
			{
				records = value;
			}
		}

		internal static FormToken CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			FormToken table = new FormToken();

			if (expectedTableLength > 0)
			{
				// This check runs only when a positive length is given.
				table.IsValid = fontStream.Position + expectedTableLength <= fontStream.Length;
			}

			table.majorVersion = ConnectBitmap(fontStream, ref table.isValid);
			table.minorVersion = ConnectBitmap(fontStream, ref table.isValid);
			table.reserved = ConnectBitmap(fontStream, ref table.isValid);
			// The fourth ushort sets the size of the records array, so the header fields must be
			// read in exactly this order.
			table.recordCount = ConnectBitmap(fontStream, ref table.isValid);

			// A count of zero yields an empty array rather than null.
			table.records = new ViewResolver[table.recordCount];
			for (int i = 0; i < table.recordCount; i++)
			{
				// Records are parsed consecutively from the current position, each without its own
				// length bound. Record i starts where record i−1 stopped.
				table.records[i] = ViewResolver.CloseDockingPane(fontStream, 0);
			}

			return table;
		}
	}
}
