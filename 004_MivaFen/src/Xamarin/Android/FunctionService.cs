/*
 * Presents one OutlineOptions segment, built from the text and font, as a text line whose base
 * receives only the bounds; every member reads from or forwards to that segment.
 */
namespace MivaFen.Xamarin.Android
{
	using System;
	using System.IO;

	internal class FunctionService : MivaFen.Graphics.Text.PdfTextLine
	{
		private OutlineOptions textSegment;
		internal FunctionService(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.PdfVisualRectangle bounds)
		: base(bounds)
		{
			this.textSegment = new OutlineOptions(text, font);
		}
		public override string Text
		{
			get
			{
				return textSegment.DeleteAssembly;
			}
		}
		internal override double EnableTemplate
		{
			get
			{
				// Trailing whitespace is trimmed first, so it adds nothing to the computed value.
				return textSegment.UncheckEmulator.AttachSymbol(textSegment.DeleteAssembly.TrimEnd());
			}
		}
		internal override bool ConnectMenuItem
		{
			get
			{
				// Checks the untrimmed text against two HideLine strings.
				return this.Text.EndsWith(MenuToken.HideLine(77638)) || this.Text.EndsWith(MenuToken.HideLine(24271));
			}
		}
		internal override void AddProcess(Stream stream, byte[] firstData, byte[] secondData, double value)
		{
			this.textSegment.AttachEmulator(stream, firstData, secondData, value);
		}
	}
}
