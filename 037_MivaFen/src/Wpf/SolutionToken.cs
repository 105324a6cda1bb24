/*
 * Reads a table with two coverage tables, a list read through ControlContext, and a three-level
 * set of StubAttribute entries. UncheckOutline reads six header values, with _Mailbox fourth,
 * before any seek, then follows each nonzero offset from the table start. The last offset leads to
 * a list of sub-table offsets. Each sub-table holds a row count and rows of _Mailbox offsets, so
 * ConnectCondition can address an entry by sub-table, row and column.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Class which encapsulates LookupList table.
    /// </summary>
    class SolutionToken : DeviceSet
	{
		#region Past
		protected ushort _EarlyID;
		protected int _Mailbox;

		private StubEditor _CheckSet;
		private StubEditor _BuildService;
		private RegistrySerializer[] _ClearLength;
		private StubAttribute[][][] _ClaimDisposed;
		#endregion


		#region Constructors & Initializer
		public SolutionToken()
		{ }
		#endregion


		#region Lookup List Properties

		/// <summary>
		/// Major version of lookup list table.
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
		/// Lookup count.
		/// </summary>
		internal int EditFunction
		{
			get 
			{
				return _Mailbox;
			}
			set
			{
                _Mailbox = value;
			}
		}

		/// <summary>
		/// Coverage table.
		/// </summary>
		internal StubEditor BuildOptions
		{
			get
			{
				return _CheckSet;
			}
		}

		/// <summary>
		/// Lookup tables covering lookups list table.
		/// </summary>
		internal StubEditor ListBitmap
		{
			get
			{
				return _BuildService;
			}
		}

		/// <summary>
		/// Lookup tables of the specific coverages lookup list.
		/// </summary>
		internal RegistrySerializer[] CloneAddin
		{
			get
			{
				return _ClearLength;
			}
		}

		internal StubAttribute[][][] ToggleDockingPane
		{
			get
			{
				return _ClaimDisposed;
			}
		}

		#endregion

		#region Public Methods

		internal static SolutionToken UncheckOutline(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;

			SolutionToken ObjectSet = new SolutionToken();
			ObjectSet._EarlyID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var coverageOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			ObjectSet._Mailbox = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var consetOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var versionOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);

			if (tmpFirstID > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + tmpFirstID, System.IO.SeekOrigin.Begin);
				ObjectSet._CheckSet = StubEditor.UncheckOutline(BuildParameter);
			}

			if (coverageOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + coverageOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._BuildService = StubEditor.UncheckOutline(BuildParameter);
			}

			if (consetOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + consetOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._ClearLength = ControlContext.UncheckOutline(BuildParameter);
			}

			if (versionOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + versionOffset, System.IO.SeekOrigin.Begin);
				var tmpLength = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
				// offsets holds one position per sub-table, each relative to the start of this
				// list at versionOffset.
				var offsets = new ushort[tmpLength];
				OtfTable.EnableMethod(BuildParameter, offsets, ref ObjectSet.isValid);

				ObjectSet._ClaimDisposed = new StubAttribute[tmpLength][][];

				for (int i = 0; i < tmpLength; i++)
				{
					// Each sub-table is reached by seeking from the list start, so the sub-tables
					// may appear in any order.
					BuildParameter.Seek(tmpCheckProgram + versionOffset + offsets[i], System.IO.SeekOrigin.Begin);

					var tmpTabdocks = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
					// A sub-table needs tmpTabdocks rows of _Mailbox two-byte offsets. Example: 2
					// rows of 3 need 12 bytes. If too few bytes remain, that sub-table gets an
					// empty row array and the table is marked invalid. The loop then moves on, so
					// later sub-tables are still read.
					if ((long)tmpTabdocks * ObjectSet._Mailbox * 2 > BuildParameter.Length - BuildParameter.Position)
					{
						ObjectSet.isValid = false;
						ObjectSet._ClaimDisposed[i] = new StubAttribute[0][];
						continue;
					}
					ObjectSet._ClaimDisposed[i] = new StubAttribute[tmpTabdocks][];
					var relateOffsets = new ushort[tmpTabdocks * ObjectSet._Mailbox];
					OtfTable.EnableMethod(BuildParameter, relateOffsets, ref ObjectSet.isValid);
					for (int j = 0; j < tmpTabdocks; j++)
					{
						ObjectSet._ClaimDisposed[i][j] = new StubAttribute[ObjectSet._Mailbox];
						for (int k = 0; k < ObjectSet._Mailbox; k++)
						{
							if (relateOffsets[j * ObjectSet._Mailbox + k] != 0)
							{
								// Entry offsets are relative to their own sub-table. Example:
								// table start 1000, versionOffset 40, offsets[i] 12 and an entry
								// offset 8 read from position 1060.
								BuildParameter.Seek(tmpCheckProgram + versionOffset + offsets[i] + relateOffsets[j * ObjectSet._Mailbox + k], System.IO.SeekOrigin.Begin);
								ObjectSet._ClaimDisposed[i][j][k] = StubAttribute.UncheckOutline(BuildParameter);
							}
						}
					}
				}
			}

			return ObjectSet;
		}

		/// <summary>
		/// Each index is checked against the length of its level. An out-of-range index, a
		/// sub-table that failed the size check, or an empty cell all give null.
		/// </summary>
		internal StubAttribute ConnectCondition(int AddTooltip, int ActiveParameter, int CheckEditor)
		{
			StubAttribute tmpCodeIndex = null;
			if (AddTooltip < this._ClaimDisposed.Length)
			{
				if (ActiveParameter < this._ClaimDisposed[AddTooltip].Length)
				{
					if (this._ClaimDisposed[AddTooltip][ActiveParameter] != null)
					{
						if (CheckEditor < this._ClaimDisposed[AddTooltip][ActiveParameter].Length)
						{
							tmpCodeIndex = this._ClaimDisposed[AddTooltip][ActiveParameter][CheckEditor];
						}
					}
				}
			}

			return tmpCodeIndex;
		}

		/// <summary>
		/// Membership comes only from the coverage table at the first header offset.
		/// </summary>
		internal override bool CloneTextFile(int client)
		{
			return this._CheckSet.CloneTextFile(client);
		}

		#endregion

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131126);
		}
	}
}
