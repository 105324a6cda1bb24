using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Context substitution rule.
	/// </summary>
	internal class StubInfo : OtfTable
	{
		/// <summary>
		/// Number of glyphs in the input sequence.
		/// </summary>
		ushort nameToken;
		/// <summary>
		/// Glyph indices of the input sequence, starting with the second glyph.
		/// </summary>
		int[] parentUri;
		/// <summary>
		/// Pairs of input sequence index and lookup index to perform on the input sequence.
		/// </summary>
		int[] wrapperEnabled;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public StubInfo()
		{

		}
		/// <summary>
		/// Glyph indices of the input sequence, starting with the second glyph.
		/// </summary>
		internal int[] DeployEditor { get { return parentUri; } }
		/// <summary>
		/// Pairs of input sequence index and lookup index to perform on the input sequence.
		/// </summary>
		internal int[] DisposeBookmark { get { return wrapperEnabled; } }
		/// <summary>
		/// Gets in memory representation of the rule.
		/// </summary>
		/// <param name="editScope">Instance of a Stream that points the position to the rule's beginning and supports reading and seeking.</param>
		/// <returns>Returns in memory representation of the rule.</returns>
		internal static StubInfo PublishMenuItem(Stream editScope)
		{
			// The first glyph of the input is the covered glyph, so the stored sequence holds one
			// fewer entry than the count.
			StubInfo ruleData = new StubInfo();
			ruleData.nameToken = OtfTable.DeleteView(editScope, ref ruleData.isValid);
			ushort checkSession = OtfTable.DeleteView(editScope, ref ruleData.isValid);
			// A count of zero gives an empty array instead of a negative length.
			ruleData.parentUri = new int[ruleData.nameToken > 0 ? ruleData.nameToken - 1 : 0];
			OtfTable.ProcessSolution(editScope, ruleData.parentUri, ref ruleData.isValid);
			// Lookup records are pairs, so the array is twice the record count.
			ruleData.wrapperEnabled = new int[checkSession * 2];
			OtfTable.ProcessSolution(editScope, ruleData.wrapperEnabled, ref ruleData.isValid);
			return ruleData;
		}
	}
}
