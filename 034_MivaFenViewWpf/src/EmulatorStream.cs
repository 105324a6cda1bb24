/*
 * Specializes StubEditor for check widgets, fixing SelectServer at 2 while inheriting StubEditor's
 * lock-dependent PublishDomain.
 */
using System.Windows;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	internal class EmulatorStream : StubEditor
	{
		internal EmulatorStream(PdfVisualCheckWidget generator, FormManager currentManager) : base (generator, currentManager)
		{

		}

		internal override int SelectServer
		{
			get
			{
				return 2;
			}
		}
	}
}
