using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.TrueType;

namespace MivaFen.NetCore
{
	internal class TrueTypeFontFile : TrueTypeFontData
	{
		int fontIndex;

		internal TrueTypeFontFile(Stream fontStream)
		{
			this.fontStream = fontStream;
		}

		internal int FontIndex
		{
			get { return this.fontIndex; }
			set { this.fontIndex = value; }
		}

		protected override void ReadTableDirectory()
		{
			bool isValid = true;

			if (this.fontStream != null)
			{
				const uint true_TABLE_VERSION_TAG = 0x74727565;
				const uint otto_TABLE_VERSION_TAG = 0x4F54544F;
				const uint ttcf_TABLE_VERSION_TAG = 0x74746366;

				this.reader = new BinaryReader(this.fontStream);
				uint offsetTableVersion = ReadUInt32(this.reader);

				if (offsetTableVersion == ttcf_TABLE_VERSION_TAG)
				{
					uint ttcVersion = ReadUInt32(this.reader);
					uint numfonts = ReadUInt32(this.reader);
					if (this.fontIndex < 0 || this.fontIndex >= numfonts) throw new ArgumentOutOfRangeException("fontIndex", "Font index cannot be less than zero or greater than number of fonts in the collection.");
					if (numfonts > (this.reader.BaseStream.Length - this.reader.BaseStream.Position) / 4) throw new EndOfStreamException("The font collection header declares more fonts than the stream contains.");
					uint[] offsets = new uint[numfonts];
					for (int i = 0; i < numfonts; i++)
						offsets[i] = ReadUInt32(this.reader);
					long position = this.reader.BaseStream.Seek(offsets[this.fontIndex], SeekOrigin.Begin);
					offsetTableVersion = ReadUInt32(this.reader);
				}

				this.offsetTable = new OffsetTable();

				this.offsetTable.SfntVersion = (float)offsetTableVersion / (float)0x10000;
				if ((this.offsetTable.SfntVersion == 1.0) || (offsetTableVersion == true_TABLE_VERSION_TAG) || (offsetTableVersion == otto_TABLE_VERSION_TAG))
				{
					this.offsetTable.NumTables = this.ReadUInt16(this.reader);
					this.offsetTable.SearchRange = this.ReadUInt16(this.reader);
					this.offsetTable.EntryRange = this.ReadUInt16(this.reader);
					this.offsetTable.RangeShift = this.ReadUInt16(this.reader);
					this.tableDirectory = new Dictionary<string, DirectoryEntry>();

					for (int i = 0; i < this.offsetTable.NumTables; i++)
					{
						DirectoryEntry tableEntry = new DirectoryEntry();
						tableEntry.Tag = ReadUInt32(this.reader);
						tableEntry.CheckSum = ReadUInt32(this.reader);
						tableEntry.Offset = ReadUInt32(this.reader);
						tableEntry.Length = ReadUInt32(this.reader);
						this.TableDirectory[tableEntry.TagName] = tableEntry;
					}
				}
				else
				{
					isValid = false;
				}

			}

			if (isValid)
			{
				this.ReadTables();
				this.reader = null;
			}

		}

		protected override DirectoryEntry FindTable(string tableName)
		{
			DirectoryEntry table = null;

			if (this.TableDirectory.ContainsKey(tableName))
			{
				table = this.TableDirectory[tableName];
			}

			return table;
		}
	}
}
