/*
 * Holds a string, an AspectEditor and a blend mode that starts as Normal; copying builds a new
 * AspectEditor from the other's and takes its blend mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class ProcessList
	{
		internal string parentMessage;
		internal AspectEditor firstMessage;
		internal PdfBlendMode previousUrl;

		internal ProcessList()
		{
			this.previousUrl = PdfBlendMode.Normal;
		}

		internal ProcessList(ProcessList parentMessage)
		{
			this.firstMessage = new AspectEditor(parentMessage.firstMessage);
			this.previousUrl = parentMessage.previousUrl;
		}
	}
}
