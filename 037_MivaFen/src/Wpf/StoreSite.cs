/*
 * Measures and encodes text for a font whose per-character values live in two static lookup tables
 * shared by all instances. ToggleActivator turns summed character values into a width, and
 * SelectSolution builds a text command from format strings looked up through
 * FunctionContext.SearchEditor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Wpf
{
	internal class StoreSite
	{
		/// <summary>
		/// Scale applied to every summed character value; SelectSolution also writes it out first.
		/// </summary>
		internal const double logPosition = 0.000488;

		protected static Dictionary<char, int> managerInitialized;
		protected static Dictionary<char, string> pathHeader;

		public StoreSite()
		{ }

		internal virtual double CopyForm
		{
			get { return 0d; }
		}

		/// <summary>
		/// Every character must be a key in both pathHeader and managerInitialized, or the indexer
		/// throws KeyNotFoundException. InvariantCulture keeps the decimal separator fixed
		/// regardless of the current culture.
		/// </summary>
		internal string SelectSolution(string text, double fontSize,string fontKey)
		{
			StringBuilder all = new StringBuilder();

			all.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, FunctionContext.SearchEditor(89912),StoreSite.logPosition);
			all.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, FunctionContext.SearchEditor(89987),fontSize);
			for (int i = 0; i < text.Length; i++)
			{
				all.Append(StoreSite.pathHeader[text[i]] + FunctionContext.SearchEditor(24582));
				all.Append(fontKey + FunctionContext.SearchEditor(24582));
				all.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, FunctionContext.SearchEditor(90026),StoreSite.managerInitialized[text[i]]);
			}
			return all.ToString();
		}

		/// <summary>
		/// Example: two characters with values 500 and 600 at fontSize 10 give 1100 * 10 * 0.000488
		/// = 5.368. Empty text gives 0.
		/// </summary>
		internal double ToggleActivator(string text, double fontSize)
		{
			double width = 0d;
			for (int i = 0; i < text.Length; i++)
			{
				width += StoreSite.managerInitialized[text[i]];
			}
			return width * fontSize * StoreSite.logPosition;
		}
	}
}
