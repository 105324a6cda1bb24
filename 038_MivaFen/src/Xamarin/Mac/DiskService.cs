/*
 * A PdfTextLine that wraps its text and font in a FileOptions, taking its text, a computed double
 * and its output from that object.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class DiskService : PdfTextLine
	{
		private FileOptions textData;

		internal DiskService(string text, PdfFont font, PdfVisualRectangle bounds)
			: base(bounds)
		{
			textData = new FileOptions(text, font);
		}

		public override string Text
		{
			get { return textData.DisableNetwork; }
		}

		internal override double DeleteView
		{
			// Trailing whitespace is trimmed first, so trailing spaces add nothing to the computed
			// value.
			get { return textData.CleanOptions.LoadAssembly(textData.DisableNetwork.TrimEnd()); }
		}

		internal override bool UncheckPartition
		{
			// Text is not trimmed here, so a suffix followed by trailing spaces does not match.
			get { return Text.EndsWith(PaneInfo.ReplaceView(75000)) || Text.EndsWith(PaneInfo.ReplaceView(25235)); }
		}

		internal override void UnregisterView(System.IO.Stream stream, byte[] startData, byte[] endData, double scale)
		{
			textData.SelectComponent(stream, startData, endData, scale);
		}
	}
}
