/*
 * Reads a table whose header gives two coverage offsets, a record count, an offset to a list read
 * through ControlContext, and an offset to a grid of StubAttribute entries. UncheckOutline
 * remembers the table start, reads all six header values before any seek, then visits each nonzero
 * offset relative to that start. The count in _Mailbox sets the width of every grid row, and
 * RebuildMenuItem returns a cell by row and column. Unlike OutlineHelper, here the list offset and
 * the grid width are separate header fields.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Class which encapsulates FeatureSubstitution table.
    /// </summary>
    class PartitionManager : DeviceSet
	{
		#region Past
		protected ushort _EarlyID;
		private  StubEditor _CheckSet;
		private  StubEditor _DeployDisposed;
		private  int _Mailbox;
		private RegistrySerializer[] _ClearLength;
		private StubAttribute[][] _FollowPosition;
		#endregion

		#region Constructors & Initializer
		public PartitionManager()
		{ }
		#endregion


		#region Feature Substitution Properties

		/// <summary>
		/// Major version of feature substitution table.
		/// </summary>
		internal ushort ReduceLine
		{
			get { return _EarlyID; }
			set { _EarlyID = value; }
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
		/// Coverage table.
		/// </summary>
		internal StubEditor DeployContext
		{
			get
			{
				return _DeployDisposed;
			}
		}

		/// <summary>
		/// Substitution records count. 
		/// </summary>
		internal int EditFunction
		{
			get
			{
				return _Mailbox;
			}
		}

		/// <summary>
		/// Substitution records.
		/// </summary>
		internal RegistrySerializer[] CloneAddin
		{
			get
			{
				return _ClearLength;
			}
		}

		/// <summary>
		/// Feature substitutes for default lookup.
		/// </summary>
		internal StubAttribute[][] ExtractStream
		{
			get
			{
				return _FollowPosition;
			}
		}

		#endregion

		#region Public Methods

		internal static PartitionManager UncheckOutline(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;

			PartitionManager ObjectSet = new PartitionManager();
			ObjectSet._EarlyID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var coverageOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			// _Mailbox is the fourth header value, and it later sets the length of each grid row.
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
				var tmpDeployPane = BuildParameter.Seek(tmpCheckProgram + coverageOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._DeployDisposed = StubEditor.UncheckOutline(BuildParameter);
			}

			// Here consetOffset is an offset to the list, not a count.
			if (consetOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + consetOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._ClearLength = ControlContext.UncheckOutline(BuildParameter);
			}

			if (versionOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + versionOffset, System.IO.SeekOrigin.Begin);
				var tmpLength = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
				// Each cell is a two-byte offset, so rows times _Mailbox times 2 bytes must remain
				// in the stream. Example: 4 rows of 3 need 24 bytes. Otherwise the table is marked
				// invalid and returned before the grid is built, which leaves _FollowPosition
				// null.
				if ((long)tmpLength * ObjectSet._Mailbox * 2 > BuildParameter.Length - BuildParameter.Position)
				{
					ObjectSet.isValid = false;
					return ObjectSet;
				}
				var offsets = new ushort[tmpLength * ObjectSet._Mailbox];
				OtfTable.EnableMethod(BuildParameter, offsets, ref ObjectSet.isValid);

				ObjectSet._FollowPosition = new StubAttribute[tmpLength][];

				for (int i = 0; i < tmpLength; i++)
				{
					ObjectSet._FollowPosition[i] = new StubAttribute[ObjectSet._Mailbox];

					for (int k = 0; k < ObjectSet._Mailbox; k++)
					{
						if (offsets[i * ObjectSet._Mailbox + k] != 0x0000)
						{
							// Cell offsets count from the grid's own start at versionOffset. Cells
							// with a zero offset stay null.
							BuildParameter.Seek(tmpCheckProgram + versionOffset + offsets[i * ObjectSet._Mailbox + k], System.IO.SeekOrigin.Begin);
							ObjectSet._FollowPosition[i][k] = StubAttribute.UncheckOutline(BuildParameter);
						}
					}
				}
			}

			return ObjectSet;
		}

		/// <summary>
		/// Returns null when the grid was never built, the row is out of range or missing, or the
		/// column is out of range, so callers get null rather than an exception for these cases.
		/// </summary>
		internal StubAttribute RebuildMenuItem(int AddTooltip, int ActiveParameter)
		{
			StubAttribute tmpCodeIndex = null;
			if (this._FollowPosition != null && AddTooltip < this._FollowPosition.Length)
			{
				if (this._FollowPosition[AddTooltip] != null)
				{
					if (ActiveParameter < this._FollowPosition[AddTooltip].Length)
					{
						tmpCodeIndex = this._FollowPosition[AddTooltip][ActiveParameter];
					}
				}
			}

			return tmpCodeIndex;
		}

		/// <summary>
		/// Membership is taken only from the first coverage table.
		/// </summary>
		internal override bool CloneTextFile(int client)
		{
			return this._CheckSet.CloneTextFile(client);
		}

		#endregion

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131043);
		}
	}
}
