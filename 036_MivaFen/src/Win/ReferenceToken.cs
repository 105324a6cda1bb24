/*
 * Reads eight consecutive bytes into read-only properties, keeping four unsigned and
 * reinterpreting four as signed. GroupInvoker and QueueDictionary read one of these right after
 * their size field, so the eight bytes consumed here decide where their next fields begin.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class ReferenceToken : OtfTable
	{
		 private byte versionDirectory;
		 private byte attributeEntry;
		 private SByte nextQueue;
		 private SByte previousPosition;
		 private byte nextID;
		 private SByte paneAddress;
		 private SByte periodData1;
		 private byte nameCount;

		 public ReferenceToken()
		 {
			tag = 0x43424C43; //CBLC
		 }

		 public byte VersionDirectory {get{return versionDirectory;} }
		 public byte AttributeEntry {get{return attributeEntry;} }
		 public SByte NextQueue {get{return nextQueue;} }
		 public SByte PreviousPosition {get{return previousPosition;} }
		 public byte NextID {get{return nextID;} }
		 public SByte PaneAddress {get{return paneAddress;} }
		 public SByte PeriodData1 {get{return periodData1;} }
		 public byte NameCount {get{return nameCount;} }

		 public static ReferenceToken Load(Stream stream, uint length)
		 {
			// The start position is captured only for the fit check.
			long offset = stream.Position;

			ReferenceToken table = new ReferenceToken();
			
			// With a length of 0, as both callers pass, no fit check runs.
			if(length > 0)
			{
				table.IsValid = offset + length <= stream.Length;
			}

			table.versionDirectory = OtfTable.CopyReference(stream, ref table.isValid);
			table.attributeEntry = OtfTable.CopyReference(stream, ref table.isValid);
			// The signed casts keep the bit patterns, so 0x80 reads as -128.
			table.nextQueue = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.previousPosition = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.nextID = OtfTable.CopyReference(stream, ref table.isValid);
			table.paneAddress = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.periodData1 = (SByte)OtfTable.CopyReference(stream, ref table.isValid);
			table.nameCount = OtfTable.CopyReference(stream, ref table.isValid);

			return table;
		 }
	}
}
