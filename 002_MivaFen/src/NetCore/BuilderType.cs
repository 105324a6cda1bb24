using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.TrueType;

namespace MivaFen.NetCore
{
	internal class BuilderType : FunctionDesigner
	{
		int fontIndex;

		internal BuilderType(Stream fontStream)
		{
			this.optionsList = fontStream;
		}

		internal int IncreaseVector
		{
			get { return this.fontIndex; }
			set { this.fontIndex = value; }
		}

		protected override void BuildCondition()
		{
			bool isValid = true;

			if (this.optionsList != null)
			{
				const uint true_TABLE_VERSION_TAG = 0x74727565;
				const uint otto_TABLE_VERSION_TAG = 0x4F54544F;
				const uint ttcf_TABLE_VERSION_TAG = 0x74746366;

				this.lockToken = new BinaryReader(this.optionsList);
				uint offsetTableVersion = IncreaseTreeNode(this.lockToken);

				if (offsetTableVersion == ttcf_TABLE_VERSION_TAG)
				{
					uint ttcVersion = IncreaseTreeNode(this.lockToken);
					uint numfonts = IncreaseTreeNode(this.lockToken);
					if (this.fontIndex < 0 || this.fontIndex >= numfonts) throw new ArgumentOutOfRangeException("fontIndex", "Font index cannot be less than zero or greater than number of fonts in the collection.");
					if (numfonts > (this.lockToken.BaseStream.Length - this.lockToken.BaseStream.Position) / 4) throw new EndOfStreamException("The font collection header declares more fonts than the stream contains.");
					uint[] offsets = new uint[numfonts];
					for (int i = 0; i < numfonts; i++)
						offsets[i] = IncreaseTreeNode(this.lockToken);
					long position = this.lockToken.BaseStream.Seek(offsets[this.fontIndex], SeekOrigin.Begin);
					offsetTableVersion = IncreaseTreeNode(this.lockToken);
				}

				this.windowToken = new OffsetTable();

				this.windowToken.SfntVersion = (float)offsetTableVersion / (float)0x10000;
				if ((this.windowToken.SfntVersion == 1.0) || (offsetTableVersion == true_TABLE_VERSION_TAG) || (offsetTableVersion == otto_TABLE_VERSION_TAG))
				{
					this.windowToken.NumTables = this.BuildConfig(this.lockToken);
					this.windowToken.SearchRange = this.BuildConfig(this.lockToken);
					this.windowToken.EntryRange = this.BuildConfig(this.lockToken);
					this.windowToken.RangeShift = this.BuildConfig(this.lockToken);
					this.previousColor = new Dictionary<string, DirectoryEntry>();

					for (int i = 0; i < this.windowToken.NumTables; i++)
					{
						DirectoryEntry tableEntry = new DirectoryEntry();
						tableEntry.Tag = IncreaseTreeNode(this.lockToken);
						tableEntry.CheckSum = IncreaseTreeNode(this.lockToken);
						tableEntry.Offset = IncreaseTreeNode(this.lockToken);
						tableEntry.Length = IncreaseTreeNode(this.lockToken);
						this.ListLine[tableEntry.TagName] = tableEntry;
					}
				}
				else
				{
					isValid = false;
				}

			}

			if (isValid)
			{
				this.ProcessRegistry();
				this.lockToken = null;
			}

		}

		protected override DirectoryEntry SortMethod(string tableName)
		{
			DirectoryEntry table = null;

			if (this.ListLine.ContainsKey(tableName))
			{
				table = this.ListLine[tableName];
			}

			return table;
		}
	}
}
