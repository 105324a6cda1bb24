/*
 * Holds an integer text rendering mode for a SetTextRendering operator. FindSolution passes it as
 * a one-element long array to ActionDictionary.OrderMenuItem, then calls the base implementation.
 */
using System.IO;

namespace MivaFen.Graphics.Operators
{
	public class PdfSetTextRenderingOperator : PdfContentStreamOperator
	{
		private int textRenderingMode;

		public PdfSetTextRenderingOperator()
			: base(PdfContentStreamOperatorType.SetTextRendering)
		{
		}

		public PdfSetTextRenderingOperator(int textRendering)
			: base(PdfContentStreamOperatorType.SetTextRendering)
		{
			textRenderingMode = textRendering;
		}

		public int TextRendering
		{
			get { return textRenderingMode; }
			// The setter clamps to 0..7, so 9 stores 7 and -2 stores 0. The constructor stores its
			// argument without this clamp.
			set { textRenderingMode = (value < 0) ? 0 : ((value > 7) ? 7 : value); }
		}

		internal override void FindSolution(Stream stream)
		{
			MivaFen.Xamarin.Android.ActionDictionary.OrderMenuItem(stream, new long[]
			{
				textRenderingMode,
			});

			base.FindSolution(stream);
		}
	}
}
