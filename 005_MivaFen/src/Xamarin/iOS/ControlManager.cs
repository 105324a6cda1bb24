/*
 * Decodes a table of packed integers. A header gives the row count from bytes 0 and 1 and the
 * column count from byte 2. It is followed by one descriptor byte per column, which holds a bit
 * depth and a signed flag, and then row-major values of one or two bytes each. All reading happens
 * in the constructor through ReplaceStub. ExtractDockingPane looks up values afterwards.
 */
namespace MivaFen.Xamarin.iOS
{
	using Foundation;
	using System;

	internal sealed class ControlManager : TextFileDesigner
	{		
		private short[] columnInfo;
		
		private int[][] entries;
		
		private int entryCount;
		
		private int columnCount;
		
		static ControlManager()
		{
			TextFileDesigner.rootNames = 1885564018;
		}
		
		internal int SelectVector
		{
			get
			{
				return this.entryCount;
			}
			private set
			{
				this.entryCount = value;
			}
		}
		
		internal int GenerateAspect
		{
			get
			{
				return this.columnCount;
			}
			private set
			{
				this.columnCount = value;
			}
		}
		
		internal ControlManager(ViewSettings reader, int position) : base(reader, position)
		{
			this.ReplaceStub();
		}
		
		internal void ReplaceStub()
		{
			byte[] array = new byte[4];
			nodeID.DeleteEmulator(this.generatorID);
			nodeID.BatchBuildImage(array, 0, 3);
			this.SelectVector = (AssemblySettings.CheckFunction(array, 0) & 65535);
			this.GenerateAspect = (array[2] & 65535);
			this.columnInfo = new short[(int)this.GenerateAspect];
			array = new byte[(int)this.GenerateAspect];
			nodeID.BatchBuildImage(array, 0, (int)this.GenerateAspect);
			for (int i = 0; (i < this.GenerateAspect); i++)
			{
				// Only bits 0 to 6 (depth minus one) and bit 7 (signed flag) of each descriptor
				// are used later.
				this.columnInfo[i] = ((short)((array[i] & 4095)));
			}
			this.entries = new int[(int)(this.SelectVector * this.GenerateAspect)][];
			array = new byte[2];
			for (int i = 0; (i < this.SelectVector); i++)
			{
				this.entries[i]  = new int[(int)this.GenerateAspect];
				for (int j = 0; (j < this.GenerateAspect); j++)
				{
					int mask;
					int bitDepth = this.CheckToolbar(j);
					bool signed = this.BatchBuildImage(j);
					int value;
					// The storage size is the depth rounded up to whole bytes, so depth 12 needs 2
					// bytes. Depths above 16 need three or more bytes and throw.
					switch (this.GetEntrySize(j))
					{
					case 1:
						nodeID.BatchBuildImage(array, 0, 1);
						value = (array[0]);
						break;
					case 2:
						nodeID.BatchBuildImage(array, 0, 2);
						value = AssemblySettings.CheckFunction(array, 0);
						break;
					default:
						throw new System.Exception();
					}
					if (signed)
					{
						// Sign extension: with bitDepth 4 and raw value 14, bit 3 is set, so the
						// mask -16 is ORed in and gives -2. A raw value of 6 keeps 6 under the
						// mask 15.
						if ((value & 1 << (bitDepth - 1)) == 0)
						{
							mask = ((1 << bitDepth) - 1);
							this.entries[i][j] = (mask & value);
						}
						else
						{
							mask = (-1 << (bitDepth));
							this.entries[i][j] = (mask | value);
						}
					}
					else
					{
						// Unsigned columns keep only the low bitDepth bits. With depth 5, a raw
						// value of 200 becomes 8.
						mask = ((1 << bitDepth) - 1);
						this.entries[i][j] = (mask & value);
					}
				}
			}
		}
		
		internal bool BatchBuildImage(int column)
		{
			return (this.columnInfo[column] & 128) != 0;
		}
		
		internal bool ConnectStub(int column)
		{
			return !this.BatchBuildImage(column);
		}
		
		internal short CheckToolbar(int column)
		{
			// The depth is stored minus one, so bits 0 to 6 give depths from 1 to 128.
			return (short)((this.columnInfo[column] & 127) + 1);
		}
		
		internal int ExtractDockingPane(int column, int entry)
		{
			// A row outside the array, a row never filled, or a column past the row's width
			// redirects the lookup to row 0.
			if (((entry < 0 || entry >= this.entries.Length) || this.entries[entry] == null || column >= this.entries[entry].Length))
			{
				entry = 0;
			}
			return this.entries[entry][column];
		}
		
		private int GetEntrySize(int column)
		{
			int num = this.CheckToolbar(column);
			// This is a ceiling division by eight. Depth 8 gives 1 and depth 9 gives 2.
			return (num / 8) + ((num % 8) != 0 ? 1 : 0);
		}
	}
}
