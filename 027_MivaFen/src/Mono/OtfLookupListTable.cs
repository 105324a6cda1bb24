/*
 * Parses a lookup list: a count, then offsets measured from where the list begins, then each
 * referenced lookup. Whether the lookups are built with the substitution reader or the positioning
 * reader depends on which of those two tables the caller passes.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class OtfLookupListTable : OtfTable
	{
		private ushort lookupCount;

		private ushort[] lookupOffsets;

		private OtfLookupTable[] lookups;

		internal OtfLookupListTable()
		{
		}

		internal ushort LookupCount
		{
			get
			{
				return this.lookupCount;
			}
			set
			{
				this.lookupCount = value;
			}
		}

		internal ushort[] LookupOffsets
		{
			get
			{
				return this.lookupOffsets;
			}
			set
			{
				this.lookupOffsets = value;
			}
		}

		internal OtfLookupTable[] Lookups
		{
			get
			{
				return this.lookups;
			}
			set
			{
				this.lookups = value;
			}
		}

		internal static OtfLookupListTable Read(Stream stream, int length, BitmapAttribute substitutionTable, PluginInfo positioningTable)
		{
			// This is the start of the list, and each offset is added to it to seek to a lookup.
			long position = stream.Position;
			OtfLookupListTable lookupListTable = new OtfLookupListTable();
			if (length > 0)
			{
				lookupListTable.IsValid = (position + (long)length <= stream.Length);
			}
			lookupListTable.lookupCount = OtfTable.JoinImage(stream, ref lookupListTable.isValid);
			lookupListTable.lookupOffsets = new ushort[(int)lookupListTable.lookupCount];
			OtfTable.RegisterBitmap(stream, lookupListTable.lookupOffsets, ref lookupListTable.isValid);
			lookupListTable.lookups = new OtfLookupTable[(int)lookupListTable.lookupCount];
			// Substitution is checked first, so it wins when both are supplied. When neither is
			// supplied, every slot in lookups stays null.
			if (substitutionTable != null)
			{
				for (int i = 0; i < (int)lookupListTable.lookupCount; i++)
				{
					// For example, a list starting at 500 with an offset of 40 seeks to 540 before
					// that lookup is read.
					long num = stream.Seek(position + (long)((ulong)lookupListTable.lookupOffsets[i]), SeekOrigin.Begin);
					lookupListTable.lookups[i] = ActivitySite.AllocateMenu(stream, 0, substitutionTable);
				}
			}
			else if (positioningTable != null)
			{
				for (int j = 0; j < (int)lookupListTable.lookupCount; j++)
				{
					long num = stream.Seek(position + (long)((ulong)lookupListTable.lookupOffsets[j]), SeekOrigin.Begin);
					lookupListTable.lookups[j] = AssemblyCollection.AllocateMenu(stream, 0, positioningTable);
				}
			}
			return lookupListTable;
		}
	}
}
