/*
 * Reads a fixed block of twelve bytes and keeps the first ten, nine of them reinterpreted as
 * signed. ConnectionTable reads two of these in a row, so the number of bytes consumed must stay
 * at twelve or every field after them shifts.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class GroupEventArgs : OtfTable
	{
		 private SByte recordCount;
		 private SByte applyOffset;
		 private byte idCount;
		 private SByte topLookup;
		 private SByte topLocation;
		 private SByte wildcardEntry;
		 private SByte reservedData1;
		 private SByte reservedData2;
		 private SByte reservedData3;
		 private SByte reservedData4;

		 public GroupEventArgs ()
		 {
			tag = 0x43424C43; //CBLC
		 }

		 public static GroupEventArgs Load(Stream stream,uint length)
		 {
			long offset = stream.Position;

			GroupEventArgs table = new GroupEventArgs ();
			
			if(length > 0)
			{
				table.IsValid = offset + length <= stream.Length;
			}

			// The cast keeps the bit pattern, so a byte of 0xFF becomes -1.
			table.recordCount = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.applyOffset = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.idCount = OtfTable.CopyReference(stream, ref table.isValid);
			table.topLookup = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.topLocation = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.wildcardEntry = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.reservedData1 = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.reservedData2 = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.reservedData3 = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.reservedData4 = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			// The last two bytes are consumed but not stored.
			OtfTable.CopyReference(stream, ref table.isValid);
			OtfTable.CopyReference(stream, ref table.isValid);

			return table;
		 }
	}
}
