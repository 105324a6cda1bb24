/*
 * Font metrics subclass whose per-character lookup reads a 256-entry integer table that callers
 * fill or replace through OpenContext.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class FunctionFactory : PdfFontMetrics
	{
		int[] xxOct8Table;
		internal FunctionFactory(string fontName, double metric1, double metric2, double metric3, double metric4, double metric5, double metric6, double metric7, double metric8, double metric9, double[] metricArray)
			: base(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, metricArray)
		{
			// The table starts as all zeros, so every code reads 0 until it is filled.
			xxOct8Table = new int[256];
		}

		internal int[] OpenContext
		{
			get
			{
				return xxOct8Table;
			}
			set
			{
				xxOct8Table = value;
			}
		}

		/// <summary>
		/// Codes outside the table, including negative ones, yield 0 instead of an index error.
		/// </summary>
		internal override int DisposeStub(int charCode)
		{
			int sizeW = 0;
			if ((charCode >= 0) && (charCode < xxOct8Table.Length))
				sizeW = xxOct8Table[charCode];
			return sizeW;
		}
	}
}
