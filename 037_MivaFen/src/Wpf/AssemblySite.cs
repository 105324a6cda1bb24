/*
 * Holds one pair entry. UncheckOutline optionally reads a leading unsigned value, then reads one
 * value record for each nonzero mask, in that order, from the current stream position.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Pair of value records.
    /// </summary>
    class AssemblySite : OtfTable
	{
		#region Past
		private ushort _CancelID;
		private ActivityCollection _FilterSet;
		private ActivityCollection _DiffList;
		#endregion


		#region Constructors & Initializer
		public AssemblySite()
		{}
		#endregion


		#region Multiple Substitution Properties

		internal ushort FormatBitmap
		{
			get
			{
				return _CancelID;
			}
		}

		internal ActivityCollection SortPackage
		{
			get
			{
				return _FilterSet;
			}
		}

		internal ActivityCollection ViewDockingPane
		{
			get
			{
				return _DiffList;
			}
		}

		#endregion

		#region Public Methods

		internal static AssemblySite UncheckOutline(System.IO.Stream BuildParameter, bool IsValued, short delegateWindow, short AddWindow)
		{
			AssemblySite ObjectSet = new AssemblySite();

			// TreeNodeOptions passes false, so in its grid each entry starts directly with the
			// first record.
			if (IsValued)
			{
				ObjectSet._CancelID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			}

			// A zero mask leaves the matching record null rather than empty, so readers of
			// SortPackage and ViewDockingPane must allow for null.
			if (delegateWindow != 0)
			{
				ObjectSet._FilterSet = ActivityCollection.ToggleAction(BuildParameter, delegateWindow);
			}
			if (AddWindow != 0)
			{
				ObjectSet._DiffList = ActivityCollection.ToggleAction(BuildParameter, AddWindow);
			}

			return ObjectSet;
		}

		#endregion
	}
}
