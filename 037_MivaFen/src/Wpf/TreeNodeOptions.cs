/*
 * Reads a class-based pair subtable. The header gives the format, a coverage offset, two value
 * record masks, two class table offsets and the two class counts, uriOffset and scriptOffset. A
 * grid of AssemblySite entries, each holding one record per nonzero mask, follows the header
 * directly and is read in place before any seek. The coverage table and the two MenuService class
 * tables are then read from their offsets relative to the table start.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Lookup subtable with class based pairs of value records.
    /// </summary>
    class TreeNodeOptions : AssemblyContext
	{
		#region Past
		private MenuService _PointList;
		private MenuService _DiffList;
		private AssemblySite[][] _ClaimDisposed;
		#endregion


		#region Constructors & Initializer
		internal TreeNodeOptions()
		{}
		#endregion


		#region Multiple Substitution Implementation Properties

		internal MenuService FindDrive
		{
			get
			{
				return _PointList;
			}
		}

		internal MenuService OrderDialog
		{
			get
			{
				return _DiffList;
			}
		}

		internal AssemblySite[][] ReplaceComponent
		{
			get
			{
				return _ClaimDisposed;
			}
		}

		#endregion

		#region Public Methods

		internal static TreeNodeOptions SearchTextFile(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;

			TreeNodeOptions ObjectSet = new TreeNodeOptions();
			ObjectSet._EarlyID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			ObjectSet._CheckWindow = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			ObjectSet._BuildContainer = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			var widthOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var heightOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var uriOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			var scriptOffset = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);

			// The size check multiplies both class counts by the bytes in one entry. Example: 2 by
			// 3 classes with masks sized 4 and 2 need 36 bytes.
			long recordsLength = (long)uriOffset * scriptOffset * (GetValueRecordSize(ObjectSet._CheckWindow) + GetValueRecordSize(ObjectSet._BuildContainer));
			if (recordsLength > BuildParameter.Length - BuildParameter.Position)
			{
				// When too few bytes remain, the table is marked invalid and the grid is left
				// empty instead of being read.
				ObjectSet.isValid = false;
				uriOffset = 0;
			}

			ObjectSet._ClaimDisposed = new AssemblySite[uriOffset][];

			for (int i = 0; i < uriOffset; i++)
			{
				ObjectSet._ClaimDisposed[i] = new AssemblySite[scriptOffset];
				for (int k = 0; k < scriptOffset; k++)
				{
					ObjectSet._ClaimDisposed[i][k] = AssemblySite.UncheckOutline(BuildParameter, false, ObjectSet._CheckWindow, ObjectSet._BuildContainer);
				}
			}

			if (tmpFirstID > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + tmpFirstID, System.IO.SeekOrigin.Begin);
				ObjectSet._CheckSet = StubEditor.UncheckOutline(BuildParameter);
			}

			if (widthOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + widthOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._PointList = MenuService.UncheckOutline(BuildParameter);
			}

			if (heightOffset > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + heightOffset, System.IO.SeekOrigin.Begin);
				ObjectSet._DiffList = MenuService.UncheckOutline(BuildParameter);
			}

			return ObjectSet;
		}

		/// <summary>
		/// Each set bit among the low eight adds one two-byte field. Example: 0x0005 gives 4, and 0
		/// gives 0.
		/// </summary>
		private static int GetValueRecordSize(short format)
		{
			int size = 0;
			for (int bit = 0; bit < 8; bit++)
			{
				if ((format & (1 << bit)) != 0)
				{
					size += 2;
				}
			}
			return size;
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131367);
		}

		#endregion
	}
}
