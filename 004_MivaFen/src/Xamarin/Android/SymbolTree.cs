/*
 * Measures and serializes text through two static per-character tables, currentHandler giving
 * integers and activeTimer giving strings. Both must be filled before either method runs, and any
 * missing character throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using PdfFormattedBlock = MivaFen.Graphics.FormattedContent.PdfFormattedBlock;
using PdfFormattedParagraph = MivaFen.Graphics.FormattedContent.PdfFormattedParagraph;

namespace MivaFen.Xamarin.Android
{
	internal class SymbolTree
	{
		internal const double versionCache = 0.000488;
		protected static Dictionary<char, int> currentHandler;
		protected static Dictionary<char, string> activeTimer;

		#region -- Properties --

		internal virtual double ConnectActivator
		{
			get { return 0; }
		}

		#endregion // Properties
		#region -- Methods --

		#region -- SaveXmlFile(string, double, string) --

		/// <summary>
		/// Invariant culture keeps number formatting identical on every device locale.
		/// </summary>
		internal string SaveXmlFile(string text, double fontSize, string separator)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(89840), SymbolTree.versionCache);
			sb.AppendFormat(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(89915), fontSize);

			for (int i = 0; i < text.Length; i++)
			{
				sb.Append(SymbolTree.activeTimer[text[i]] + TextFileStack.ShowDomain(24582));
				sb.Append(separator + TextFileStack.ShowDomain(24582));
				sb.AppendFormat(CultureInfo.InvariantCulture, TextFileStack.ShowDomain(89954), SymbolTree.currentHandler[text[i]]);
			}

			return sb.ToString();
		}

		#endregion // SaveXmlFile
		#region -- ExitDialog(string, double) --

		/// <summary>
		/// Example: characters mapped to 500 and 556 at size 12 give 1056 * 12 * 0.000488 ≈ 6.18;
		/// empty text gives 0.
		/// </summary>
		internal double ExitDialog(string text, double fontSize)
		{
			double width = 0;

			for (int i = 0; i < text.Length; ++i)
			{
				width += SymbolTree.currentHandler[text[i]];
			}

			return width * fontSize * SymbolTree.versionCache;
		}

		#endregion // ExitDialog
		#endregion // Methods
	}
}
