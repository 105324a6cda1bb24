/*
 * Chooses a handler on each left press and forwards later input to it. If
 * LineInfo.AllocateActivity finds a text fragment under the cursor, a LineInfo handler creates
 * text markup. Otherwise a DomainSet draws a persistent selection rectangle. Before a new handler
 * is created, CompleteActiveHandler finishes the previous one with a synthetic press and release
 * at the page origin, then disposes it. ConnectPath runs the same completion.
 */
using System.Windows.Forms;
using System.Drawing;

using MivaFen;
using MivaFen.Annotations;
using MivaFen.Content;

namespace MivaFen.View.Win
{
	internal class PluginEditor : OutlineProvider
	{
		private OutlineProvider activeHandler;
		private PathVisualAppearance markupAppearance;
		private PdfTextMarkupAnnotationType markupType;

		internal PluginEditor(PdfDocumentView view, PathVisualAppearance appearance, PdfTextMarkupAnnotationType markupType)
			: base(view)
		{
			this.markupAppearance = appearance;
			this.markupType = markupType;
		}

		internal override bool BuildMenuItem(KeyEventArgs e)
		{
			// With no active handler the default result is true.
			if (this.activeHandler == null) return true;
			return this.activeHandler.BuildMenuItem(e);
		}

		internal override bool SortSymbol(Point location, MouseButtons button)
		{
			if (this.activeHandler == null) return true;
			return this.activeHandler.SortSymbol(location, button);
		}

		internal override void JoinCommand(ProcessService page, Point location, MouseButtons button)
		{
			if (button != MouseButtons.Left) return;

			if (page != null)
			{
				// This must run before windowSet is reassigned, so that the old handler finishes
				// on its own page.
				this.CompleteActiveHandler();
				this.windowSet = page;


				// The page's text fragments are fetched so the press can be hit-tested against
				// them.
				PdfTextFragmentCollection textFragments = this.lineList.Document.JoinSelection(this.lineList.UISyncContext, page.SortStub.Page).OrderStub;
				int fragmentIndex;
				// A result other than -1 means the press is on text.
				if(LineInfo.AllocateActivity(page, textFragments, location, out fragmentIndex) != -1)
				{
					this.activeHandler = new LineInfo(this.lineList, this.markupAppearance, this.markupType);
				}
				else
				{
					// persistSelection is true, so the rectangle stays visible after release.
					this.activeHandler = new DomainSet(this.lineList, this.lineList.SelectionRectangleAppearance, true);
				}

				// The new handler receives the same press, so its drag starts here.
				this.activeHandler.JoinCommand(page, location, button);
			}
		}

		internal override void SelectNode(ProcessService page, Point location, MouseButtons button)
		{
			if (this.activeHandler != null)
			{
				this.activeHandler.SelectNode(page, location, button);
			}
		}

		internal override void DisableStub(ProcessService page, Point location, MouseButtons button)
		{
			if (this.activeHandler != null)
			{
				this.activeHandler.DisableStub(page, location, button);
			}
		}

		internal override void TestTreeNode(ProcessService page, Point location, MouseButtons button)
		{
			if (this.activeHandler != null)
			{
				this.activeHandler.TestTreeNode(page, location, button);
			}
		}

		internal override void SaveBuilder(System.Drawing.Graphics graphics)
		{
			if (this.activeHandler != null)
			{
				this.activeHandler.SaveBuilder(graphics);
			}
		}

		internal override void BuildGroup(int zoom)
		{
			if (this.activeHandler != null)
			{
				this.activeHandler.BuildGroup(zoom);
			}
		}

		protected override void ConnectPath()
		{
			this.CompleteActiveHandler();
		}

		private void CompleteActiveHandler()
		{
			if (this.activeHandler != null)
			{
				// For a DomainSet, a press and release at the origin make the start and end
				// coincide. Unless SearchBitmap moves the point, the release then raises no
				// selection event.
				Point pageOrigin = new Point(this.windowSet.TestTreeNode, this.windowSet.BuildMenuItem);
				this.activeHandler.JoinCommand(this.windowSet, pageOrigin, MouseButtons.Left);
				this.activeHandler.DisableStub(this.windowSet, pageOrigin, MouseButtons.Left);
				this.activeHandler.Dispose();
			}
		}
	}
}
