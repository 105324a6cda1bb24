/*
 * Reads a subtable that applies one value record to every covered glyph. HideSymbol records the
 * table start, reads the format, a coverage offset and the record mask, then the record itself,
 * and only then seeks to the coverage table. The record is read before the seek because it follows
 * the header in place.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Lookup subtable with one value record for all covered glyphs.
    /// </summary>
    class ControlResolver : FunctionInfo
	{
		#region Past
		private ActivityCollection _ClaimPath;
		#endregion


		#region Constructors & Initializer
		internal ControlResolver()
		{}
		#endregion


		#region Multiple Substitution Implementation Properties

		internal ActivityCollection SelectPane
		{
			get
			{
				return _ClaimPath;
			}
		}

		#endregion

		#region Public Methods

		internal static ControlResolver HideSymbol(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;

			ControlResolver ObjectSet = new ControlResolver();
			ObjectSet._EarlyID = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			ObjectSet._LogWindow = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			ObjectSet._ClaimPath = ActivityCollection.ToggleAction(BuildParameter, ObjectSet._LogWindow);

			// The coverage offset counts from the table start recorded at entry. An offset of zero
			// skips the seek and leaves _CheckSet null.
			if (tmpFirstID > 0)
			{
				var tmpStipOutput = BuildParameter.Seek(tmpCheckProgram + tmpFirstID, System.IO.SeekOrigin.Begin);
				ObjectSet._CheckSet = StubEditor.UncheckOutline(BuildParameter);
			}

			return ObjectSet;
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131434);
		}
		#endregion
	}
}
