/*
 * Parses a structure that starts at the current stream position. It holds a ushort kept as
 * CleanPackage, four offsets relative to that start, and a per-row entry count kept in
 * InsertDirectory. Nonzero offsets lead to two PathInvoker lookups, an ActivatorService array read
 * by AddinAttribute, and a three-level ClientProvider array indexed by record, row and column.
 * DeleteDomain reads that array with bounds checks, and DeleteSymbol defers to the first lookup.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class AssemblyDictionary : ProcessDesigner
	{
		public AssemblyDictionary()
		{
		}

		internal ushort CleanPackage
		{
			get
			{
				return this.addressMap;
			}
			set
			{
				this.addressMap = value;
			}
		}

		internal int InsertDirectory
		{
			get
			{
				return this.valuesHandle;
			}
			set
			{
				this.valuesHandle = value;
			}
		}

		internal PathInvoker UpdateContext
		{
			get
			{
				return this.containerInstance;
			}
		}

		internal PathInvoker CopyImage
		{
			get
			{
				return this.optionsHeader;
			}
		}

		internal ActivatorService[] ResolveDeployment
		{
			get
			{
				return this.lockHandle;
			}
		}

		internal ClientProvider[][][] SearchToolbar
		{
			get
			{
				return this.pathList;
			}
		}

		internal static AssemblyDictionary BatchBuildDatabase(System.IO.Stream userDataAvailable)
		{
			// Every offset below is relative to this start position, not to the place where the
			// offset was read.
			long position = userDataAvailable.Position;
			AssemblyDictionary assemblyDictionary = new AssemblyDictionary();
			assemblyDictionary.addressMap = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
			ushort firstOffset = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
			ushort secondOffset = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
			// This value, read between the offsets, fixes how many entries each row holds in every
			// record of the matrix part.
			assemblyDictionary.valuesHandle = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
			ushort arrayOffset = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
			ushort matrixOffset = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
			// A zero offset marks the part as absent, and the matching property stays null.
			if (firstOffset > 0)
			{
				userDataAvailable.Seek(position + (long)((ulong)firstOffset), System.IO.SeekOrigin.Begin);
				assemblyDictionary.containerInstance = PathInvoker.BatchBuildDatabase(userDataAvailable);
			}
			if (secondOffset > 0)
			{
				userDataAvailable.Seek(position + (long)((ulong)secondOffset), System.IO.SeekOrigin.Begin);
				assemblyDictionary.optionsHeader = PathInvoker.BatchBuildDatabase(userDataAvailable);
			}
			if (arrayOffset > 0)
			{
				userDataAvailable.Seek(position + (long)((ulong)arrayOffset), System.IO.SeekOrigin.Begin);
				assemblyDictionary.lockHandle = AddinAttribute.BatchBuildDatabase(userDataAvailable);
			}
			if (matrixOffset > 0)
			{
				userDataAvailable.Seek(position + (long)((ulong)matrixOffset), System.IO.SeekOrigin.Begin);
				// The matrix part begins with a record count followed by that many record offsets,
				// each relative to the start of the matrix part.
				ushort recordCount = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
				ushort[] recordOffsets = new ushort[(int)recordCount];
				OtfTable.SortStub(userDataAvailable, recordOffsets, ref assemblyDictionary.isValid);
				assemblyDictionary.pathList = new ClientProvider[(int)recordCount][][];
				for (int i = 0; i < (int)recordCount; i++)
				{
					// Each record holds a row count, then rowCount × valuesHandle entry offsets
					// relative to the record's start. For example, 2 rows with valuesHandle 3 give
					// 6 offsets, and cell (1, 2) uses offset index 1 × 3 + 2 = 5.
					userDataAvailable.Seek(position + (long)((ulong)matrixOffset) + (long)((ulong)recordOffsets[i]), System.IO.SeekOrigin.Begin);
					ushort rowCount = OtfTable.ExtractAssembly(userDataAvailable, ref assemblyDictionary.isValid);
					assemblyDictionary.pathList[i] = new ClientProvider[(int)rowCount][];
					ushort[] entryOffsets = new ushort[(int)(rowCount * assemblyDictionary.valuesHandle)];
					OtfTable.SortStub(userDataAvailable, entryOffsets, ref assemblyDictionary.isValid);
					for (int j = 0; j < (int)rowCount; j++)
					{
						assemblyDictionary.pathList[i][j] = new ClientProvider[assemblyDictionary.valuesHandle];
						for (int k = 0; k < assemblyDictionary.valuesHandle; k++)
						{
							// A zero entry offset leaves that cell null, and DeleteDomain then
							// returns null for it.
							if (entryOffsets[j * assemblyDictionary.valuesHandle + k] != 0)
							{
								// The absolute position adds four parts: the structure start, the
								// matrix offset, the record offset and the entry offset.
								userDataAvailable.Seek(position + (long)((ulong)matrixOffset) + (long)((ulong)recordOffsets[i]) + (long)((ulong)entryOffsets[j * assemblyDictionary.valuesHandle + k]), System.IO.SeekOrigin.Begin);
								assemblyDictionary.pathList[i][j][k] = ClientProvider.BatchBuildDatabase(userDataAvailable);
							}
						}
					}
				}
			}
			return assemblyDictionary;
		}

		/// <summary>
		/// Returns the cell at record, row, column, or null when an index is at or past its array's
		/// length or the row is missing. Only upper bounds are tested, so callers must pass
		/// non-negative indexes.
		/// </summary>
		internal ClientProvider DeleteDomain(int userDataAvailable, int userDataInitialized, int valuesAvailable)
		{
			ClientProvider result = null;
			if (userDataAvailable < this.pathList.Length && userDataInitialized < this.pathList[userDataAvailable].Length && this.pathList[userDataAvailable][userDataInitialized] != null && valuesAvailable < this.pathList[userDataAvailable][userDataInitialized].Length)
			{
				result = this.pathList[userDataAvailable][userDataInitialized][valuesAvailable];
			}
			return result;
		}

		/// <summary>
		/// Only the first PathInvoker (UpdateContext) is consulted; CopyImage plays no part here.
		/// </summary>
		internal override bool DeleteSymbol(int userDataAvailable)
		{
			return this.containerInstance.DeleteSymbol(userDataAvailable);
		}

		public override string ToString()
		{
			return VectorContext.CloneMenu(130810);
		}

		protected ushort addressMap;

		/// <summary>
		/// This is the entry count per matrix row, and also the length of every innermost
		/// ClientProvider array.
		/// </summary>
		protected int valuesHandle;

		private PathInvoker containerInstance;

		private PathInvoker optionsHeader;

		private ActivatorService[] lockHandle;

		/// <summary>
		/// Indexed as [record][row][column]; individual cells may be null.
		/// </summary>
		private ClientProvider[][][] pathList;
	}
}
