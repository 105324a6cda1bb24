/*
 * Reads a subtable with one value record per covered glyph. SearchTextFile reads the format, a
 * coverage offset, the mask and a record count, then that many records back to back, all shaped by
 * the same mask. Only after that does it seek to the coverage table, relative to the table start.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Lookup subtable with one value record per covered glyph.
	/// </summary>
	class ProcessEventArgs : FunctionInfo
	{
		#region Past
		private ActivityCollection[] _SymbolDisposed;
		#endregion


		#region Constructors & Initializer
		internal ProcessEventArgs()
		{}
		#endregion


		#region Multiple Substitution Implementation Properties

		internal ActivityCollection[] ProcessSymbol
		{
			get
			{
				return _SymbolDisposed;
			}
		}

		#endregion

		#region Public Methods

		internal static ProcessEventArgs SearchTextFile(System.IO.Stream BuildParameter)
		{
			long tmpCheckProgram = BuildParameter.Position;

			ProcessEventArgs ObjectSet = new ProcessEventArgs();
			ObjectSet._EarlyID = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			var tmpFirstID = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			ObjectSet._LogWindow = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			var priceCount = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			// A count of zero gives an empty array. Array positions follow the order of the
			// records in the stream.
			ObjectSet._SymbolDisposed = new ActivityCollection[priceCount];

			for (int i = 0; i < priceCount; i++)
			{
				ObjectSet._SymbolDisposed[i] = ActivityCollection.ToggleAction(BuildParameter, ObjectSet._LogWindow);
			}

			if (tmpFirstID > 0)
			{
				BuildParameter.Seek(tmpCheckProgram + tmpFirstID, System.IO.SeekOrigin.Begin);
				ObjectSet._CheckSet = StubEditor.UncheckOutline(BuildParameter);
			}

			return ObjectSet;
		}


		public override string ToString()
		{
			return FunctionContext.SearchEditor(131505);
		}

		#endregion
	}
}
