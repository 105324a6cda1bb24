/*
 * Parses a table with two coverages, a column count, a records block and a two-dimensional matrix
 * of entries, and looks matrix cells up by row and column. UncheckProject reads six header values
 * from the stream's current position. It then seeks to each non-zero offset, counted from that
 * start.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Wpf;
namespace MivaFen.Wpf
{
	internal class TeltanexConverter : XmlFileSet
	{
		protected ushort filterList;

		private PartitionStack primaryCoverage;

		private PartitionStack secondaryCoverage;

		private int columnCount;

		private RegistryDesigner[] records;

		private ControlContext[][] matrix;

		internal ushort EditToolbar
		{
			get
			{
				return this.filterList;
			}
			set
			{
				this.filterList = value;
			}
		}

		internal PartitionStack AddWindow
		{
			get
			{
				return this.primaryCoverage;
			}
		}

		internal PartitionStack RemoveMethod
		{
			get
			{
				return this.secondaryCoverage;
			}
		}

		internal int ViewDialog
		{
			get
			{
				return this.columnCount;
			}
		}

		internal RegistryDesigner[] BatchBuildImage
		{
			get
			{
				return this.records;
			}
		}

		internal ControlContext[][] ExtractMenu
		{
			get
			{
				return this.matrix;
			}
		}

		internal static TeltanexConverter UncheckProject(Stream stream)
		{
			long start = stream.Position;
			TeltanexConverter table = new TeltanexConverter();
			table.filterList = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort primaryOffset = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort secondaryOffset = OtfTable.UpdateAddin(stream, ref table.isValid);
			// The column count is kept because it sets the matrix width read below.
			table.columnCount = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort recordsOffset = OtfTable.UpdateAddin(stream, ref table.isValid);
			ushort matrixOffset = OtfTable.UpdateAddin(stream, ref table.isValid);
			// Each of the four parts is read only when its offset is non-zero; otherwise it stays
			// null.
			if (primaryOffset > (ushort)0)
			{
				stream.Seek(start + (long)((ulong)primaryOffset), SeekOrigin.Begin);
				table.primaryCoverage = PartitionStack.UncheckProject(stream);
			}
			if (secondaryOffset > (ushort)0)
			{
				stream.Seek(start + (long)((ulong)secondaryOffset), SeekOrigin.Begin);
				table.secondaryCoverage = PartitionStack.UncheckProject(stream);
			}
			if (recordsOffset > (ushort)0)
			{
				stream.Seek(start + (long)((ulong)recordsOffset), SeekOrigin.Begin);
				table.records = TextFileSite.UncheckProject(stream);
			}
			if (matrixOffset > (ushort)0)
			{
				stream.Seek(start + (long)((ulong)matrixOffset), SeekOrigin.Begin);
				ushort rowCount = OtfTable.UpdateAddin(stream, ref table.isValid);
				// The matrix holds rowCount times columnCount cell offsets in row order; with 3
				// columns, for example, cell (2, 1) is offsets[7].
				ushort[] offsets = new ushort[(int)rowCount * table.columnCount];
				OtfTable.DetachPane(stream, offsets, ref table.isValid);
				table.matrix = new ControlContext[(int)rowCount][];
				for (int i = 0; i < (int)rowCount; i++)
				{
					table.matrix[i] = new ControlContext[table.columnCount];
					for (int j = 0; j < table.columnCount; j++)
					{
						// A zero cell offset leaves that cell null.
						if (offsets[i * table.columnCount + j] > 0)
						{
							// Cell offsets count from the start of the matrix, not from the table
							// start like the other offsets.
							stream.Seek(start + (long)((ulong)matrixOffset) + (long)((ulong)offsets[i * table.columnCount + j]), SeekOrigin.Begin);
							table.matrix[i][j] = ControlContext.UncheckProject(stream);
						}
					}
				}
			}
			return table;
		}

		/// <summary>
		/// Returns null when the row or column is at or beyond the matrix size, or when the cell
		/// was empty in the table.
		/// </summary>
		internal ControlContext OpenComponent(int row, int column)
		{
			ControlContext result = null;
			if (row < this.matrix.Length)
			{
				if (this.matrix[row] != null && column < this.matrix[row].Length)
				{
					result = this.matrix[row][column];
				}
			}
			return result;
		}

		internal override bool EnableTeltanex(int glyph)
		{
			// Coverage tests use only the primary coverage.
			return this.primaryCoverage.EnableTeltanex(glyph);
		}

		public override string ToString()
		{
			return AssemblyDictionary.ExtractEditor(93175);
		}
	}
}
