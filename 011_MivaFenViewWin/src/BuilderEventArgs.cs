/*
 * Holds a MenuTree handler for this PdfDocumentView-based StreamManager and exposes it through
 * BuildDrive with a plain get and set.
 */
using MivaFen;
using MivaFen.Graphics;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace MivaFen.View.Win
{
	internal class BuilderEventArgs : StreamManager
	{
		protected MenuTree currentHandler;

		internal BuilderEventArgs(PdfDocumentView namesList)
			:
			base(namesList)
		{
		}

		internal MenuTree BuildDrive
		{
			get { return this.currentHandler; }
			set { this.currentHandler = value; }
		}
	}
}
