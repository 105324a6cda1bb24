using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Ligature table.
	/// </summary>
	internal class LineContext : OtfTable
	{
		/// <summary>
		/// Glyph index of the ligature.
		/// </summary>
		int firstVariable;
		/// <summary>
		/// Glyph indices of the ligature components, starting with the second component.
		/// </summary>
		int[] rootName;
		/// <summary>
		/// Default constructor.
		/// </summary>
		public LineContext()
		{

		}
		/// <summary>
		/// Glyph index of the ligature.
		/// </summary>
		internal int HideConnection { get { return firstVariable; } set { firstVariable = value; } }
		/// <summary>
		/// Glyph indices of the ligature components, starting with the second component.
		/// </summary>
		internal int[] GenerateDisk { get { return rootName; } set { rootName = value; } }
		internal static LineContext PublishMenuItem(Stream handlerFocusEvent)
		{
			LineContext enableDisplay = new LineContext();
			// The ligature glyph is read as an unsigned 16-bit value and widened to int.
			enableDisplay.firstVariable = OtfTable.DeleteView(handlerFocusEvent, ref enableDisplay.isValid);
			ushort displayModel = OtfTable.DeleteView(handlerFocusEvent, ref enableDisplay.isValid);
			// The component count includes the first glyph, which comes from coverage, so only
			// count - 1 components are stored; zero yields an empty array.
			enableDisplay.rootName = new int[displayModel > 0 ? displayModel - 1 : 0];
			OtfTable.ProcessSolution(handlerFocusEvent, enableDisplay.rootName, ref enableDisplay.isValid);
			return enableDisplay;
		}
	}
}
