/*
 * Turns a left-button drag into incremental moves. JoinCommand records the start point, each
 * SelectNode passes lineList.PublishQueue the offset since the previous point and then advances
 * it, and DisableStub ends the drag. SortSymbol always returns true.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class MenuDictionary : OutlineProvider
	{
		bool versionAvailable;
		Point lastPropStore;


		internal MenuDictionary(PdfDocumentView versionAvailable)
			: base(versionAvailable)
		{
			this.versionAvailable = false;
		}

		internal override bool SortSymbol(Point versionAvailable, MouseButtons generator)
		{
			return true;
		}

		internal override void JoinCommand(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if ((parentCaption == MouseButtons.Left))
			{
				this.versionAvailable = true;
				lastPropStore = generator;
			}
		}

		internal override void SelectNode(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if (this.versionAvailable)
			{
				int sX = generator.X - lastPropStore.X;
				int sY = generator.Y - lastPropStore.Y;
				lineList.PublishQueue(sX, sY);
				// Advancing the reference point keeps the offsets incremental: from (10,10) to
				// (13,7) sends (3,-3), then to (15,7) sends (2,0).
				lastPropStore = generator;
			}
		}

		internal override void DisableStub(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			this.versionAvailable = false;
		}
	}
}
