/*
 * Adds a replaceable 256-entry table to the PdfFontMetrics base, which maps a character code to an
 * integer.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Xamarin.Android;

namespace MivaFen.Xamarin.Android
{
	internal class ConfigCollection : PdfFontMetrics
	{
		private int[] codeTable;

		internal ConfigCollection(string fontName, double metric0, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double[] glyphWidths) : base(fontName, metric0, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, glyphWidths)
		{
			this.codeTable = new int[256];
		}

		internal int[] CheckForm
		{
			get
			{
				return this.codeTable;
			}
			set
			{
				this.codeTable = value;
			}
		}

		/// <summary>
		/// Codes outside 0 to Length-1, such as -1 or 300 with the default 256 entries, give 0
		/// instead of throwing. The bound follows any array assigned through CheckForm.
		/// </summary>
		internal override int InsertStub(int charCode)
		{
			int result = 0;
			if (charCode >= 0 && charCode < this.codeTable.Length)
			{
				result = this.codeTable[charCode];
			}
			return result;
		}
	}
}
