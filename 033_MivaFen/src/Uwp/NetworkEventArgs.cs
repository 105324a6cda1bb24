/*
 * One laid-out line that wraps its text and font in a CommandSite and hands measuring and writing
 * to it. Its width ignores trailing whitespace, and it reports whether the text ends in a carriage
 * return or line feed.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class NetworkEventArgs : PdfTextLine
	{
		private CommandSite bucket;
        
		internal NetworkEventArgs(string text, PdfFont font, PdfVisualRectangle boundRect)
            : base(boundRect)
		{
			bucket = new CommandSite(text, font);
		}

        public override string Text => bucket.UncheckAssembly;

	    internal override double ExtractResource => bucket.RebuildAssembly.DisconnectBookmark(bucket.UncheckAssembly.TrimEnd());

	    internal override bool Allocate => Text.EndsWith("\r") || Text.EndsWith("\n");

	    /// <summary>
	    /// Delegates writing to the wrapped run, whose result is discarded.
	    /// </summary>
	    internal override void RemoveProject(System.IO.Stream outputStream, byte[] tempBuffer, byte[] temp2, double lineWidth) => bucket.SelectLine(outputStream, tempBuffer, temp2, lineWidth);
	}
}
