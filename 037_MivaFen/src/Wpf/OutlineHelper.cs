/*
 * Reads a table made of a six-value header and the subtables it points to. UncheckOutline
 * remembers the table start and reads a version, three offsets, a column count in consetOffset and
 * a final offset. Each nonzero offset is added to the table start and sought to, so the subtables
 * may sit anywhere after the header. The last offset leads to a grid of StubAttribute entries that
 * AllocateDatabase returns by row and column, and CloneTextFile answers membership through the
 * first coverage table.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Class which encapsulates GDef table.
	/// </summary>
	class OutlineHelper : DeviceSet
	{
		#region Past
		protected ushort _EarlyID;
		private StubEditor _CheckSet;
		private StubEditor _DeployDisposed;
		private RegistrySerializer[] _ClearLength;
		private StubAttribute[][] _ClaimDisposed;
		#endregion


		#region Constructors & Initializer
		public OutlineHelper()
		{ }
		#endregion


		#region GDef Properties

		/// <summary>
		/// Major version of GDef table.
		/// </summary>
		internal ushort ReduceLine
		{
			get
			{
				return _EarlyID;
			}
			set
			{
				_EarlyID = value;
			}
		}

		/// <summary>
		/// Classifies glyphs in font.
		/// </summary>
		internal StubEditor PublishXmlFile
		{
			get
			{
				return _CheckSet;
			}
		}

		/// <summary>
		/// Attachment point list table.
		/// </summary>
		internal StubEditor CloneStore
		{
			get
			{
				return _DeployDisposed;
			}
		}

		/// <summary>
		/// List of all ligature caret tables.
		/// </summary>
		internal RegistrySerializer[] ReduceEditor
		{
			get
			{
				return _ClearLength;
			}
		}

		/// <summary>
		/// Mark glyph set definitions table.
		/// </summary>
		internal StubAttribute[][] DeleteBitmap
		{
			get
			{
				return _ClaimDisposed;
			}
		}

		#endregion

		#region Public Methods

		internal static OutlineHelper UncheckOutline(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;

			OutlineHelper ObjectSet = new OutlineHelper();
			// All header fields are read in stream order before any seek, because the first seek
			// moves the position away from the header.
			ObjectSet._EarlyID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var coverageOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var consetOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var versionOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var extensionOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);

			// A zero offset means the subtable is absent, and its field stays null.
			if (tmpFirstID > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + tmpFirstID, System.IO.SeekOrigin.Begin);
				ObjectSet._CheckSet = StubEditor.UncheckOutline(BuildParameter);
			}

			if (coverageOffset > 0)
			{
				var tmpDeployPane = BuildParameter.Seek(tmpCheckProgram + coverageOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._DeployDisposed = StubEditor.UncheckOutline(BuildParameter);
			}

			if (versionOffset > 0)
			{
				var tmpCodeStrip = BuildParameter.Seek(tmpCheckProgram + versionOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._ClearLength = ControlContext.UncheckOutline(BuildParameter);
			}

			if (extensionOffset > 0)
			{
				var tmpSitePane = BuildParameter.Seek(tmpCheckProgram + extensionOffset, System.IO.SeekOrigin.Begin);
				// The grid holds tmpLength rows of consetOffset unsigned offsets, two bytes each.
				var tmpLength = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
				// The long cast keeps the product from overflowing. Example: 3 rows of 2 columns
				// need 12 bytes. If fewer bytes remain, the table is marked invalid and returned
				// without building the grid.
				if ((long)tmpLength * consetOffset * 2 > BuildParameter.Length - BuildParameter.Position)
				{
					ObjectSet.isValid = false;
					return ObjectSet;
				}
				var offsets = new ushort[tmpLength * consetOffset];
				OtfTable.EnableMethod(BuildParameter, offsets, ref ObjectSet.isValid);

				ObjectSet._ClaimDisposed = new StubAttribute[tmpLength][];

				for (int i = 0; i < tmpLength; i++)
				{
					ObjectSet._ClaimDisposed[i] = new StubAttribute[consetOffset];

					for (int k = 0; k < consetOffset; k++)
					{
						// Grid offsets count from the start of this sub-table at extensionOffset,
						// not from the outer table. A zero offset leaves that cell null.
						if (offsets[i * consetOffset + k] != 0x0000)
						{
							var tmpCheckIcon = BuildParameter.Seek(tmpCheckProgram + extensionOffset + offsets[i * consetOffset + k], System.IO.SeekOrigin.Begin);
							ObjectSet._ClaimDisposed[i][k] = StubAttribute.UncheckOutline(BuildParameter);
						}
					}
				}
			}

			return ObjectSet;
		}

		/// <summary>
		/// Returns null when the row index is past the end, the row is missing, or the column index
		/// is past the row's end.
		/// </summary>
		internal StubAttribute AllocateDatabase(int SearchStore, int OutputTooltip)
		{
			StubAttribute tmpCodeIndex = null;
			if (SearchStore < this._ClaimDisposed.Length)
			{
				if (this._ClaimDisposed[SearchStore] != null)
				{
					if (OutputTooltip < this._ClaimDisposed[SearchStore].Length)
					{
						tmpCodeIndex = this._ClaimDisposed[SearchStore][OutputTooltip];
					}
				}
			}
			return tmpCodeIndex;
		}

		internal override bool CloneTextFile(int client)
		{
			return this._CheckSet.CloneTextFile(client);
		}

		#endregion

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131217);
		}
	}
}
