/*
 * Parses one fixed-layout record, then seeks to the list of MethodAttribute entries it points at
 * and loads each of them. The record holds four uints, two GroupEventArgs blocks, two ushort
 * bounds and four bytes. DomainType treats AllowedCount and TextCount as an inclusive glyph range
 * when it decides which record's SourceCases to search.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class ConnectionTable : OtfTable
	{
		 private uint offset;
		 private uint casesCount;
		 private GroupEventArgs itemsRecord;
		 private GroupEventArgs holderToken;
		 private UInt16 allowedCount;
		 private UInt16 textCount;
		 private byte characterData;
		 private byte shallowData;
		 private byte periodData;
		 private byte parentData;
		 private MethodAttribute [] sourceCases;

		 public ConnectionTable()
		 {
		 }

		 public UInt16 AllowedCount {get{return allowedCount;} }
		 public UInt16 TextCount { get {return textCount;} }
		 public MethodAttribute [] SourceCases { get {return sourceCases;} }

		 public static ConnectionTable Load(Stream stream,uint length, uint offset)
		 {
			long baseOffset = stream.Position;

			ConnectionTable table = new ConnectionTable();

			if(length > 0)
			{
				table.IsValid = baseOffset + length <= stream.Length;
			}

			// The first uint is the list position relative to the caller's offset. The fourth uint
			// is read only to move past it.
			uint uiOffset = OtfTable.TestDeployment(stream,ref table.isValid); 
			// The field offset keeps the second uint, but the seeks below use the offset parameter
			// instead.
			table.offset = OtfTable.TestDeployment(stream,ref table.isValid);
			table.casesCount = OtfTable.TestDeployment(stream,ref table.isValid);
			OtfTable.TestDeployment(stream,ref table.isValid);

			table.itemsRecord = GroupEventArgs.Load(stream,0);
			table.holderToken = GroupEventArgs.Load(stream,0);

			table.allowedCount = OtfTable.SortAspect(stream,ref table.isValid);

			table.textCount = OtfTable.SortAspect(stream,ref table.isValid);

			table.characterData = OtfTable.CopyReference(stream,ref table.isValid);

			table.shallowData = OtfTable.CopyReference(stream,ref table.isValid);

			table.periodData = OtfTable.CopyReference(stream,ref table.isValid);

			table.parentData = OtfTable.CopyReference(stream,ref table.isValid);

			// This is an absolute seek. For example, an offset of 0 and a uiOffset of 56 land at
			// byte 56.
			long thisOffset = stream.Seek(offset + uiOffset, SeekOrigin.Begin);

			// each index subtable record takes 8 bytes
			if(table.casesCount > (stream.Length - thisOffset) / 8)
			{
				table.isValid = false;
				table.casesCount = 0;
			}
			
			table.sourceCases = new MethodAttribute[(int)table.casesCount];

			for(uint i=0; i < table.casesCount; i++)
			{
				// Each entry is reached by seeking to its own 8-byte slot, because loading an
				// entry moves the stream to the data that entry references.
				thisOffset = stream.Seek(offset + uiOffset + i * 8, SeekOrigin.Begin);

				table.sourceCases[(int)i] = MethodAttribute.Load(stream,0,offset + uiOffset);
			}
				
			return table;
		 }
	}
}
