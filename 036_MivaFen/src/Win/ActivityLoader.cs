/*
 * Wraps one laid-out line of text as a PdfTextLine, handing its text, width and output to a
 * QueueSerializer built from that line's text and font.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Win
{
	internal class ActivityLoader : MivaFen.Graphics.Text.PdfTextLine
	{
		private QueueSerializer segment;
		internal ActivityLoader(string text, MivaFen.Graphics.PdfFont font, MivaFen.Graphics.PdfVisualRectangle bounds) : base(bounds)
		{
			this.segment = new QueueSerializer(text, font);
		}
		public override string Text
		{
			get
			{
				return segment.PrintToolbar;
			}
		}
		internal override double TestProcess
		{
			get
			{
				// TrimEnd with an empty array strips trailing white space, so the reported width
				// leaves out trailing blanks.
				return segment.DisposeAddin.SaveSolution(segment.PrintToolbar.TrimEnd(new char[0]));
			}
		}
		internal override bool RemoveFunction
		{
			get
			{
				if (!Text.EndsWith(ImageEditor.HideConnection(72035)))
				{
					return Text.EndsWith(ImageEditor.HideConnection(23853));
				}
				return true;
			}
		}
		internal override void ProcessTeltanex(System.IO.Stream stream, byte[] buffer, byte[] scratch, double width)
		{
			this.segment.ViewFunction(stream, buffer, scratch, width);
		}
	}
}
